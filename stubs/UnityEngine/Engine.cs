// Stand-in for the Unity engine: the application, and the host's hooks that hold the scene and
// run it a frame at a time.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Application {
		public static bool genuineCheckAvailable { get { return true; } }
		// The stand-in cannot confirm the app's integrity; only a test's own call may set this.
		public static bool genuine { get; internal set; }
		public static bool quitting { get; internal set; }
		internal static int levelToLoad = -1;

		public static void Quit () { quitting = true; }
		public static void LoadLevel (int index) { levelToLoad = index; }

		// In place of a picture: the objects visible now, with name, position and material.
		public static void CaptureScreenshot (string filename) {
			File.WriteAllLines(filename, Engine.scene.Where(o => o.active && o.renderer.enabled)
				.Select(o => o.name + " " + o.transform.position + " " + (o.renderer.material == null ? "-" : o.renderer.material.name)));
			Debug.Log("Screenshot " + filename);
		}
	}

	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		// Builds the scene of a level index afresh, for Application.LoadLevel.
		public static System.Action<int> loadLevel;

		public static void Reset () {
			Clear();
			Time.time = 0;
			Input.Set(new Touch[0]);
			Application.quitting = false;
			Application.genuine = false;
			Application.levelToLoad = -1;
		}

		// Takes the object and all below it out of the scene, to be cloned by Instantiate.
		public static void Prefab (GameObject original) {
			foreach (GameObject o in original.Tree())
				scene.Remove(o);
		}

		// Start once on each behaviour before its first Update, then Update on every behaviour
		// of every active object.
		public static void Frame () {
			Time.time += Time.deltaTime;
			MonoBehaviour[] behaviours = scene.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
				b.started = true;
				b.Call("Start", new object[0]);
			}
			foreach (MonoBehaviour b in behaviours)
				if (b.gameObject.active && !b.gameObject.destroyed)
					b.Call("Update", new object[0]);
			if (Application.levelToLoad >= 0) {
				int level = Application.levelToLoad;
				Application.levelToLoad = -1;
				Clear();
				loadLevel(level);
			}
		}

		static void Clear () {
			foreach (GameObject o in scene.ToArray())
				Object.Destroy(o);
		}
	}
}
