// The engine's part for the scripts in src/, and no more: builds the scene that Unity would load,
// then runs frames from a plain script on standard input. Art is blank placeholders: a material
// is a name.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host {
	static string level;
	// The finger, from one line to the next.
	static Touch[] touch;

	public static void Main (string[] args) {
		Start(args[0]);
		Run(Console.In);
	}

	// Builds the scene afresh; Application.LoadLevel builds it again.
	public static void Start (string scene) {
		level = scene;
		touch = new Touch[0];
		Engine.Reset();
		Engine.loadLevel = index => Build();
		Build();
	}

	static void Build () {
		if (level == "sumi")
			Sumi();
		else
			Hands();
	}

	// A line a frame: "touch X Y", "up", "key NAME", "frames N", "left X Y Z" and "right X Y Z"
	// in place of a hand-tracking device, and "show", which prints the scene and takes no frame.
	public static void Run (TextReader input) {
		string line;
		while (!Application.quitting && (line = input.ReadLine()) != null) {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			int frames = 1;
			KeyCode[] keys = new KeyCode[0];
			if (w[0] == "touch") {
				Vector2 at = new Vector2(Number(w[1]), Number(w[2]));
				bool still = touch.Length > 0 && touch[0].position.x == at.x && touch[0].position.y == at.y;
				touch = new[] { new Touch { position = at, phase = touch.Length == 0 ? TouchPhase.Began : still ? TouchPhase.Stationary : TouchPhase.Moved } };
			}
			else if (w[0] == "up" && touch.Length > 0)
				touch[0].phase = TouchPhase.Ended;
			else if (w[0] == "key")
				keys = new[] { Enum.Parse<KeyCode>(w[1]) };
			else if (w[0] == "frames")
				frames = int.Parse(w[1]);
			else if (w[0] == "left" || w[0] == "right")
				GameObject.Find(w[0] == "left" ? "LeftHand" : "RightHand").transform.position = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
			else if (w[0] == "show") {
				Show();
				frames = 0;
			}
			for (int i = 0; i < frames && !Application.quitting; i++) {
				Input.Set(touch, keys);
				Engine.Frame();
				keys = new KeyCode[0];
				if (touch.Length > 0)
					touch = touch[0].phase == TouchPhase.Ended ? new Touch[0] : new[] { new Touch { position = touch[0].position, phase = TouchPhase.Stationary } };
			}
		}
		if (Application.quitting)
			Console.WriteLine("Application quit");
		Show();
	}

	static void Show () {
		foreach (GameObject o in Engine.scene.Where(o => o.transform.parent == null).ToArray())
			Show(o.transform, "");
	}

	static void Show (Transform t, string indent) {
		GameObject o = t.gameObject;
		Console.WriteLine(indent + o.name + (o.active ? " active" : " hidden") + " at " + t.position + " scale " + t.localScale
			+ " material " + (o.renderer.material == null ? "-" : o.renderer.material.name) + (o.renderer.enabled ? " rendered" : " not rendered"));
		foreach (Transform child in t)
			Show(child, indent + "  ");
	}

	// The touch app: a 480 by 800 screen, panels and their buttons in front of the board.
	static void Sumi () {
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		GameObject main = new GameObject("Main");
		move app = main.AddComponent<move>();
		app.sumiMat = Materials("ink", 5);
		app.drawBoard = Make("DRAWBOARD", 240, 400, 0, 480, 800, null);
		Make("INK", 60, 40, -1, 100, 60, null);
		Make("SAVE", 180, 40, -1, 100, 60, null);
		app.menubtn = Make("MENUBTN", 300, 40, -1, 100, 60, null);
		app.pausebtn = Make("PAUSEBTN", 420, 40, -1, 100, 60, null);
		app.menubtn.active = app.pausebtn.active = false;
		app.pWelcome = Panel("pWelcome");
		app.pInstruction = Panel("pInstruction", "DRAW");
		app.pPause = Panel("pPause", "CLEAR", "CLOSE");
		app.pExit = Panel("pExit", "YES", "NO");
		app.pSuccess = main.AddComponent<screenShot>().pSuccess = Panel("pSuccess", "BACK", "CLOSE");
		app.pPause.SetActiveRecursively(false);
		app.pExit.SetActiveRecursively(false);
		app.pSuccess.SetActiveRecursively(false);
		app.inkPlane = new GameObject("inkPlane");
		app.inkPlane.transform.position = new Vector3(60, 110, -1);
		app.inkPlane.renderer.material = app.sumiMat[0];
		app.Junk = new GameObject("Junk");
		app.Spawner = Prefab("brush");
		app.lotusObj = Prefab("lotus");
		app.lotusObj.AddComponent<bloom>();
	}

	// Both hands, drawing in drawings, with the keys that pick their mode.
	static void Hands () {
		GameObject drawings = new GameObject("drawings");
		GameObject cursor = new GameObject("cursor");
		cursor.AddComponent<cursorTrail>();
		cursor.AddComponent<rotateown>();
		GameObject iceFilter = new GameObject("iceFilter");
		iceFilter.active = false;
		GameObject control = new GameObject("control");
		control.AddComponent<quitBack>();
		handControl start = control.AddComponent<handControl>();
		GameObject quad = new GameObject("quad");
		quad.renderer.material = new Material("uvQuad");
		quad.AddComponent<RotateUVs>();

		GameObject left = new GameObject("LeftHand");
		left.transform.position = new Vector3(-100, 0, 0);
		handTracker hand = left.AddComponent<handTracker>();
		hand.drawings = drawings;
		hand.cursor = cursor;
		hand.iceFilter = iceFilter;
		hand.drawingPrefab = Prefab("drawingPrefab");
		hand.iceTrail = Prefab("iceTrail");
		hand.lightWhirl = Prefab("lightWhirl");
		hand.sumiStroke = Prefab("sumiStroke");
		hand.waterColourOld = Prefab("waterColourOld");
		hand.waterBlobBlue = Prefab("waterBlobBlue");
		hand.waterBlobGreen = Prefab("waterBlobGreen");
		hand.inkGrow = Prefab("inkGrow");
		hand.inkGrow.AddComponent<bloom>();
		hand.lotusPrefab = Prefab("lotusPrefab");
		hand.lotusPrefab.AddComponent<bloom>();
		hand.sumiSplats = Enumerable.Range(0, 5).Select(i => Prefab("sumiSplat" + i)).ToArray();
		hand.waterSplat = Enumerable.Range(0, 5).Select(i => Prefab("waterSplat" + i)).ToArray();
		foreach (GameObject splat in hand.waterSplat)
			splat.AddComponent<splatStop>();
		hand.matTransparent = new Material("transparent");
		hand.matGrowth = Materials("growth", 18);
		hand.matBalance = Materials("balance", 24);
		hand.iceMat = Materials("ice", 3);
		hand.lightMat = Materials("light", 3);
		hand.inkGrowMat = Materials("inkGrow", 3);
		hand.sumiBrush = Materials("sumiBrush", 4);
		GameObject right = (GameObject)GameObject.Instantiate(left, new Vector3(100, 0, 0), Quaternion.identity);
		right.name = "RightHand";
		start.hands = new[] { left, right };
	}

	// An object that a touch can hit.
	static GameObject Make (string name, float x, float y, float z, float width, float height, GameObject parent) {
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		o.transform.localScale = new Vector3(width, height, 1);
		if (parent != null)
			o.transform.parent = parent.transform;
		o.AddComponent<BoxCollider>();
		return o;
	}

	// A whole-screen panel, which keeps touches from what lies behind it, with its buttons.
	static GameObject Panel (string name, params string[] buttons) {
		GameObject panel = Make(name, 240, 400, -2, 480, 800, null);
		for (int i = 0; i < buttons.Length; i++)
			Make(buttons[i], 160 + 160 * i, 300, -3, 120, 60, panel);
		return panel;
	}

	static GameObject Prefab (string name) {
		GameObject o = new GameObject(name);
		Engine.Prefab(o);
		return o;
	}

	static Material[] Materials (string name, int count) {
		return Enumerable.Range(0, count).Select(i => new Material(name + i)).ToArray();
	}

	static float Number (string text) { return float.Parse(text, CultureInfo.InvariantCulture); }
}
