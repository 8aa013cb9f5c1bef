/*
 * Pins an NGUI slider health bar over a target. setInstance picks both cameras and colours the bar
 * red for enemies or green otherwise. Then LateUpdate maps the target's position through viewport
 * space into GUI space.
 */
using UnityEngine;

public class floatHP : MonoBehaviour {

	GameObject targetGm;

	bool flag;

	private Camera guiCamera;
	private Camera worldCamera;

	public void setInstance(GameObject gm, bool enermyFlag) {
		targetGm = gm;

		worldCamera = NGUITools.FindCameraForLayer(targetGm.layer);
		guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

		UIWidget foreground = gameObject.GetComponent<UISlider>().foregroundWidget;

		if(enermyFlag)
			foreground.color = Color.red;
		else
			foreground.color = Color.green;

		flag = true;
	}

	void LateUpdate () {

		// Nothing runs until setInstance has set the cameras.
		if(!flag) return;

		// The bar removes itself once its target is destroyed.
		if(targetGm == null) {
			Destroy(gameObject);
			return;
		}

		Vector3 position = targetGm.transform.position;
		
		
		position = worldCamera.WorldToViewportPoint(position);
		position = guiCamera.ViewportToWorldPoint(position);
		position.z = 0f;

		transform.position = position;

	}
}
