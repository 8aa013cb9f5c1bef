/*
 * Sends the player's rate choice, 1 for rate and 0 for no, clears the account's rate flag when the
 * server accepts either answer, opens the store page only after rating, and closes whatever the
 * result.
 */
using UnityEngine;

public class RatePanel : MonoBehaviour {

	
	public void clickRate(){
		sendData (1);
	}
	
	public void clickNo(){
		sendData (0);
	}
	
	private void sendData(int rate_flag){
		WWWSender.Instance.saveRate (rate_flag, delegate(WWWHelper.STATUS_CODE code) {
			if(code == WWWHelper.STATUS_CODE.success){
				AccountManager.Instance.userInfo.rate_flag = 0;
			}
			
			if(rate_flag == 1){
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.calvetec.thenecromancer");
			}
			
			closeWindow();
		});
	}
	
	private void closeWindow(){
		gameObject.SetActive(false);
	}
}
