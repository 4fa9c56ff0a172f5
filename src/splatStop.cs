using UnityEngine;

public class splatStop : MonoBehaviour {

	// Sent to a watercolour splat as it is handed off to drawings.
	void stopEmit () {
		particleEmitter.emit = false;
	}
}
