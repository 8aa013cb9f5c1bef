/*
 * Each frame, after the joystick's own update, sends the stick position to the player.
 */
using UnityEngine;

public class UIPlayerJoystick : UIJoystick {
	PlayerCtrl pc;
	void Start(){
		pc=FindObjectOfType<PlayerCtrl>();
	}

	protected override void Update(){
		base.Update();

		if(pc){
			pc.sendPosition(position);
		}
	}
}
