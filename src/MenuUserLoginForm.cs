using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuUserLoginForm : MonoBehaviour {
	
	public UIInput userid_input;
	public UIInput pwd_input;
	
	private string userid_default = "ID";
	private string pwd_default = "Password";
	
	/// <summary>
	/// The placeholder text is put on the labels so that submit can tell an unchanged placeholder
	/// from real input. The ID that sign-up saved fills the ID field.
	/// </summary>
	void Start() {
		userid_input.label.text = userid_default;
		pwd_input.label.text = pwd_default;
		userid_input.value = CommonData.lastLoginUserID;
	}
	
	public void onUserRegistSubmit() {	
		string userid = userid_input.value.Trim();		
		// An ID that is empty after trimming, or still equal to the placeholder, counts as
		// missing.
		if (string.Empty.Equals(userid) || userid_default.Equals(userid)) {		
			CommonData.showFadeMsg(gameObject, "Input your ID");
			return;
		}		
		
		string pwd = pwd_input.value.Trim();		
		if (string.Empty.Equals(pwd) || pwd_default.Equals(pwd)) {		
			CommonData.showFadeMsg(gameObject, "Input your Password");
			return;
		}

		WWWSender.Instance.login(userid, pwd, (code) => {
			if (code == WWWHelper.STATUS_CODE.success) {
				SceneManager.LoadScene("menu");
			} else {
				CommonData.showFadeMsg(gameObject, "Check your ID and Password");
			}
		});
	}
}
