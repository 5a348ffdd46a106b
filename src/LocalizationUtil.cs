using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// A utility class to assist in interfacing with the localization framework.
/// It provides a function to get the correct language type from the current system.
/// </summary>
internal static class LocalizationUtil {
    /// <summary>
    /// Returns each language's name in that language; a value not mapped here gives an empty
    /// string.
    /// </summary>
    public static string GetLanguageName(Language language) {
        switch (language) {
            case Language.EN:
                return "English";
            case Language.TR:
                return "Türkçe";
            default:
                return string.Empty;
        }
    }
    
    /// <summary>
    /// Any system language other than English or Turkish falls back to English.
    /// </summary>
    public static Language GetLanguageTypeBySystemLanguage(SystemLanguage languageName) {
        switch (languageName) {
            case SystemLanguage.English:
                return Language.EN;
            case SystemLanguage.Turkish:
                return Language.TR;
        }
        return Language.EN;
    }
    
    /// <summary>
    /// Lists every Language enum value, so new members appear without edits here.
    /// </summary>
    public static List<Language> GetAvailableLanguages() {
        List<Language> availableLanguages = new List<Language>();
        foreach (int lang in System.Enum.GetValues(typeof(Language))) {
            availableLanguages.Add((Language)lang);
        }
        return availableLanguages;
    }
}
