/*
 * Fills the input with the account's current name whenever the panel is enabled, sends a trimmed
 * new name to the server, and reports success or failure before closing.
 */
using UnityEngine;

public class RenameFormPanel : MonoBehaviour {
	
	[SerializeField]private UIInput renameInput;
	
	void OnEnable(){
		renameInput.value=AccountManager.Instance.userInfo.name;
	}
	
	public void submitRename(){
		string name=renameInput.value.Trim();
		// Blank or whitespace-only input sends nothing.
		if(string.IsNullOrEmpty(name)){
			return;
		}
		
		SystemMessageManager smm=SystemMessageManager.Instance;
		smm.showLoadingPanel();
		WWWSender.Instance.setName(name,(WWWHelper.STATUS_CODE code)=>{
			smm.hideLoadingPanel();
			string msg=null;
			if(code==WWWHelper.STATUS_CODE.success){
				msg="Done!";
			}else{
				msg="Failed!";
			}
			smm.show(msg,()=>{
				MenuGameManager.Instance.playNormalBtn();
				close();
			});
		});
	}
	
	public void close(){
		this.gameObject.SetActive(false);
	}
}
