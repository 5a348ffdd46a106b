/*
 * Shared UI values: the canvas size filled at startup by UIRootBase.Start, database key names and
 * timing constants.
 */
using UnityEngine;

public static class UIConstant
{
    public static float CanvasWidth;
    public static float CanvasHeight;
    
    public static string IS_REWARDED_FOR_FACEBOOK_KEY = "isRewardedForFacebook";
    /// <summary>
    /// MapScreenState checks only whether this key is present.
    /// </summary>
    public static string USER_SHOWN_FACEBOOKCONNECT = "UserShownFacebookConnect";

    public static float GAMEWON_FULLSTARS_DELAY = 0.38f;
    public static float LOADING_LEVEL_DELAY = 1.3f;
    public static float LOADING_ANIMATION_IN_DURATION = 0.62f;
    public static float LOADING_ANIMATION_OUT_DURATION = 0.52f;
}
