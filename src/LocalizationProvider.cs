using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strings come from Resources/Localization/&lt;language&gt;, one JSON object of Dict names per
/// language, read once per language. A key the table lacks gives the Dict name, and {0}, {1}... are
/// filled from the replacements in order.
/// </summary>
class LocalizationProvider : Provider, Localization {

  Dictionary<Language, Dictionary<string, string>> tables = new Dictionary<Language, Dictionary<string, string>>();

  public LocalizationProvider() {}

  public void Start() {}

  public void Destroy() {
    tables.Clear();
  }

  public string GetString(Dict dict, params string[] replacements) {
    string text;
    if (!getTable(Locator.GetSettings().GetCurrentLanguage()).TryGetValue(dict.ToString(), out text)) {
      text = dict.ToString();
    }
    for (int i = 0; i < replacements.Length; i++) {
      text = text.Replace("{" + i + "}", replacements[i]);
    }
    return text;
  }

  public List<Language> GetAvailableLanguages() {
    return LocalizationUtil.GetAvailableLanguages();
  }

  Dictionary<string, string> getTable(Language language) {
    Dictionary<string, string> table;
    if (!tables.TryGetValue(language, out table)) {
      TextAsset asset = Resources.Load("Localization/" + language) as TextAsset;
      table = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
      tables[language] = table;
    }
    return table;
  }
}
