// Stand-in for the Vungle SDK: a rewarded video, ready once initialised, that raises onAdEndedEvent when played.
using System;
using UnityEngine;

public static class Vungle {
	public static event Action onAdEndedEvent;
	static bool loaded;

	static Vungle() {
		Engine.OnReset += () => {
			loaded = false;
			onAdEndedEvent = null;
		};
	}

	public static void init(string androidAppId, string iosAppId) { loaded = true; }
	public static bool isAdvertAvailable() { return loaded; }

	// The next play needs a new init.
	public static void playAd(bool incentivized, string user) {
		if(!loaded) return;
		loaded = false;
		onAdEndedEvent?.Invoke();
	}
}
