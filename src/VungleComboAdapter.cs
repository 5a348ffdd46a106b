/*
 * Shows Vungle rewarded videos for boosters and lives and limits each type by a 24-hour cooldown
 * stored in the DB. Start initializes Vungle and subscribes onAdComplete to its ad-ended event,
 * which Destroy unsubscribes. PlayVideoAd mutes music and remembers the type and callback;
 * onAdComplete later uses them to restore music, record the watch time and call back.
 */
using System;
using com.brataren.analytics;

internal class VungleComboAdapter : Provider, VideoAd
{
    private const string ANDROID_APP_ID = "YOUR_VUNGLE_ANDROID_APP_ID";
    private const string IOS_APP_ID     = "YOUR_VUNGLE_IOS_APP_ID";

    private const long VIDEO_COOLDOWN_IN_SECS           = 24 * 3600;
    private const string BOOSTER_VIDEO_LAST_WATCHED_KEY = "boosterVungleLastWatched";
    private const string LIFE_VIDEO_LAST_WATCHED_KEY    = "lifeVungleLastWatched";

    private Action callback;
    private VideoAdType lastType;

    private bool musicIsOn;

    public VungleComboAdapter()
    {
    }

    public void Start()
    {
        Vungle.init(ANDROID_APP_ID, IOS_APP_ID);            
        Vungle.onAdEndedEvent += this.onAdComplete;
    }

    public void Destroy()
    {
        Vungle.onAdEndedEvent -= this.onAdComplete;
    }

    public bool IsVideoAdAvailable(VideoAdType type)
    {
        bool isAdLoaded = false;

        isAdLoaded = Vungle.isAdvertAvailable();

        // Both must hold: the type is out of cooldown and Vungle has an ad ready; e.g. a BOOSTER
        // watched at time 1000 is offered again only after 87400.
        return isAvailable(type) && isAdLoaded;
    }

    public void PlayVideoAd(VideoAdType type, Action completionCallback)
    {
        musicIsOn = Locator.GetSettings().GetCurrentMusicState();
        if (musicIsOn)
        {
            Locator.GetSettings().SetCurrentMusicState(false);
        }

        // A null callback leaves the one from an earlier call in place, and onAdComplete will call
        // that one.
        if (completionCallback != null)
        {
            callback = completionCallback;
        }
        lastType = type;
        
        Vungle.playAd(false, string.Empty);
    }

    private bool isAvailable(VideoAdType type)
    {
        return Util.GetTime() > (this.getLastWatched(type) + VIDEO_COOLDOWN_IN_SECS);
    }

    private long getLastWatched(VideoAdType type)
    {
        if (type == VideoAdType.BOOSTER)
        {
            return Locator.GetDB().GetLong(BOOSTER_VIDEO_LAST_WATCHED_KEY, 0L);
        }
        else if (type == VideoAdType.LIFE)
        {
            return Locator.GetDB().GetLong(LIFE_VIDEO_LAST_WATCHED_KEY, 0L);
        }
        // Unlisted types return now, so they never pass the cooldown check.
        return Util.GetTime();
    }

    private void setLastWatched(VideoAdType type)
    {
        if (type == VideoAdType.BOOSTER)
        {
            Locator.GetDB().SetLong(BOOSTER_VIDEO_LAST_WATCHED_KEY, Util.GetTime());
        }
        else if (type == VideoAdType.LIFE)
        {
            Locator.GetDB().SetLong(LIFE_VIDEO_LAST_WATCHED_KEY, Util.GetTime());
        }
    }

    /// <summary>
    /// Runs on each Vungle ad-ended event while subscribed and uses the musicIsOn, lastType and
    /// callback left by the latest PlayVideoAd call.
    /// </summary>
    private void onAdComplete()
    {
        if (musicIsOn)
        {
            Locator.GetSettings().SetCurrentMusicState(true);
        }

        Locator.GetAnalytics().TrackEvent(AnalyticEvent.REWARD_VIDEO);
        // For NONE nothing is recorded, so no cooldown starts.
        if (lastType != VideoAdType.NONE)
        {
            setLastWatched(lastType);
        }
        if (callback != null)
        {
            callback();
        }
    }
}
