using UnityEngine;

public class quitBack : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		else if(Input.GetKeyDown(KeyCode.Menu))
		{
			// Menu reloads the first scene in the build list, and Escape quits.
			Application.LoadLevel(0);
		}
	}
}
