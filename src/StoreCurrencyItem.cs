/// <summary>
/// Holds a store currency entry: an index, a currency string and a language string.
/// </summary>
public class StoreCurrencyItem {

	public int idx;
	public string currency; 
	public string lang;
}
