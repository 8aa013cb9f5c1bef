/// <summary>
/// Shows the end-of-match panel. set plays sound 2 and writes a win or loss title with a line
/// naming the opponent. It then starts a coroutine that calls playSound(4) and stopSound(4) after
/// 1.4 seconds. The home button loads the menu scene.
/// </summary>
public class PVPResultPanel : UnityEngine.MonoBehaviour {

	[UnityEngine.SerializeField]
	private UILabel titleLabel;

	[UnityEngine.SerializeField]
	private UILabel detailLabel;
	 

	public void set(UserInfo enermyInfo, bool win_flag) {

		PVPManager.instance.playSound(2);

		if (win_flag) {
			this.titleLabel.text = "Winner!";
			this.detailLabel.text = "Defeated " +  enermyInfo.name +"  !";
		} else {
			this.titleLabel.text = "You lose";
			this.detailLabel.text = "Defeated by " +  enermyInfo.name + " !";
		}

		StartCoroutine(this.updateGoldUI());

	}

	public void clickHomeBtn()
    {
		UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
	}

	private System.Collections.IEnumerator updateGoldUI()
	{
		yield return new UnityEngine.WaitForSeconds( 1.4f );

		PVPManager.instance.playSound(4);

		PVPManager.instance.stopSound(4);

	}
}
