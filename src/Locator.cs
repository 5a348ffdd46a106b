/*
 * A static registry that maps each Service to one Provider. Its typed getters return null when
 * nothing is registered or when the provider does not implement the asked interface.
 * RegisterService and Destroy manage provider lifetimes, and a list of already destroyed providers
 * keeps a later registration from destroying one twice. Pause events reach listeners through a
 * hidden object that lasts across scenes and is created by the first RegisterPauseListener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brataren.analytics;
using com.brataren.audio;
using com.brataren.gating;

/// <summary>
/// Holds one provider per Service. RegisterService starts the provider; registering a service again
/// destroys the one it replaces.
/// </summary>
internal static class Locator {

	private static Dictionary<Service, Provider> services = new Dictionary<Service, Provider>();
	private static List<Action<bool>> pauseListeners = new List<Action<bool>>();
	private static PauseRelay relay;
	private static List<Provider> destroyed = new List<Provider>();

	public static void RegisterService(Service service, Provider provider) {
		Provider old;
		// Remove returns true when Destroy has already torn the old provider down, so its Destroy
		// is skipped and it leaves the list in one step.
		if (services.TryGetValue(service, out old) && !destroyed.Remove(old)) {
			old.Destroy();
		}
		// The entry is replaced before Start, so code run from Start already finds the new
		// provider.
		services[service] = provider;
		provider.Start();
	}

	/// <summary>
	/// Destroys the services in reverse order of registration. They can still be looked up after, by
	/// objects torn down later as the app quits; each is forgotten when its service is registered again.
	/// </summary>
	public static void Destroy() {
		// Reversing a copy tears down later services first, so a service that uses the DB in its
		// own Destroy runs while the DB is still alive.
		List<Provider> providers = new List<Provider>(services.Values);
		providers.Reverse();
		foreach (Provider provider in providers) {
			provider.Destroy();
		}
		// The services map is left as is so getters still answer, and each provider is marked so
		// that RegisterService skips its Destroy.
		destroyed.AddRange(providers);
		pauseListeners.Clear();
		if (relay != null) {
			UnityEngine.Object.Destroy(relay.gameObject);
		}
		// Cleared so that the next RegisterPauseListener builds a new relay object.
		relay = null;
	}

	public static void RegisterPauseListener(Action<bool> listener) {
		if (relay == null) {
			GameObject go = new GameObject("LocatorPauseRelay");
			UnityEngine.Object.DontDestroyOnLoad(go);
			relay = go.AddComponent<PauseRelay>();
		}
		pauseListeners.Add(listener);
	}

	public static void RemovePauseListener(Action<bool> listener) {
		pauseListeners.Remove(listener);
	}

	private static void onPause(bool paused) {
		// Loops over a copy so a listener can remove itself during the call.
		foreach (Action<bool> listener in pauseListeners.ToArray()) {
			listener(paused);
		}
	}

	private class PauseRelay : MonoBehaviour {
		/// <summary>
		/// Unity calls this when the app pauses or resumes.
		/// </summary>
		void OnApplicationPause(bool paused) {
			onPause(paused);
		}
	}

	private static T get<T>(Service service) where T : class {
		Provider provider;
		services.TryGetValue(service, out provider);
		// The as cast gives null for an unregistered service or for a provider lacking T, instead
		// of throwing.
		return provider as T;
	}

	public static Audio GetAudio() { return get<Audio>(Service.Audio); }
	public static DB GetDB() { return get<DB>(Service.DB); }
	public static Localization GetLocalization() { return get<Localization>(Service.Localization); }
	public static FacebookManager GetFacebookManager() { return get<FacebookManager>(Service.FacebookManager); }
	public static LevelProgress GetLevelProgress() { return get<LevelProgress>(Service.LevelProgress); }
	public static Finance GetFinance() { return get<Finance>(Service.Finance); }
	public static Settings GetSettings() { return get<Settings>(Service.Settings); }
	public static ResourceCaches.ResourceCache GetResourceCache() { return get<ResourceCaches.ResourceCache>(Service.ResourceCache); }
	public static Life GetLife() { return get<Life>(Service.Life); }
	public static UAnalytics GetUpsight() { return get<UAnalytics>(Service.UAnalytics); }
	public static Analytics GetAnalytics() { return get<Analytics>(Service.Analytics); }
	public static Gating GetGating() { return get<Gating>(Service.Gating); }
	public static ParseManager GetParseManager() { return get<ParseManager>(Service.ParseManager); }
	public static Achievement GetAchievement() { return get<Achievement>(Service.Achievements); }
	public static Tutorial GetTutorial() { return get<Tutorial>(Service.Tutorial); }
	public static Level GetLevel() { return get<Level>(Service.Level); }
	public static Leaderboard GetLeaderboard() { return get<Leaderboard>(Service.Leaderboard); }
	public static VideoAd GetVideoAd() { return get<VideoAd>(Service.VideoAd); }
	public static Store GetStore() { return get<Store>(Service.Store); }
	public static PlatformServices GetPlatformServices() { return get<PlatformServices>(Service.PlatformServices); }
}
