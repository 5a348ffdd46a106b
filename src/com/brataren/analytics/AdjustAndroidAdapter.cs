/*
 * Sends analytics through the Adjust SDK, which Start launches in production mode with error-level
 * logging. An event is sent only when the token map has an entry for it, so unmapped events are
 * dropped silently. Custom and tutorial events are routed through TrackEvent with a "tag"
 * parameter added.
 */
using UnityEngine;
using System.Collections.Generic;
using com.adjust.sdk;

namespace com.brataren.analytics {
		internal class AdjustAndroidAdapter : Analytics, Provider {

				private const string ADJUST_APP_TOKEN = "YOUR_ADJUST_APP_TOKEN";

				private static Dictionary<AnalyticEvent, string> tokenMap = new Dictionary<AnalyticEvent, string> ()	{
						{ AnalyticEvent.PURCHASE, "YOUR_ADJUST_PURCHASE_EVENT_TOKEN" }
				};

				private const string REVENUE_EVENT_TOKEN = "YOUR_ADJUST_REVENUE_EVENT_TOKEN";

				public void LateInit() {}

				public void Start(){
						Adjust.appDidLaunch(ADJUST_APP_TOKEN, AdjustUtil.AdjustEnvironment.Production, AdjustUtil.LogLevel.Error, true);
				}
				public void TrackEvent(AnalyticEvent analyticEvent, Dictionary<string, string> parameters = null){
						if (tokenMap.ContainsKey (analyticEvent)) {
								Adjust.trackEvent(tokenMap[analyticEvent], parameters);
						}
				}

				public void TrackRevenue (double amount) {
						// The amount is scaled by 100 before sending, so 1.99 is passed as 199.
						Adjust.trackRevenue (amount * 100, REVENUE_EVENT_TOKEN);
				}

				public void TrackCustomEvent (AnalyticEvent analyticEvent, string customTag, Dictionary<string, string> parameters = null) {
						if (parameters == null) {
								parameters = new Dictionary<string, string> ();
						}
						// This writes into the caller's own dictionary, and Add throws if that
						// dictionary already holds a "tag" key.
						parameters.Add ("tag", customTag);
						TrackEvent (analyticEvent, parameters);
				}

				public void TrackTutorialStep (Step tutorialStep) {
						TrackCustomEvent (AnalyticEvent.TUTORIAL_STEP, tutorialStep.ToString ());
				}

				public void Destroy(){
						
				}
		}
}
