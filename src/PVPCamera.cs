/// <summary>
/// Flies the camera with two joysticks after each frame's updates. The left stick moves it along
/// its own forward and right axes by the raw stick values each frame. The right stick turns it,
/// with y changing pitch and x changing yaw.
/// </summary>
public class PVPCamera : UnityEngine.MonoBehaviour {

	public UIJoystick joystick_left;
	public UIJoystick joystick_right;

	private UnityEngine.Transform tr;

	private void Awake()
	{
		this.tr = this.transform;
	}

	private void LateUpdate()
	{
		var joystickVer_value = this.joystick_left.position.y; 
		var joystickHor_value = this.joystick_left.position.x;

		var joyCamHor_value = this.joystick_right.position.y;
		var joyCamVer_value = this.joystick_right.position.x;

		var pos = this.tr.position;

		if( joystickVer_value != 0 || joystickHor_value != 0 ) 
			this.tr.position = pos + this.tr.forward * joystickVer_value + this.tr.right * joystickHor_value;

		var rot = this.tr.eulerAngles;

		// LerpAngle clamps t to 1, so at 60 fps t is about 1.67 and the full offset is applied
		// every frame.
		rot.x = UnityEngine.Mathf.LerpAngle( rot.x, rot.x - joyCamHor_value, UnityEngine.Time.deltaTime * 100.0f );
		rot.y = UnityEngine.Mathf.LerpAngle( rot.y, rot.y + joyCamVer_value, UnityEngine.Time.deltaTime * 100.0f );

		this.tr.eulerAngles = rot;
	}
}
