using UnityEngine;

/// <summary>
/// The archer's arrow: flies level at the target held when it was shot and hits the first collider
/// of the other side that it meets, then goes.
/// </summary>
public class ArrowEvent : MonoBehaviour {
	public bool enermyFlag;
	public Transform targetTm;
	public int damage;
	public int damageType;

	private float speed = 15.0f;
	private Transform tm;
	private bool hitFlag;

	void Awake() {
		tm = transform;
	}

	void Start() {
		if(targetTm) {
			Vector3 dir = targetTm.position - tm.position;
			dir.y = 0f;
			tm.rotation = Quaternion.LookRotation(dir);
		}
	}

	void Update() {
		tm.Translate(tm.forward * speed * Time.deltaTime, Space.World);
	}

	void OnTriggerEnter(Collider col) {
		if(hitFlag) return;
		string enemyTag = enermyFlag ? "ally" : "enermy";
		if(col.tag != enemyTag) return;

		hitFlag = true;
		col.gameObject.SendMessage("hit", new int[] { damage, damageType }, SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
}
