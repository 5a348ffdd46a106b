using System;
using UnityEngine;
using com.brataren.analytics;

internal class AppLovinComboAdapter : Provider, VideoAd
{
    /// <summary>
    /// Receives AppLovin events by GameObject message. Only events containing REWARDAPPROVEDINFO
    /// count as completion; a HIDDEN event, rewarded or not, ends the show. success and hidden are
    /// called without a null check, so SetCallback must run before any event arrives.
    /// </summary>
    public class AppLovinListener : MonoBehaviour
    {
        private Action success;
        private Action hidden;
        
        public void SetCallback(Action success, Action hidden)
        {
            this.success = success;
            this.hidden = hidden;
        }

        // Called from AppLovin in game's object space
        private void onAppLovinEventReceived(string ev)
        {
            if (ev.Contains("REWARDAPPROVEDINFO"))
            {
                success();
            }
            else if (ev.Contains("HIDDEN"))
            {
                hidden();
            }
        }
    }

    private const string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";
    
    /// <summary>
    /// 24 * 3600 = 86,400 seconds between views of each type.
    /// </summary>
    private const long VIDEO_COOLDOWN_IN_SECS = 24 * 3600;
    /// <summary>
    /// These keys are the same in the Vungle and mock adapters, so a view through any of them
    /// starts the cooldown for all.
    /// </summary>
    private const string BOOSTER_VIDEO_LAST_WATCHED_KEY = "boosterVungleLastWatched";
    private const string LIFE_VIDEO_LAST_WATCHED_KEY = "lifeVungleLastWatched";

    private GameObject listenerGameObject;
    private Action callback;
    private VideoAdType lastType;

    private bool musicIsOn;
    
    public AppLovinComboAdapter()
    {
    }
    
    public void Start()
    {
        // The listener object exists and is wired before the SDK starts, because AppLovin finds it
        // by the name passed to SetUnityAdListener.
        listenerGameObject = new GameObject("AppLovinEventListener");
        AppLovinListener listener = listenerGameObject.AddComponent<AppLovinListener>();
        listener.SetCallback(onAdComplete, onAdHidden);

        AppLovin.SetSdkKey(SDK_KEY);
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(listenerGameObject.name);
        AppLovin.LoadRewardedInterstitial();
    }

    public void Destroy()
    {
        GameObject.Destroy(listenerGameObject);
    }
    
    public bool IsVideoAdAvailable(VideoAdType type)
    {
        bool isAdLoaded = false;

        isAdLoaded = AppLovin.IsIncentInterstitialReady();

        return isAvailable(type) && isAdLoaded;
    }
    
    public void PlayVideoAd(VideoAdType type, Action completionCallback)
    {
        // The earlier music state is remembered so onAdComplete and onAdHidden turn music back on
        // only if it was on before.
        musicIsOn = Locator.GetSettings().GetCurrentMusicState();
        if (musicIsOn)
        {
            Locator.GetSettings().SetCurrentMusicState(false);
        }

        // A null callback leaves the earlier one in place, and that one runs on completion.
        if (completionCallback != null)
        {
            callback = completionCallback;
        }
        lastType = type;
        
        AppLovin.ShowRewardedInterstitial();
    }

    private bool isAvailable(VideoAdType type)
    {
        // With no saved time the stored value is 0, so any positive time passes. A view at 1000
        // allows the next view only once the time exceeds 87,400.
        return Util.GetTime() > (getLastWatched(type) + VIDEO_COOLDOWN_IN_SECS);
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
        // Other types, such as NONE, return the current time, so now > now + 86,400 is false and
        // they are never available.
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

    private void onAdComplete()
    {
        if (musicIsOn)
        {
            Locator.GetSettings().SetCurrentMusicState(true);
        }

        Locator.GetAnalytics().TrackEvent(AnalyticEvent.REWARD_VIDEO);
        // NONE never records a watch time.
        if (lastType != VideoAdType.NONE)
        {
            setLastWatched(lastType);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Runs whenever the ad closes, also when the player closed it before the reward: music comes
    /// back if it was on, and the next rewarded ad is loaded.
    /// </summary>
    private void onAdHidden()
    {
        if (musicIsOn)
        {
            Locator.GetSettings().SetCurrentMusicState(true);
        }
        AppLovin.LoadRewardedInterstitial();
    }
}
