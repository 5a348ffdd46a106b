// Stand-in for Prime31's Flurry Android plugin: prints and records the events it is given.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class FlurryAndroid {
	// Each entry: the event name, then its parameters as JSON when there are any.
	public static readonly List<string> Events = new List<string>();

	static FlurryAndroid() { Engine.OnReset += () => Events.Clear(); }

	public static void onStartSession(string apiKey, bool initializeInGooglePlay, bool enableTestAds) { Debug.Log("Flurry: session started"); }

	public static void logEvent(string eventName) { logEvent(eventName, null, false); }
	public static void logEvent(string eventName, bool isTimed) { logEvent(eventName, null, isTimed); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) {
		string entry = parameters == null ? eventName : eventName + " " + JsonConvert.SerializeObject(parameters);
		Events.Add(entry);
		Debug.Log("Flurry: " + entry);
	}
}
