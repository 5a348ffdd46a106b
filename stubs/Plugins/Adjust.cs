// Stand-in for the Adjust SDK (3.x): prints and records the events and revenue it is given.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

// The namespace the caller's using names; the types resolve through it.
namespace com.adjust.sdk {
	public static class AdjustUtil {
		public enum AdjustEnvironment { Production }
		public enum LogLevel { Error }
	}

	public static class Adjust {
		// Each entry: "event <token> <parameters as JSON>" or "revenue <amount> <token>".
		public static readonly List<string> Events = new List<string>();

		static Adjust() { Engine.OnReset += () => Events.Clear(); }

		public static void appDidLaunch(string appToken, AdjustUtil.AdjustEnvironment environment, AdjustUtil.LogLevel logLevel, bool eventBuffering) {
			UnityEngine.Debug.Log("Adjust: launched in " + environment);
		}

		public static void trackEvent(string eventToken, Dictionary<string, string> parameters) {
			record("event " + eventToken + " " + JsonConvert.SerializeObject(parameters));
		}

		public static void trackRevenue(double cents, string eventToken) {
			record("revenue " + cents + " " + eventToken);
		}

		static void record(string entry) {
			Events.Add(entry);
			UnityEngine.Debug.Log("Adjust: " + entry);
		}
	}
}
