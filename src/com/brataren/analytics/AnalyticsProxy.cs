/*
 * Fans each Analytics call out to its providers in list order. The list is kept by reference, not
 * copied, so later changes to it by the creator change who is called. An exception from one
 * provider stops the call from reaching the rest.
 */
using System;
using System.Collections.Generic;

namespace com.brataren.analytics {
		/// <summary>
		/// Forwards every call to each provider in its list, in list order.
		/// </summary>
		internal class AnalyticsProxy : Analytics, Provider {

				private List<Analytics> providers;

				public AnalyticsProxy(List<Analytics> providers) {
						// A null list is accepted here and throws on the first call.
						this.providers = providers;
				}

				public void Start() {
						providers.ForEach(p => p.Start());
				}

				public void LateInit() {
						providers.ForEach(p => p.LateInit());
				}

				public void TrackEvent(AnalyticEvent analyticEvent, Dictionary<string, string> parameters = null) {
						// Every provider gets the same parameters dictionary instance, so one that
						// changes it alters what later providers see.
						providers.ForEach(p => p.TrackEvent(analyticEvent, parameters));
				}

				public void TrackCustomEvent(AnalyticEvent analyticEvent, string customTag, Dictionary<string, string> parameters = null) {
						providers.ForEach(p => p.TrackCustomEvent(analyticEvent, customTag, parameters));
				}

				public void TrackRevenue(double revenue) {
						providers.ForEach(p => p.TrackRevenue(revenue));
				}

				public void TrackTutorialStep(Step tutorialStep) {
						providers.ForEach(p => p.TrackTutorialStep(tutorialStep));
				}

				public void Destroy() {
						providers.ForEach(p => p.Destroy());
				}
		}
}
