/*
 * Logs each call to the Unity console in place of a marketing SDK. Start, LateInit and Destroy do
 * nothing. Parameters are formatted by UpsightAnalytics.Describe, which adds nothing for null and
 * " {key=value, ...}" otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.brataren.analytics {
		/// <summary>
		/// Marketing analytics provider. No marketing SDK is linked, so each call is logged.
		/// </summary>
		internal class UpsightMarketing : Analytics, Provider {

				public void Start() {}

				public void LateInit() {}

				public void TrackEvent(AnalyticEvent analyticEvent, Dictionary<string, string> parameters = null) {
						Debug.Log("UpsightMarketing event: " + analyticEvent + UpsightAnalytics.Describe(parameters));
				}

				public void TrackCustomEvent(AnalyticEvent analyticEvent, string customTag, Dictionary<string, string> parameters = null) {
						// The event and the custom tag are joined by an underscore, so a tag of
						// "level5" is logged as the event name followed by "_level5".
						Debug.Log("UpsightMarketing event: " + analyticEvent + "_" + customTag + UpsightAnalytics.Describe(parameters));
				}

				public void TrackRevenue(double amount) {
						Debug.Log("UpsightMarketing revenue: " + amount);
				}

				public void TrackTutorialStep(Step tutorialStep) {
						Debug.Log("UpsightMarketing tutorial step: " + tutorialStep);
				}

				public void Destroy() {}
		}
}
