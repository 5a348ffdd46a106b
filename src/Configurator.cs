/*
 * Holds build-wide constants and registers one implementation per Service key with Locator, so
 * later Locator lookups return the Android, ad and analytics adapters chosen here.
 * LoadConfiguration must run before any service is fetched, which is why Game.Start calls it
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brataren.analytics;
using com.brataren.audio;
using com.brataren.gating;

static class Configurator {
	public const int APPLICATION_VERSION = 16;
	
	public const string IOS_APP_ID = "YOUR_IOS_APP_ID";
	public const string GOOGLE_PLAY_APP_ID = "YOUR_GOOGLE_PLAY_APP_ID";
	
	public const int TUTORIAL_LEVEL_ID = 1001;
	public const int TUTORIAL_CASCADE_LEVEL_ID = 4;
	public const int TUTORIAL_FRUIT_LEVEL_ID = 7;
	
	public const int FACEBOOKCONNECT_POPUP_BEFORE_LEVEL = 7;
	
	public static void LoadConfiguration () {
		Locator.RegisterService(Service.DB, new PersistenceProvider());
		Locator.RegisterService(Service.Level, new LevelProvider());
		Locator.RegisterService(Service.Settings, new SettingsProvider());
		Locator.RegisterService(Service.Audio, new AudioProvider());
		Locator.RegisterService(Service.Localization, new LocalizationProvider());
		Locator.RegisterService(Service.Notification, new NotificationProvider());
		Locator.RegisterService(Service.LevelProgress, new ProgressProvider());
		Locator.RegisterService(Service.Hint, new HintProvider());
		Locator.RegisterService(Service.Achievements, new Achievements.AchievementProvider());
		Locator.RegisterService(Service.Leaderboard, new LeaderboardProvider());
		Locator.RegisterService(Service.ResourceCache, new ResourceCaches.CacheImpl());
		Locator.RegisterService(Service.PlatformServices, new AndroidPlatformServicesAdapter());
		// The Analytics key holds one proxy built from a list of three analytics providers.
		// UAnalytics is registered as a separate instance.
		Locator.RegisterService(Service.Analytics, new AnalyticsProxy(new List<Analytics>() {
			new FlurryAndroidProvider(), 
            new AdjustAndroidAdapter(),
            new UpsightMarketing()
		} )); 
		Locator.RegisterService(Service.UAnalytics, new UpsightAnalytics());
		Locator.RegisterService(Service.VideoAd, new AppLovinComboAdapter());
		Locator.RegisterService(Service.Life, new LifeProvider());
		Locator.RegisterService(Service.Finance, new FinanceProvider());
		Locator.RegisterService(Service.Tutorial, new TutorialEngine());
		Locator.RegisterService(Service.FacebookManager, new FacebookManagerProvider());
		Locator.RegisterService(Service.ParseManager, new ParseManagerProvider());
		Locator.RegisterService(Service.Gating, new GatingProvider());
		Locator.RegisterService(Service.Store, new AndroidStoreAdapter());
		
		// These LateInit calls come only after every RegisterService call, so each of these
		// services can already resolve any other service through Locator.
		Locator.GetUpsight().LateInit();
		Locator.GetAnalytics().LateInit();
		Locator.GetLevel().LateInit();
		
		// Also spawns the Chartboost prefab from Resources at the origin during startup.
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Chartboost"), Vector3.zero, Quaternion.identity);
	}
}
