/*
 * Callers reach the scene's manager through Instance and pass a text with one or two buttons and
 * their callbacks to the panel; the loading panel is only switched on and off, so it stays up
 * until hideLoadingPanel is called.
 */
using UnityEngine;

/// <summary>
/// Shows messages through the scene's SystemMessagePanel, and the loading panel while a request is
/// on its way.
/// </summary>
public class SystemMessageManager : MonoBehaviour {
	[SerializeField]
	private SystemMessagePanel messagePanel;
	[SerializeField]
	private GameObject loadingPanel;

	private static SystemMessageManager instance;

	public static SystemMessageManager Instance {
		get {
			if(instance == null) {
				// A null result is not kept, so while the scene has no manager, every access
				// searches again.
				instance = FindObjectOfType<SystemMessageManager>();
			}
			return instance;
		}
	}

	public void show(string text, System.Action callback) {
		messagePanel.gameObject.SetActive(true);
		messagePanel.init(text, callback);
	}

	public void show(string text, string button1, string button2, System.Action callback1, System.Action callback2) {
		messagePanel.gameObject.SetActive(true);
		messagePanel.init(text, button1, button2, callback1, callback2);
	}

	public void showLoadingPanel() {
		loadingPanel.SetActive(true);
	}

	public void hideLoadingPanel() {
		loadingPanel.SetActive(false);
	}
}
