/// <summary>
/// Detects sword hits by raycast while swordFlag is set. Each frame it casts one ray from tm1
/// toward tm2, as long as the blade. Only the first object struck counts, and only if it carries
/// the tag of the side opposite ma.enermyFlag. The object's instance id goes into hitGms, so later
/// frames skip it until the list is emptied.
/// </summary>
public class SwordEvent : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform tm1;
	public UnityEngine.Transform tm2;

	public UnityEngine.GameObject hitSfx;

	public bool swordFlag;

	public System.Collections.Generic.List<int> hitGms;

	public MonsterAI ma;

	private float swordLength;
	public UnityEngine.AudioClip hitClip;

	private void Awake()
	{
		this.hitGms = new System.Collections.Generic.List<int>( 5 );

		// The length is measured once at Awake, for example 1.5 units. If tm2 later moves, only
		// the ray's direction follows it.
		this.swordLength = UnityEngine.Vector3.Distance( this.tm2.position, 
														 this.tm1.position );
	}

	private void Update()
	{
		if (!swordFlag)
		{ 
			return;
		}

		UnityEngine.Vector3 shootDir;
		var dir = this.tm2.position - this.tm1.position;
		shootDir = dir.normalized * this.swordLength;
		UnityEngine.Debug.DrawRay( this.tm1.position, shootDir, UnityEngine.Color.red );

		UnityEngine.RaycastHit hit;

		// The ray is as long as the blade.
		if( UnityEngine.Physics.Raycast( new UnityEngine.Ray( this.tm1.position, 
															  shootDir ), out hit, this.swordLength ) )
		{	
			if( this.ma.enermyFlag 
				&& 
				"ally".Equals( hit.transform.tag ) )
			{
				this.hitControl( hit );
			}
			else if( !(this.ma.enermyFlag) 
					 && 
					 "enermy".Equals( hit.transform.tag ) )
			{
				this.hitControl( hit );
			}
		}
	}

	private void hitControl( UnityEngine.RaycastHit hit )
	{
		var hitGm = hit.collider.gameObject;
		var gmID = hitGm.GetInstanceID();
		var check = false;

		// This is a linear scan by instance id. The list starts with capacity 5 but grows past
		// that as needed.
		for(int i = 0; i < this.hitGms.Count; ++i )
		{
			if( this.hitGms[ i ] == gmID ) 
			{
				check = true;
				break;
			}
		}

		if (!check)
		{
			this.hitGms.Add(gmID);
			UnityEngine.Object.Instantiate( this.hitSfx, 
											hit.point, 
											UnityEngine.Quaternion.identity );
			ma.audio1Play(this.hitClip, 1.0f, 1.0f, 1);
			hitGm.SendMessage( "hit", 
                               new int[] { this.ma.att, MONSTER_ATTACK_TYPE.SLASH }, 
                               UnityEngine.SendMessageOptions.DontRequireReceiver );
		}
	}
}
