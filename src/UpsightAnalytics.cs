using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player analytics: three category strings, a name and a value. No analytics SDK is linked, so
/// each call is logged.
/// </summary>
internal class UpsightAnalytics : UAnalytics, Provider {

	public void Start() {}

	public void LateInit() {}

	public void TrackRevenue(int amount) {
		Debug.Log("UpsightAnalytics revenue: " + amount);
	}

	public void TrackEvent(string st1, string st2, string st3, string name, string value, Dictionary<string, string> eventData) {
		Debug.Log("UpsightAnalytics event: " + st1 + "/" + st2 + "/" + st3 + " " + name + "=" + value + Describe(eventData));
	}

	public void Destroy() {}

	public static string Describe(Dictionary<string, string> data) {
		if (data == null) {
			return "";
		}
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in data) {
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		return " {" + string.Join(", ", pairs.ToArray()) + "}";
	}
}
