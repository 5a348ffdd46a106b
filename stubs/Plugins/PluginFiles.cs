// Helper for the SDK stand-ins: seed files shipped beside the binaries, state files under Application.persistentDataPath.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

static class PluginFiles {
	public static JObject Seed(string name) { return parse(Path.Combine(AppContext.BaseDirectory, name)); }

	// The saved state, or null when none was saved yet.
	public static JObject Load(string name) {
		string path = Path.Combine(Application.persistentDataPath, name);
		return File.Exists(path) ? parse(path) : null;
	}

	public static void Save(string name, JObject state) {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, name), state.ToString());
	}

	// Dates stay the strings they were written as.
	static JObject parse(string path) {
		return JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
	}
}
