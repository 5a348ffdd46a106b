// Stands in for UnityEngine.GUI (IMGUI): records what each OnGUI pass draws; a button is clicked by its label.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		static readonly HashSet<string> clicks = new HashSet<string>();
		static List<string> drawing = new List<string>();
		static GUI() { Engine.OnReset += () => { clicks.Clear(); drawing.Clear(); Drawn = new List<string>(); contentColor = Color.white; }; }

		public static Color contentColor = Color.white;
		/// The labels and texts drawn in the last pass.
		public static List<string> Drawn { get; private set; } = new List<string>();

		public static bool Button(Rect position, string text) {
			drawing.Add(text);
			return clicks.Remove(text);
		}

		public static void Label(Rect position, string text) { drawing.Add(text); }

		public static string TextField(Rect position, string text, int maxLength) {
			drawing.Add(text);
			return text;
		}

		/// Makes the next GUI.Button drawn with this label return true once.
		public static void Click(string label) { clicks.Add(label); }
		public static void BeginPass() { drawing = new List<string>(); }
		public static void EndPass() { Drawn = drawing; }
	}
}
