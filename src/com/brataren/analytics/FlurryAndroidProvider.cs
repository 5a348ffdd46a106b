/*
 * Sends analytics to Flurry, naming each event after its enum value; custom tags and tutorial
 * steps are appended after an underscore. Parameters are passed only when given. Revenue becomes a
 * REVENUE event that carries the amount as a string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.brataren.analytics {
		internal class FlurryAndroidProvider : Analytics, Provider {

				private const string	FLURRY_ANDROID_APP = "YOUR_FLURRY_API_KEY";

				public void LateInit() {}

				public void Start(){
						FlurryAndroid.onStartSession (FLURRY_ANDROID_APP, false, false);
				}

				public void TrackEvent(AnalyticEvent analyticEvent, Dictionary<string, string> parameters = null){
						if (parameters != null) {
								FlurryAndroid.logEvent (analyticEvent.ToString (), parameters, false);
						} else {
								FlurryAndroid.logEvent (analyticEvent.ToString (), false);
						}
				}

				public void TrackCustomEvent (AnalyticEvent analyticEvent, string customTag, Dictionary<string, string> parameters = null) {
						if (parameters != null) {
								// A PURCHASE event with tag "x" is logged as "PURCHASE_x".
								FlurryAndroid.logEvent (analyticEvent.ToString () + "_" + customTag, parameters, false);
						} else {
								FlurryAndroid.logEvent (analyticEvent.ToString () + "_" + customTag, false);
						}
				}

				public void TrackRevenue (double amount) {
						TrackEvent (AnalyticEvent.REVENUE, new Dictionary<string, string> () {
								{ "amount", amount.ToString () }
						});
				}

				public void TrackTutorialStep (Step tutorialStep) {
						// Concatenating the enum with a string uses the enum's name, giving
						// "TUTORIAL_STEP_" followed by the step's name.
						FlurryAndroid.logEvent (AnalyticEvent.TUTORIAL_STEP + "_" + tutorialStep.ToString ());
				}

				public void Destroy(){
						
				}
		}
}
