/*
 * Shows a timed text message at a given panel depth: after dur seconds it starts the fade and move
 * tweens, then destroys itself about four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowTextMsg : MonoBehaviour
{
    public UILabel lbl;
	private UIPanel panel;
	public TweenAlpha ta;
	public TweenPosition tp;

	private void Awake(){
		panel = GetComponent<UIPanel>();
	}
    
    public void set(string _txt,float dur,int _uidepth)
    {
        lbl.text     = _txt;
		panel.depth  = _uidepth;
        StartCoroutine(work(dur));
    }

    IEnumerator work(float dur)
    {
		yield return new WaitForSeconds(dur);
		ta.enabled = true;
		tp.enabled = true;
		yield return new WaitForSeconds(2f);

		Invoke("bye",2f);
    }

    void bye()
    {
        Destroy(gameObject);
    }
	
	/// <summary>
	/// Disabling the object destroys it early.
	/// </summary>
	void OnDisable(){
		bye ();
	}
}
