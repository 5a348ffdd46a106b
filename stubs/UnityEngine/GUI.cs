// Stands in for UnityEngine.GUI (IMGUI): records what each OnGUI pass draws; a button is clicked by its label.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		static readonly HashSet<string> clicks = new HashSet<string>();
		static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
		static List<string> drawing = new List<string>();
		static GUI() { Engine.OnReset += () => { clicks.Clear(); typed.Clear(); drawing.Clear(); Drawn = new List<string>(); contentColor = Color.white; }; }

		public static Color contentColor = Color.white;
		/// The labels and texts drawn in the last pass.
		public static List<string> Drawn { get; private set; } = new List<string>();

		public static bool Button(Rect position, string text) {
			drawing.Add(text);
			return clicks.Remove(text);
		}

		public static void Label(Rect position, string text) { drawing.Add(text); }

		public static string TextField(Rect position, string text, int maxLength) {
			if(typed.Remove(text, out string t)) text = t.Length > maxLength ? t.Substring(0, maxLength) : t;
			drawing.Add(text);
			return text;
		}

		/// Makes the next GUI.Button drawn with this label return true once.
		public static void Click(string label) { clicks.Add(label); }
		/// Makes the next GUI.TextField drawn showing current return text (typed into it).
		public static void Type(string current, string text) { typed[current] = text; }
		internal static void BeginPass() { drawing = new List<string>(); }
		internal static void EndPass() { Drawn = drawing; }
	}
}
