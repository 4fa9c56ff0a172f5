using UnityEngine;

public class screenShot : MonoBehaviour {

	public GameObject pSuccess;

	// move sends captureSS on SAVE once MENUBTN and PAUSEBTN are hidden, so they stay out of the
	// shot. Each save gets a new file name.
	void captureSS () {
		Application.CaptureScreenshot("sumi" + System.DateTime.Now.Ticks + ".png");
		pSuccess.SetActiveRecursively(true);
	}
}
