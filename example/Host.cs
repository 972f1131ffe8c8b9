// The engine's part, as Unity would play it: builds the scene that the game's scripts look up, runs
// frames, and turns typed commands (one a line, one frame each) into input. This is the game's start.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host {
	static string[] centipedes = { "ai3me", "Enemy" };
	static HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>();

	public static void Main () {
		System.Console.Write(NewScene());
		string line;
		while ((line = System.Console.ReadLine()) != null) System.Console.Write(Run(line));
	}

	// A fresh scene with nothing kept, run for its first frame.
	public static string NewScene () {
		GameObject.scene.Clear();
		Object.kept.Clear();
		awake.Clear();
		Build();
		return Frame();
	}

	// What a level's scene holds; KeepThis is built once and kept when a level loads.
	static void Build () {
		if(GameObject.Find("KeepThis") == null) new GameObject("KeepThis").AddComponent(typeof(LevelStuff));
		new GameObject("Main Camera").AddComponent(typeof(Highscore1));
		var me = Centipede("ai3me", "Player", 10, 0);
		var other = Centipede("Enemy", "Enemy", 900, 5);
		var menu = (restartlevel)new GameObject("Menu").AddComponent(typeof(restartlevel));
		menu.BG = new GameObject("BG");
		menu.foll = me.gameObject;
		menu.follEnn = other.gameObject;
		menu.segmentObjhead = me.segmentObjhead;
		menu.segmentObjend = me.segmentObjend;
		menu.segmentpar = me.gameObject;
		menu.levelswitch = me.levelswitch;
		menu.PointSkin = new GUISkin();
		menu.PointSkinShadow = new GUISkin();
		// The palette's art is missing: a gradient stands in, so a pick shows where it was made.
		menu.colorPicker = new Texture2D(256, 128) { name = "palette" };
		for(var x = 0; x < 256; x++)
			for(var y = 0; y < 128; y++) menu.colorPicker.SetPixel(x, y, new Color(x / 255f, y / 127f, 0.5f));
	}

	static mFollowai Centipede (string name, string message, int xgui, float start) {
		var body = new GameObject(name);
		var ai = (mFollowai)body.AddComponent(typeof(mFollowai));
		body.AddComponent(typeof(AudioSource));
		ai.eatsound = new AudioClip { name = "eat" };
		ai.guimessage = message;
		ai.guimessagePlayer = "Player";
		ai.levelswitch = "level1";
		ai.xgui = xgui;
		ai.PointSkin = new GUISkin();
		ai.PointSkinShadow = new GUISkin();
		ai.segmentObjhead = Part(name + " head", body, typeof(LineRenderer), typeof(MeshColor));
		ai.segmentObjend = Part(name + " tail", body, typeof(LineRenderer), typeof(MeshColor));
		ai.segmentObj = Part("segment", null, typeof(Renderer), typeof(LineRenderer), typeof(MeshColor), typeof(AnimatedTiledTexture));
		ai.head = Part("head print", null).transform; //its art is missing
		ai.brain = Part(name + " brain", body);
		ai.brain.transform.position = new Vector3(start, start, 0);
		ai.MouseWorldPos = Part(name + " mouse", body);
		return ai;
	}

	// An object with the given components; with no parent it is a prefab, held aside from the scene.
	static GameObject Part (string name, GameObject parent, params System.Type[] components) {
		var part = new GameObject(name);
		foreach(var type in components) part.AddComponent(type);
		if(parent == null) GameObject.scene.Remove(part); else part.transform.parent = parent.transform;
		return part;
	}

	public static mFollowai Ai (string name) { return (mFollowai)GameObject.Find(name).GetComponent(typeof(mFollowai)); }
	static float Number (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// One command, then one frame; returns what the frame showed.
	public static string Run (string command) {
		var words = command.Split(' ');
		var rest = command.Substring(command.IndexOf(' ') + 1);
		switch(words[0]) {
		case "key": Input.keys.Add(words[1]); break;
		case "type": GUI.typed = rest; break;
		case "move": Ai(words[1]).brain.transform.position = new Vector3(Number(words[2]), Number(words[3]), 0); break;
		case "eat": Ai(words[1]).eat(); break;
		case "eaten": Ai(words[1]).eaten(); break;
		case "click":
			if(char.IsDigit(words[1][0])) Event.current.mousePosition = new Vector2(Number(words[1]), Number(words[2]));
			else {
				var r = GUI.drawn.Find(d => d.text == rest).rect;
				Event.current.mousePosition = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			}
			GUI.click = true;
			break;
		}
		return Frame();
	}

	// Awake and Start on the behaviours new to the scene, then Update and OnGUI on all; a level
	// asked for in the frame loads at its end.
	static string Frame () {
		var fresh = Behaviours().Where(awake.Add).ToList();
		foreach(var b in fresh) Call(b, "Awake");
		foreach(var b in fresh) Call(b, "Start");
		foreach(var b in Behaviours()) Call(b, "Update");
		GUI.drawn.Clear();
		foreach(var b in Behaviours()) Call(b, "OnGUI");
		Time.time += 0.02f * Time.timeScale;
		Input.keys.Clear();
		GUI.typed = "";
		GUI.click = false;
		var shown = string.Concat(GUI.drawn.Select(d => d.text).Distinct().Select(t => t + "\n"));
		foreach(var name in centipedes) {
			var ai = Ai(name);
			var p = ai.segmentObjhead.transform.position;
			shown += string.Format(CultureInfo.InvariantCulture, "{0}: {1} segments, score {2}, head at {3:0.00} {4:0.00}\n", name, ai.objects, ai.t, p.x, p.y);
		}
		if(Application.levelToLoad != null) {
			Application.levelToLoad = null;
			GameObject.scene.RemoveAll(o => !Object.kept.Contains(o));
			Build();
		}
		return shown;
	}

	static List<MonoBehaviour> Behaviours () { return GameObject.scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList(); }
	static void Call (MonoBehaviour b, string method) { b.GetType().GetMethod(method)?.Invoke(b, null); }
}
