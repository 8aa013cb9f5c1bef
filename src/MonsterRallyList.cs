/*
 * Component with empty Start and Update that keeps no state and does nothing per frame.
 */
using UnityEngine;

public class MonsterRallyList : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
