/*
 * Keeps no setting in memory: each getter reads the DB, and each setter writes with the flag set
 * to true, then calls that setting's listeners. The boolean getters default to true when a key is
 * absent. Start only seeds the language, and the notification setters pass no listener list, so no
 * one is told of those changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's settings in the DB, flushed on each change. The first run takes the language
/// from the system; music, effects and notifications start on.
/// </summary>
internal class SettingsProvider : Settings, Provider {

	/// <summary>
	/// Renaming a key loses any value already saved under it.
	/// </summary>
	private const string LANGUAGE_KEY = "settings_language";
	private const string MUSIC_KEY = "settings_music";
	private const string SFX_KEY = "settings_sfx";
	private const string LIFE_NOTIFICATIONS_KEY = "settings_life_notifications";
	private const string DAY_NOTIFICATIONS_KEY = "settings_day_notifications";

	private List<Action<Language>> languageListeners = new List<Action<Language>>();
	private List<Action<bool>> musicListeners = new List<Action<bool>>();
	private List<Action<bool>> sfxListeners = new List<Action<bool>>();

	public void Start() {
		// The HasKey check means the system language is used only on the first run; a language the
		// player chose later is kept.
		if (!Locator.GetDB().HasKey(LANGUAGE_KEY)) {
			Locator.GetDB().SetInt(LANGUAGE_KEY, (int)LocalizationUtil.GetLanguageTypeBySystemLanguage(Application.systemLanguage), true);
		}
	}

	/// <summary>
	/// Only the listeners are dropped; the saved settings stay in the DB.
	/// </summary>
	public void Destroy() {
		languageListeners.Clear();
		musicListeners.Clear();
		sfxListeners.Clear();
	}

	/// <summary>
	/// The EN default applies only if this is read before Start has seeded the key.
	/// </summary>
	public Language GetCurrentLanguage() { return (Language)Locator.GetDB().GetInt(LANGUAGE_KEY, (int)Language.EN); }

	public void SetCurrentLanguage(Language language) {
		// The value is written before the listeners run, and they are called even when the
		// language has not changed.
		Locator.GetDB().SetInt(LANGUAGE_KEY, (int)language, true);
		foreach (Action<Language> listener in languageListeners.ToArray()) {
			listener(language);
		}
	}

	public bool GetCurrentMusicState() { return Locator.GetDB().GetBool(MUSIC_KEY, true); }

	public void SetCurrentMusicState(bool state) { setState(MUSIC_KEY, state, musicListeners); }

	public bool GetCurrentSFXState() { return Locator.GetDB().GetBool(SFX_KEY, true); }

	public void SetCurrentSFXState(bool state) { setState(SFX_KEY, state, sfxListeners); }

	public bool GetCurrentLifeNotificationsState() { return Locator.GetDB().GetBool(LIFE_NOTIFICATIONS_KEY, true); }

	/// <summary>
	/// Passes null so setState skips notifying; the notification flags have no listener list.
	/// </summary>
	public void SetCurrentLifeNotificationsState(bool state) { setState(LIFE_NOTIFICATIONS_KEY, state, null); }

	public bool GetCurrentDayNotificationsState() { return Locator.GetDB().GetBool(DAY_NOTIFICATIONS_KEY, true); }

	public void SetCurrentDayNotificationsState(bool state) { setState(DAY_NOTIFICATIONS_KEY, state, null); }

	public void AddLanguageListener(Action<Language> callback) { languageListeners.Add(callback); }

	public void RemoveLanguageListener(Action<Language> callback) { languageListeners.Remove(callback); }

	public void AddMusicStateListener(Action<bool> callback) { musicListeners.Add(callback); }

	public void RemoveMusicStateListener(Action<bool> callback) { musicListeners.Remove(callback); }

	public void AddSFXStateListener(Action<bool> callback) { sfxListeners.Add(callback); }

	public void RemoveSFXStateListener(Action<bool> callback) { sfxListeners.Remove(callback); }

	/// <summary>
	/// Listeners run from a copy, so one that removes itself during the call does not change the
	/// list being walked.
	/// </summary>
	private void setState(string key, bool state, List<Action<bool>> listeners) {
		// The value is saved before the listeners run, so a listener that reads the getter sees
		// the new state.
		Locator.GetDB().SetBool(key, state, true);
		if (listeners != null) {
			foreach (Action<bool> listener in listeners.ToArray()) {
				listener(state);
			}
		}
	}
}
