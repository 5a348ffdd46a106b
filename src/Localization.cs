using System.Collections.Generic;

interface Localization : Provider {

	/// <summary>
	/// replacements is empty when no substitutions are given.
	/// </summary>
	string GetString(Dict dict, params string[] replacements);

	List<Language> GetAvailableLanguages();
}
