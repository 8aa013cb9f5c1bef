/*
 * Shows a floating NGUI label over a world target. setInstance caches both cameras, colors the
 * label by kind, and destroys it if the target is behind the world camera. The first LateUpdate
 * places the label at the target's screen spot and starts a half-second upward tween.
 */
using UnityEngine;

public class floatHPDamage : MonoBehaviour {

	private Transform tm;

	//대미지 표시할 타겟
	private GameObject targetGm;

	private Camera worldCamera,guiCamera;
	private Vector3 pos;
	private bool flag = true;  // 한번만 호출되게 하기 위한 flag

	public void setInstance(GameObject targetGm, string txt, int flag)
	{
		tm = transform;
		this.targetGm = targetGm;
		worldCamera = NGUITools.FindCameraForLayer(targetGm.layer);
		guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

		Vector3 pos = worldCamera.WorldToViewportPoint(targetGm.transform.position);

		// 캐릭터 뒤에서 몬스터를 처리할 경우 무시
		if (pos.z < 0)
		{
			Destroy (gameObject);
			return;
		}

		UILabel lb = gameObject.GetComponent<UILabel> ();

		// 1: 데미지
		if (flag == 1)
		{
			lb.color = Color.green;
		}

		// 2:크리티컬 데미지
		else if (flag == 2)
		{
			lb.color = Color.red;
		}

		// 3:경험치
		else if (flag == 3)
		{
			lb.color = Color.yellow;
			lb.fontSize = 75;
		}

		lb.text = txt;
	}

	void LateUpdate()
	{
		if (targetGm == null || !flag)
		    return;

		pos = worldCamera.WorldToViewportPoint(targetGm.transform.position);
		// The world camera's viewport point is mapped through the GUI camera so the label lands
		// over the target on screen.
		pos = guiCamera.ViewportToWorldPoint(pos);
		pos.z = 0.0f;

		transform.position = pos;

		TweenPosition.Begin (gameObject, 0.5f, tm.localPosition + new Vector3(0, 30,0));

		// Clearing the flag means later frames no longer set the position, so the tween runs
		// undisturbed.
		flag = false;
	}
}
