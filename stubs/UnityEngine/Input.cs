// Stand-in for the Unity engine: input, time, randomness and the log. The host sets each frame's
// touches and keys.
using System;
using System.Linq;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape, Menu, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static KeyCode[] keysDown = new KeyCode[0];

		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index) { return touches[index]; }
		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains(key); }

		// Host hook: this frame's touches and the keys that went down in it.
		public static void Set (Touch[] frameTouches, params KeyCode[] keys) {
			touches = frameTouches;
			keysDown = keys;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Random {
		static System.Random rng = new System.Random();

		// Ints: max exclusive. Floats: both ends inclusive.
		public static int Range (int min, int max) { return rng.Next(min, max); }
		public static float Range (float min, float max) { return min + (max - min) * rng.Next(16777217) / 16777216f; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine(message); }
	}
}
