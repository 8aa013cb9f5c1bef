/*
 * Shows a one-shot alert dialog: Instance fills the label and shows it, and either button runs its
 * optional callback, then destroys the dialog.
 */
using UnityEngine;

public class AlertMsgDelegateHandler : MonoBehaviour
{
    public	delegate void callBack();
    public	callBack    c1;
    public	callBack    c2;
    public UILabel lbl;        

    private void Awake()
    {
        // Starts hidden until Instance is called.
        this.gameObject.SetActive(false);
    }

    public void Instance(string txt)
    {
        lbl.text = txt;        
        this.gameObject.SetActive(true);
    }

    public void clickOk()
    {
        if (c1 != null)
        {
            c1();
        }

        Destroy(gameObject);
    }

    public void clickNo()
    {
        if (c2 != null)
        {
            c2();
        }
        Destroy(gameObject);
    }
}
