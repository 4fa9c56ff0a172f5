using UnityEngine;

public class rotateown : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins about its local up axis at 5 degrees per second, whatever the frame rate.
		transform.Rotate(Vector3.up * Time.deltaTime*5);
	}
}
