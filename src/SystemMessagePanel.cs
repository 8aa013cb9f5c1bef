/*
 * A reusable message panel with two modes chosen by init: a single OK button, or two buttons with
 * labels the caller supplies. init stores the callbacks. Each button handler runs its callback if
 * one was given, then hides the panel. The panel is deactivated rather than destroyed, so another
 * init call can show it again.
 */
using UnityEngine;

public class SystemMessagePanel : MonoBehaviour {

	[SerializeField]
	private UILabel contentLabel;
 
	[SerializeField]
	private UIButton button1;
	[SerializeField]
	private UIButton button2;
	[SerializeField]
	private UIButton button3;
	[SerializeField]
	private UILabel button1Label;
	[SerializeField]
	private UILabel button2Label;
	[SerializeField]
	private UILabel button3Label;
	private System.Action callBack1;
	private System.Action callBack2;

	public void init(string contentStr, System.Action callBack = null){
		this.contentLabel.text = contentStr;

		this.button1Label.text = "OK";
		this.callBack1 = callBack;


		this.button1.gameObject.SetActive (true);
		this.button2.gameObject.SetActive (false);
		this.button3.gameObject.SetActive (false);
	}


	public void init(string content, string btn1,string btn2, System.Action callBack1 = null, System.Action callBack2 = null){
		this.contentLabel.text = content;

		this.button2Label.text = btn1;
		this.button3Label.text = btn2;
		this.callBack1 = callBack1;
		this.callBack2 = callBack2;


		this.button1.gameObject.SetActive (false);
		this.button2.gameObject.SetActive (true);
		this.button3.gameObject.SetActive (true);

	}

	public void clibkButton1(){
		if (callBack1 != null) {
			callBack1 ();
		}
		closePanel ();
	}

	/// <summary>
	/// button2 is the first button of the two-button mode, which is why it runs callBack1.
	/// </summary>
	public void clibkButton2(){
		if (callBack1 != null) {
			callBack1 ();
		}
		closePanel ();
	}

	public void clibkButton3(){
		if (callBack2 != null) {
			callBack2 ();
		}
		closePanel ();
	}

	private void closePanel(){
		this.gameObject.SetActive (false);
	}
}
