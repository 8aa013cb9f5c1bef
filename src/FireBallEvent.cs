/// <summary>
/// Aims and moves a fireball. Start turns both the root and hitCollider toward targetTm, or along
/// targetDir when no target is set, with the height component zeroed, and then activates the first
/// child. Each frame, Update moves only hitCollider forward at 15 units per second in world space,
/// while the root stays where it was spawned.
/// </summary>
public class FireBallEvent : UnityEngine.MonoBehaviour
{
	private UnityEngine.Transform tm = null;
	public int damage;
	public int damageType;

	public bool enermyFlag;

	private float speed = 15.0f;

	public UnityEngine.Transform targetTm = null;
	public UnityEngine.Transform hitCollider = null;

	public UnityEngine.Vector3 targetDir = new UnityEngine.Vector3( 0f, 0f, 0f ); 

	public bool hitFlag;

	public UnityEngine.GameObject hitSfx = null;

    private void Awake()
	{
		this.tm = this.gameObject.transform;

		// Removing the suffix lets an instantiated fireball keep its prefab name.
		this.name = this.name.Replace( "(Clone)", string.Empty );
	}

	private void Start()
	{
		if( this.targetTm )
		{
			var dir = this.targetTm.position - this.tm.position;
			dir.y = 0f;

			var rot = UnityEngine.Quaternion.LookRotation( dir );
			this.tm.rotation = rot;
			this.hitCollider.rotation = rot;

			this.tm.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			// targetDir starts as the zero vector, so a caller must set it before Start whenever
			// targetTm is null.
			var dir = this.targetDir;
			dir.y = 0f;

			var rot = UnityEngine.Quaternion.LookRotation( dir );
			this.tm.rotation = rot;
			this.hitCollider.rotation = rot;

			this.tm.GetChild(0).gameObject.SetActive(true);
		}
		    
	}

	private void Update()
	{
		this.hitCollider.Translate( this.tm.forward * this.speed * 
                                        UnityEngine.Time.deltaTime, 
                                    UnityEngine.Space.World );
	}

}
