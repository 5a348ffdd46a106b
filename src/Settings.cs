/*
 * Player settings: language, music, sound effects and two notification flags, each as a get and
 * set pair. Change listeners exist only for language, music and effects; the notification flags
 * offer none.
 */
using System;

interface Settings : Provider {

	Language GetCurrentLanguage();

	void SetCurrentLanguage(Language language);

	bool GetCurrentMusicState();

	void SetCurrentMusicState(bool state);

	bool GetCurrentSFXState();

	void SetCurrentSFXState(bool state);

	bool GetCurrentLifeNotificationsState();

	void SetCurrentLifeNotificationsState(bool state);

	bool GetCurrentDayNotificationsState();

	void SetCurrentDayNotificationsState(bool state);

	void AddLanguageListener(Action<Language> callback);

	void RemoveLanguageListener(Action<Language> callback);

	void AddMusicStateListener(Action<bool> callback);

	void RemoveMusicStateListener(Action<bool> callback);

	void AddSFXStateListener(Action<bool> callback);

	void RemoveSFXStateListener(Action<bool> callback);
}
