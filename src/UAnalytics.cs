/*
 * Analytics provider: late init, integer revenue, and events built from three strings, a name, an
 * optional value and a data dictionary.
 */
using System.Collections.Generic;

interface UAnalytics : Provider {
	
	void LateInit();

	void TrackRevenue(int amount);

	/// <summary>
	/// When omitted, value defaults to an empty string and eventData to null.
	/// </summary>
	void TrackEvent (string st1, string st2, string st3, string name, string value = "", Dictionary<string, string> eventData = null);
}
