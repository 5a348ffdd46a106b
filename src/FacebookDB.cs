using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The Facebook cache (friends, names, pictures, levels), kept apart from the game's DB in its own
/// file. Writes stay pending until Flush unless flush is true.
/// </summary>
public class FacebookDB {

  string path;
  Dictionary<string, string> values = new Dictionary<string, string>();

  public void Start() {
    path = Path.Combine(Application.persistentDataPath, "facebook.json");
    if (File.Exists(path)) {
      values = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
    }
  }

  public void Destroy() {}

  public void Flush() {
    File.WriteAllText(path, Newtonsoft.Json.JsonConvert.SerializeObject(values));
  }

  public int GetInt(string key, int def) {
    string value;
    return values.TryGetValue(key, out value) ? int.Parse(value) : def;
  }

  public string GetString(string key, string def) {
    string value;
    return values.TryGetValue(key, out value) ? value : def;
  }

  public void SetInt(string key, int value, bool flush = false) {
    SetString(key, value.ToString(), flush);
  }

  public void SetString(string key, string value, bool flush = false) {
    values[key] = value;
    if (flush) {
      Flush();
    }
  }
}
