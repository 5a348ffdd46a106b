// The host example: does the engine's part for the game in src/ — builds a scene, runs the frame loop,
// delivers the console's input and prints the screen. Tests drive the game through the same calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameHost {
	public const float CommandSeconds = 0.5f;
	public bool Quit { get; private set; }
	readonly bool imgui;

	/// imgui: scene 0 gets the IMGUI test menu (src/UI.cs) as its UI in place of UIMain.
	public GameHost(string dataDir, int scene = 0, bool imgui = false) {
		this.imgui = imgui;
		System.IO.Directory.CreateDirectory(dataDir);
		Engine.Reset(dataDir);
		Load(scene);
	}

	/// Builds scene 0 (camera, event system, the Game object with its two inspector prefabs) or
	/// scene 1 (the level editor).
	public void Load(int scene) {
		Engine.UnloadScene();
		var cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 5;
		cam.transform.position = new Vector3(0, 0, -10);
		new GameObject("EventSystem").AddComponent<EventSystem>();
		if(scene == 0) {
			var game = new GameObject("Game");
			var g = game.AddComponent<Game>();
			g.boardPrefab = (GameObject) Resources.Load("Scene/Board");
			g.uiPrefab = (GameObject) Resources.Load(imgui ? "Scene/UI" : "Scene/UIMain");
		} else {
			UnityEngine.Object.Instantiate(Resources.Load("Scene/LevelEditor"));
		}
		Frames(1);
	}

	/// Runs frames; a scene asked for by Application.LoadLevel is loaded between frames.
	public void Frames(int n) {
		for(int i = 0; i < n && !Quit; i++) {
			Engine.Step();
			int? next = Engine.TakePendingScene();
			if(next.HasValue) Load(next.Value);
			if(Engine.QuitRequested) Quit = true;
		}
	}

	public void Wait(float seconds) {
		Frames(Mathf.CeilToInt(seconds * 30));
	}

	/// A click on an active object named NAME, whose path ends with PATH, or whose text (a child
	/// Text or an IMGUI button) is "label".
	public bool Click(string target) {
		string label = Quoted(target);
		if(label != null && GUI.Drawn.Contains(label)) {
			GUI.Click(label);
			Wait(CommandSeconds);
			return true;
		}
		GameObject go = label != null ? Find(label, true) : Find(target);
		bool done = go != null && EventSystem.Click(go);
		Wait(CommandSeconds);
		return done;
	}

	/// The last match, or with a "#K" suffix the K-th match (counting from 0).
	public GameObject Find(string target, bool byLabel = false) {
		GameObject found = null;
		int hash = target.LastIndexOf('#'), k;
		if(hash <= 0 || !int.TryParse(target.Substring(hash + 1), out k)) k = -1;
		else target = target.Substring(0, hash);
		foreach(GameObject go in Active()) {
			bool hit = byLabel ? LabelOf(go) == target : go.name == target || PathOf(go).EndsWith("/" + target);
			if(hit) found = go;
			if(hit && k-- == 0) return go;
		}
		return k < 0 ? found : null;
	}

	public void Press(float x, float y) { Input.PressMouse(ToScreen(x, y)); Frames(2); }
	public void Move(float x, float y) { Input.MoveMouse(ToScreen(x, y)); Frames(2); }
	public void Release(float x, float y) { Input.ReleaseMouse(ToScreen(x, y)); Wait(CommandSeconds); }

	/// Types into the input field NAME, or into the IMGUI text field now showing "text".
	public bool Type(string target, string text) {
		string shown = Quoted(target);
		if(shown != null && GUI.Drawn.Contains(shown)) {
			GUI.Type(shown, text);
			Wait(CommandSeconds);
			return true;
		}
		GameObject go = Find(target);
		InputField field = go == null ? null : go.GetComponentInChildren<InputField>();
		if(field == null) return false;
		field.SetTextAndSubmit(text);
		Wait(CommandSeconds);
		return true;
	}

	/// The text inside "quotes", or null.
	static string Quoted(string s) {
		return s.Length > 1 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : null;
	}

	public void Key(string name) {
		Input.PressKey((KeyCode) Enum.Parse(typeof(KeyCode), name, true));
		Wait(CommandSeconds);
	}

	/// The answer of the next file dialog: PATH, taken from the dialog's directory when relative.
	public void AnswerFileDialog(string path) {
		UnityEditor.EditorUtility.AnswerNextDialog(path);
	}

	public void Exit() {
		Engine.Pause(true);
		Engine.Quit();
		Quit = true;
	}

	static Vector3 ToScreen(float x, float y) {
		return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
	}

	/// The active objects with their texts, as an indented tree, then what IMGUI drew.
	public string Show() {
		var sb = new StringBuilder();
		foreach(GameObject root in Engine.RootObjects) {
			if(root.activeInHierarchy) Show(root.transform, 0, sb);
		}
		foreach(string s in GUI.Drawn) sb.AppendLine("[gui] " + s);
		return sb.ToString();
	}

	void Show(Transform t, int depth, StringBuilder sb) {
		string line = Describe(t.gameObject);
		if(line != null) {
			sb.Append(' ', depth * 2).AppendLine(line);
			depth++;
		}
		for(int i = 0; i < t.childCount; i++) {
			Transform c = t.GetChild(i);
			int n = 0;
			// A run of empty board cells in a row is one line: its count and first and last position.
			while(i + n < t.childCount && EmptyCell(t.GetChild(i + n)) && t.GetChild(i + n).position.y == c.position.y) n++;
			if(n > 1) {
				sb.Append(' ', depth * 2).AppendLine("GridBase(Clone) x" + n + " " + At(c) + ".." + At(t.GetChild(i + n - 1)));
				i += n - 1;
			} else if(c.gameObject.activeSelf) Show(c, depth, sb);
		}
	}

	static bool EmptyCell(Transform t) {
		var cell = t.GetComponent<GridBlock>();
		return cell != null && t.gameObject.activeSelf && !cell.HasBlock();
	}

	static string At(Transform t) {
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "@{0:0.##},{1:0.##}", t.position.x, t.position.y);
	}

	/// A line for an object a player sees or uses: texts, map sprites, pictures such as friends'
	/// photos, audio, buttons, toggles, input fields and the world objects a player drags or taps
	/// (with their position); null for the rest.
	static string Describe(GameObject go) {
		var parts = new List<string>();
		var text = go.GetComponent<Text>();
		if(text != null && !string.IsNullOrEmpty(text.text)) parts.Add("\"" + text.text + "\"");
		var mesh = go.GetComponent<TextMesh>();
		if(mesh != null && !string.IsNullOrEmpty(mesh.text)) parts.Add("\"" + mesh.text + "\"");
		var sprite = go.GetComponent<SpriteRenderer>();
		if(sprite != null && sprite.sprite != null && sprite.sortingLayerName == "Map") parts.Add("[" + sprite.sprite.name + "]");
		foreach(var audio in go.GetComponents<AudioSource>())
			if(audio.isPlaying && audio.clip != null) parts.Add((audio.loop ? "[plays " : "[played ") + audio.clip.name + "]");
		var input = go.GetComponent<InputField>();
		if(input != null) parts.Add("[input " + input.text + "]");
		var toggle = go.GetComponent<Toggle>();
		if(toggle != null) parts.Add(toggle.isOn ? "[on]" : "[off]");
		var selectable = go.GetComponent<SelectableButtonBehavior>();
		if(selectable != null && selectable.GetSelection()) parts.Add("[selected]");
		var button = go.GetComponent<Button>();
		if(button != null) parts.Add(button.interactable ? "[button]" : "[button, disabled]");
		if(go.GetComponent<BoxCollider>() != null) parts.Add(At(go.transform));
		// What a board cell holds, and a tray piece's blocks (column,row in the piece).
		var cell = go.GetComponent<GridBlock>();
		if(cell != null && cell.HasBlock()) parts.Add(cell.GetBlockFuncType().ToString());
		if(go.GetComponent<Piece>() != null) {
			parts.Add(string.Join(" ", go.GetComponentsInChildren<Blocks.Block>().Select(b => b.GetX() + "," + b.GetY())));
		}
		Sprite picture = sprite?.sprite ?? (go.GetComponent<Image>() is Image image && image.enabled ? image.sprite : null);
		if(picture != null && picture.texture != null) parts.Add("[picture]");
		// A star is full once its fill has grown in.
		var star = go.GetComponent<InGameWonStar>();
		GameObject fill = star != null ? star.starFullGO : go.GetComponent<GameWonStar>()?.StarFullGO;
		if(fill != null) parts.Add(fill.transform.localScale.x > 0 ? "[star]" : "[no star]");
		var booster = go.GetComponent<BoosterButton>();
		if(booster != null) parts.Add(booster.IsSelected() ? "[on]" : "[off]");
		if(go.GetComponent<PopUpBase>() != null) parts.Add("[popup]");
		if(go.GetComponent<EventTrigger>() != null) parts.Add("[trigger]");
		return parts.Count == 0 ? null : go.name + " " + string.Join(" ", parts);
	}

	static string LabelOf(GameObject go) {
		var text = go.GetComponentInChildren<Text>();
		return go.GetComponent<Selectable>() != null && text != null ? text.text : null;
	}

	static string PathOf(GameObject go) {
		string path = go.name;
		for(Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return "/" + path;
	}

	static IEnumerable<GameObject> Active() {
		var stack = new Stack<Transform>(Engine.RootObjects.Where(g => g.activeSelf).Select(g => g.transform).Reverse());
		while(stack.Count > 0) {
			Transform t = stack.Pop();
			yield return t.gameObject;
			for(int i = t.childCount - 1; i >= 0; i--) {
				if(t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
			}
		}
	}

	/// Runs one console command; returns what it prints.
	public string Execute(string line) {
		List<string> args = Split(line);
		if(args.Count == 0) return "";
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		switch(args[0]) {
		case "click": return Click(string.Join(" ", args.Skip(1))) ? "" : "nothing to click: " + line;
		case "press": Press(float.Parse(args[1], inv), float.Parse(args[2], inv)); return "";
		case "move": Move(float.Parse(args[1], inv), float.Parse(args[2], inv)); return "";
		case "release": Release(float.Parse(args[1], inv), float.Parse(args[2], inv)); return "";
		case "type": return Type(args[1], string.Join(" ", args.Skip(2))) ? "" : "no input field: " + args[1];
		case "key": Key(args[1]); return "";
		case "file": AnswerFileDialog(string.Join(" ", args.Skip(1))); return "";
		case "wait": Wait(float.Parse(args[1], inv)); return "";
		case "show": return Show();
		case "quit": Exit(); return "";
		default: return "commands: click NAME[#K]|PATH[#K]|\"label\", press X Y, move X Y, release X Y, type NAME TEXT, key NAME, file PATH, wait SECONDS, show, quit";
		}
	}

	/// Splits on spaces, keeping a "quoted label" (quotes included) as one argument.
	static List<string> Split(string line) {
		var args = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false;
		foreach(char c in line.Trim()) {
			if(c == '"') quoted = !quoted;
			if(c == ' ' && !quoted) {
				if(sb.Length > 0) { args.Add(sb.ToString()); sb.Clear(); }
			} else sb.Append(c);
		}
		if(sb.Length > 0) args.Add(sb.ToString());
		return args;
	}
}
