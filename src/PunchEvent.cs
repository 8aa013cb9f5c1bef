/// <summary>
/// Delivers a punch on physical collision. The capsule collider starts disabled. When a collision
/// reaches an object tagged for the side opposite ma.enermyFlag, it plays hitClip through ma and
/// spawns hitSfx at the first contact point, turned to face away from this object. It then sends
/// hit with ma.att and SLASH. Nothing here filters repeats, so each qualifying collision deals
/// another hit.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
[UnityEngine.RequireComponent(typeof(UnityEngine.CapsuleCollider))]
public class PunchEvent : UnityEngine.MonoBehaviour
{
	public MonsterAI ma;
	public UnityEngine.GameObject hitSfx;
	public UnityEngine.AudioClip hitClip;

	void Awake()
	{
		// Collisions arrive only after this collider is enabled again.
		this.gameObject.GetComponent<UnityEngine.CapsuleCollider>().enabled = false;
	}


	void OnCollisionEnter(UnityEngine.Collision col)
	{
		if( this.ma.enermyFlag )
		{
			if( col.transform.tag == "ally" )
			{
				ma.audio1Play(this.hitClip, 1.0f, 1.0f, 1);
				UnityEngine.Object.Instantiate( this.hitSfx, col.contacts[ 0 ].point, UnityEngine.Quaternion.LookRotation( col.contacts[ 0 ].point - this.transform.position ) );
				StartCoroutine( this.hitControl( col.gameObject ) );
			}
		}
		else
		{
			if( col.transform.tag == "enermy" )
			{
				ma.audio1Play(this.hitClip, 1.0f, 1.0f, 1);
				UnityEngine.Object.Instantiate( this.hitSfx, col.contacts[ 0 ].point, UnityEngine.Quaternion.LookRotation( col.contacts[ 0 ].point - this.transform.position ) );
				StartCoroutine( this.hitControl( col.gameObject ) );
			}
		}
	}

	private System.Collections.IEnumerator hitControl( UnityEngine.GameObject gm )
	{
		gm.SendMessage( "hit", 
                        new int[] { this.ma.att, MONSTER_ATTACK_TYPE.SLASH }, 
                        UnityEngine.SendMessageOptions.DontRequireReceiver );

		yield return null;
	}
}
