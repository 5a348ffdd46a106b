/// <summary>
/// Keys naming each service, with 22 entries from Audio (0) to Leaderboard (21).
/// </summary>
enum Service {
	Audio,
	Level,
	Settings,
	Localization,
	FacebookManager,
	Analytics,
	DB,
	Life,
	Finance,
	Notification,
	ParseManager,
	Store,
	LevelProgress,
	PlatformServices,
	VideoAd,
	Tutorial,
	Hint,
	Gating,
	Achievements,
	UAnalytics,
	ResourceCache,
	Leaderboard
}
