using UnityEngine;

public class handControl : MonoBehaviour {

	public GameObject[] hands;

	// Alpha0 to Alpha6 start that mode on every hand, and Space stops them.
	void Update () {
		for(int mode = 0; mode < 7; mode++)
		{
			if(Input.GetKeyDown(KeyCode.Alpha0 + mode))
			{
				foreach(GameObject hand in hands)
				{
					hand.SendMessage("StopGen");
					hand.SendMessage("startGen", mode);
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Space))
		{
			foreach(GameObject hand in hands)
			{
				hand.SendMessage("StopGen");
			}
		}
	}
}
