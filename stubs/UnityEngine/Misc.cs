// Stand-in for PlayerPrefs (a JSON file under persistentDataPath), Unity's attributes, KeyCode, SystemLanguage and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		internal static Dictionary<string, object> prefs;
		static string file => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		static Dictionary<string, object> all {
			get {
				if(prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if(File.Exists(file))
					foreach(var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
						prefs[kv.Key] = kv.Value.ValueKind == JsonValueKind.String ? kv.Value.GetString() : kv.Value.TryGetInt32(out int i) ? (object)i : kv.Value.GetSingle();
				return prefs;
			}
		}
		public static string GetString(string key, string defaultValue = "") => all.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => all.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => all.TryGetValue(key, out var v) && !(v is string) ? Convert.ToSingle(v) : defaultValue;
		public static void SetString(string key, string value) => all[key] = value;
		public static void SetInt(string key, int value) => all[key] = value;
		public static void SetFloat(string key, float value) => all[key] = value;
		public static bool HasKey(string key) => all.ContainsKey(key);
		public static void DeleteKey(string key) => all.Remove(key);
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(all));
		}
	}

	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// Drops its bounds; Unity's RangeAttribute keeps them in min and max for the Inspector.
	/// </summary>
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public enum SystemLanguage { English = 10, Turkish = 37 }
	public enum KeyCode { Escape = 27, LeftControl = 306 }

	public struct LayerMask {
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
	}
}
