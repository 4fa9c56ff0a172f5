using System.IO;
using System.Linq;
using UnityEngine;

// Runs the example host's own scenes with its own input script.
static class Play {
	public static void Start (string scene) {
		Host.Start(scene);
		Application.genuine = true;
	}

	public static void Run (params string[] lines) { Host.Run(new StringReader(string.Join("\n", lines))); }

	// A touch that lifts at once, and a frame with no touch, which lets move take the next one.
	public static void Tap (int x, int y) { Run("touch " + x + " " + y, "up", "frames 1"); }

	public static GameObject Get (string name) { return Engine.scene.Last(o => o.name == name); }

	public static GameObject[] Under (string name) { return Get(name).transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }
}
