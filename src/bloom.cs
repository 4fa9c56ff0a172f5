using UnityEngine;

public class bloom : MonoBehaviour {

	Vector3 fullSize;
	bool blooming;

	// Grows from nothing toward the scale its spawner gave it, a step each frame.
	void Start () {
		fullSize = transform.localScale;
		transform.localScale = Vector3.zero;
		blooming = true;
	}
	
	void Update () {
		if(blooming)
			transform.localScale = Vector3.Lerp(transform.localScale, fullSize, 0.05f);
	}
	
	// Sent when the finger or hand moves on or lifts: the bloom stays where it is.
	void stopAnimate () {
		blooming = false;
	}
}
