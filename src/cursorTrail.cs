using UnityEngine;

public class cursorTrail : MonoBehaviour {

	// handTracker.startGen turns the cursor's motion trail on or off for each mode.
	void motionYes () {
		particleEmitter.emit = true;
	}
	
	void motionNo () {
		particleEmitter.emit = false;
	}
}
