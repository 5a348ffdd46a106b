/*
 * Analytics provider contract: late initialization, plain and custom-tagged event tracking with
 * optional string parameters, revenue, and tutorial steps.
 */
using System;
using System.Collections.Generic;

namespace com.brataren.analytics
{
	interface Analytics : Provider
	{
		void LateInit ();

		/// <summary>
		/// The parameters argument defaults to null, so callers can leave it out.
		/// </summary>
		void TrackEvent (AnalyticEvent analyticEvent, Dictionary<string, string> parameters = null);

		void TrackCustomEvent (AnalyticEvent analyticEvent, String customTag, Dictionary<string, string> parameters = null);

		void TrackRevenue (Double revenue);

		void TrackTutorialStep (Step tutorialStep);
	}
}
