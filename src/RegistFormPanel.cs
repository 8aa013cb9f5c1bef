/*
 * Registration form panel. On Start it writes prompt text into the four input labels. On submit it
 * trims and checks the name, the ID and both password fields in that order, stopping at the first
 * failure with a fading message. Only when every check passes does it send the enrollment request.
 * A duplicate-ID reply shows a message, and success stores the ID and loads the login scene. The
 * close button just deactivates the panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RegistFormPanel : MonoBehaviour
{
    [SerializeField]
    private UIInput userid_input;
    [SerializeField]
    private UIInput pwd1_input;
    [SerializeField]
    private UIInput pwd2_input;
    [SerializeField]
    private UIInput name_input;

    // ref
    private MenuGameManager mgm;

    // member
    private string name_str = "Type your Name";
    /// <summary>
    /// The prompt strings double as sentinel values: a field whose trimmed value still equals its
    /// prompt counts as empty.
    /// </summary>
    private string userid_str = "Type your ID";
    private string pwd1_str = "Type your Password";
    private string pwd2_str = "Retype Your Password";

    void Start()
    {
        // mgm is cached here and used by every click handler, so those handlers rely on Start
        // having run first.
        mgm = MenuGameManager.Instance;

        drawUI();
    }

    private void drawUI()
    {
        name_input.label.text = name_str;
        userid_input.label.text = userid_str;
        pwd1_input.label.text = pwd1_str;
        pwd2_input.label.text = pwd2_str;
    }

    ///////////////////////////////////////////////////////////////////////////////
    // 클릭 이벤트
    ///////////////////////////////////////////////////////////////////////////////

    public void onUserRegistSubmit()
    {
        // 버튼 클릭시 효과음.
        mgm.playNormalBtn();

        string displayed_name = name_input.value.Trim();
        // Rejects empty input, the untouched prompt and exactly "guest"; the comparison is
        // case-sensitive, so "Guest" is accepted.
        if (string.Empty.Equals(displayed_name) || name_str.Equals(displayed_name) || "guest".Equals(displayed_name))
        {
            CommonData.showFadeMsg(this.gameObject, "INPUT YOUR NAME \n('guest' is not allowed)");
            return;
        }

        string id = userid_input.value.Trim();
        if (string.Empty.Equals(id)|| userid_str.Equals(id))
        {
            CommonData.showFadeMsg(this.gameObject, "Type your ID");
            return;
        }

        string pwd1 = pwd1_input.value.Trim();
        if (string.Empty.Equals(pwd1) || pwd1_str.Equals(pwd1))
        {
            CommonData.showFadeMsg(this.gameObject, "Type your Password");
            return;
        }

        string pwd2 = pwd2_input.value.Trim();
        if (string.Empty.Equals(pwd2) || pwd2_str.Equals(pwd2))
        {
            CommonData.showFadeMsg(this.gameObject, "Confirm your Password");
            return;
        }

        // Both values were trimmed above, so " abc" and "abc" count as a match.
        if (!pwd1.Equals(pwd2))
        {
            CommonData.showFadeMsg(this.gameObject, "Passwords are not matched");
            return;
        }

        // Only dup_id and success are handled here; any other status code leaves the form open
        // with no message.
        WWWSender.Instance.enroll(id, pwd1, displayed_name, (code) =>
        {
            if (code == WWWHelper.STATUS_CODE.dup_id)
            {
                mgm.playNegativeBtn();

                string msg = string.Format("{0} is already registed", id);
                SystemMessageManager.Instance.show(msg, () =>
                {
                    // 버튼 클릭시 효과음.
                    mgm.playNormalBtn();
                });
            }
            else if (code == WWWHelper.STATUS_CODE.success)
            {
                // Set before the scene load so the value is already in place when the login scene
                // starts.
                CommonData.lastLoginUserID = id;

                SystemMessageManager.Instance.showLoadingPanel();
                SceneManager.LoadScene("login");
            }
        }
        );
    }

    public void clickCloseBtn()
    {
        // 버튼 클릭시 효과음.
        mgm.playNormalBtn();

        closePanel();
    }

    private void closePanel()
    {
        gameObject.SetActive(false);
    }
}
