/// <summary>
/// Drives the trigger that travels ahead of a fireball. When it enters a collider tagged for the
/// side opposite fbEvt.enermyFlag, it sends hit with the fireball's damage and damageType, sets
/// fbEvt.hitFlag and spawns the hit effect 1.2 units ahead along its forward axis. It then destroys
/// both the collider object and the fireball.
/// </summary>
public class FireBallColliderEvent : UnityEngine.MonoBehaviour
{
	public FireBallEvent fbEvt = null;
	private UnityEngine.Transform tm = null;

	private void Awake()
	{
		this.tm = this.transform;
	}

	private void OnTriggerEnter(UnityEngine.Collider col)
	{
		if( this.fbEvt.enermyFlag )
		{
			if( col.tag == "ally" ) StartCoroutine( this.hitControl( col.gameObject ) );
		}
		else
		{
			if( col.tag == "enermy" )	StartCoroutine( this.hitControl( col.gameObject )	);
		}
	}

	private System.Collections.IEnumerator hitControl( UnityEngine.GameObject gm )
	{
		gm.SendMessage( "hit", 
                        new int[] { this.fbEvt.damage, 
                                    this.fbEvt.damageType }, 
                       UnityEngine.SendMessageOptions.DontRequireReceiver );

		this.fbEvt.hitFlag = true;

		var pos = this.tm.position + this.tm.forward * 1.2f;

		UnityEngine.Object.Instantiate( this.fbEvt.hitSfx, 
										pos, 
										UnityEngine.Quaternion.identity );

		// The two objects stay alive for 0.13 seconds, so trigger entries in that window can each
		// start another coroutine and send another hit.
		yield return new UnityEngine.WaitForSeconds( 0.13f );

		UnityEngine.Object.Destroy( this.fbEvt.hitCollider.gameObject );
		UnityEngine.Object.Destroy( this.fbEvt.gameObject );
	}
}
