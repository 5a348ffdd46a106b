// Stand-in for the AppLovin SDK: a rewarded video, ready once loaded, that reports to the listener object by message.
using UnityEngine;

public static class AppLovin {
	static string listener;
	static bool loaded;

	static AppLovin() {
		Engine.OnReset += () => {
			listener = null;
			loaded = false;
		};
	}

	public static void SetSdkKey(string sdkKey) {}
	public static void InitializeSdk() {}
	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
	public static void LoadRewardedInterstitial() { loaded = true; }
	public static bool IsIncentInterstitialReady() { return loaded; }

	// Shown, reward validated, hidden; the next show needs a new load.
	public static void ShowRewardedInterstitial() {
		if(!loaded) return;
		loaded = false;
		foreach(string ev in new[] { "DISPLAYEDINTER", "REWARDAPPROVEDINFO", "HIDDENINTER" }) {
			GameObject target = listener != null ? GameObject.Find(listener) : null;
			if(target != null) target.SendMessage("onAppLovinEventReceived", ev);
		}
	}
}
