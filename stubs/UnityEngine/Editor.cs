// Stands in for UnityEditor's file dialogs: headless, the host gives the answer of the next dialog.
using System.IO;

namespace UnityEditor {
	public static class EditorUtility {
		static string answer;

		/// The path the next file dialog returns; a relative path is taken from the dialog's directory.
		/// With no answer given, the dialog is cancelled and returns "".
		public static void AnswerNextDialog(string path) { answer = path; }

		public static string SaveFilePanel(string title, string directory, string defaultName, string extension) { return Answer(directory); }
		public static string OpenFilePanel(string title, string directory, string extension) { return Answer(directory); }

		static string Answer(string directory) {
			string path = answer == null ? "" : Path.GetFullPath(Path.Combine(directory, answer));
			answer = null;
			return path;
		}
	}
}
