/// <summary>
/// Holds a store product: its index, name, os and store strings, item id, and a price in each of
/// six currencies.
/// </summary>
public class StoreItem {

	public int idx;
	public string name;
	public string os;
	public string store;
	public ITEM_ID_GROUP item_id;

	public float KRW;
	public float USD;
	public float JPY; 

	public float RUB;
	public float BRL;
	public float TWD;

}
