/*
 * Simulates a rewarded video without any ad network: after a five-second delay it records the
 * watch time and calls the success callback. Availability uses the same per-type cooldown and the
 * same stored keys as the other video adapters here.
 */
using System;
using UnityEngine;
using com.brataren.analytics;

internal class MockVideoAd : Provider, VideoAd
{
    private const long VIDEO_COOLDOWN_IN_SECS = 24 * 3600;
    private const string BOOSTER_VIDEO_LAST_WATCHED_KEY = "boosterVungleLastWatched";
    private const string LIFE_VIDEO_LAST_WATCHED_KEY = "lifeVungleLastWatched";
    
    public MockVideoAd()
    {
    }
    
    public void Start()
    {
    }

    public void Destroy()
    {
    }
    
    public bool IsVideoAdAvailable(VideoAdType type)
    {
        return isAvailable(type);
    }
    
    public void PlayVideoAd(VideoAdType type, Action successCallback)
    {
        Debug.Log("[MOCK AD] Playing video ad for 5secs.");
        // LeanTween.delayedCall runs the lambda once after 5 seconds; successCallback is invoked
        // with no null check, so callers must pass an action.
        LeanTween.delayedCall(5f, () =>
        {
            setLastWatched(type);
            successCallback();
        });
    }

    private bool isAvailable(VideoAdType type)
    {
        return Util.GetTime() > getLastWatched(type) + VIDEO_COOLDOWN_IN_SECS;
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
        // Types other than BOOSTER and LIFE report the current time, so isAvailable tests now >
        // now + 86400 and is false for them.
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
}
