/*
 * A popup that shows a message and forwards button presses to a target GameObject by SendMessage,
 * using the method names passed to Instance.
 */
using UnityEngine;

public class AlertMessageHandler : MonoBehaviour
{

	public UILabel msgLabel;

	private GameObject sendMsgTargetGm;
	private string methodName1;
	private string methodName2;

	public void Instance(string txt, GameObject sendMsgTargetGm, string methodName1)
	{
		msgLabel.text = txt;
		this.sendMsgTargetGm = sendMsgTargetGm;
		this.methodName1 = methodName1;
		gameObject.SetActive (true);
	}

	public void Instance(string txt, GameObject sendMsgTargetGm, string methodName1, string methodName2)
	{
		msgLabel.text = txt;
		this.sendMsgTargetGm = sendMsgTargetGm;
		this.methodName1 = methodName1;
		this.methodName2 = methodName2;
		gameObject.SetActive (true);
	}

	/// <summary>
	/// With no second method name the popup destroys itself. Otherwise it only sends methodName2
	/// and leaves closing to the target.
	/// </summary>
	public void offAlertMsg()
	{
		if(methodName2 == null){
			Destroy (gameObject);
		}else{
			sendMsgTargetGm.SendMessage (this.methodName2);
		}
	}

	public void onAlertAction()
	{
		sendMsgTargetGm.SendMessage (this.methodName1);
	}

}
