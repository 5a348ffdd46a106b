using System.Collections.Generic;

interface Localization : Provider {

	/// <summary>
	/// replacements defaults to null when no substitutions are given.
	/// </summary>
	string GetString(Dict dict, string[] replacements = null);

	List<Language> GetAvailableLanguages();
}
