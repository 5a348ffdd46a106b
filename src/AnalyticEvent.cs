/// <summary>
/// Analytics event names. Providers log the member name itself, so renaming one renames the event.
/// </summary>
public enum AnalyticEvent {
	ECON_COIN_REWARD,
	ECON_COIN_SPEND,
	FB_BOUND,
	FB_DATA,
	FB_LIFE_FULFILL,
	FB_LIFE_REQUEST,
	LEVEL_FAILED,
	LEVEL_REPLAY_FAILED,
	LEVEL_REPLAY_SUCCESS,
	LEVEL_START,
	LEVEL_SUCCESS,
	PURCHASE,
	REVENUE,
	REWARD_VIDEO,
	TUTORIAL_STEP,
	USE_BOOSTER,
	USE_SECONDWIND
}
