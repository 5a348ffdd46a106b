/*
 * Static helpers that drive LeanTween tweens for UI panels. Pop-ups scale between 0.8 and full
 * size, slides move a transform between the local origin and a point one canvas width or height
 * away, and the speech pop-up pairs a drop-in panel with a character rising from below. Callers
 * pass a callback that runs when the main tween completes. Pop-up entry timing is keyed off
 * POPUP_BACKGROUND_ANIMATION_DURATION.
 */
using System;
using UIExtensions;
using UnityEngine;

public class AnimationFactory
{
    /// <summary>
    /// Public, static and writable: changing it shifts both the scale-in delay and the sound delay
    /// in DefaultPopUpAnimateIn, which add 0.14 s to it (0.32 + 0.14 = 0.46 s).
    /// </summary>
    public static float POPUP_BACKGROUND_ANIMATION_DURATION = 0.32f;

    public static void DefaultPopUpAnimateIn( GameObject popUpPanel, Action onCompleteAction )
    {
        // The panel is hidden and preset to 80% size so nothing shows during the delay; the
        // tween's update callback reactivates it, so it appears at 0.8 scale the moment scaling
        // starts.
        popUpPanel.SetActive( false );
        popUpPanel.transform.localScale = Vector3.one * 0.8f;

        LeanTween.scale( popUpPanel, Vector3.one, 0.38f )
                 .setDelay( POPUP_BACKGROUND_ANIMATION_DURATION + 0.14f )
                 .setOnUpdate( ( vector3, o ) => { popUpPanel.SetActive( true ); } )
                 .setEase( LeanTweenType.easeOutBack )
                 .setOnComplete( onCompleteAction );

        // The sound uses the same delay as the scale tween, so it plays as the panel becomes
        // visible rather than when this method is called.
        LeanTween.delayedCall( popUpPanel, POPUP_BACKGROUND_ANIMATION_DURATION + 0.14f,
                               () => { Locator.GetAudio().PlayEffect( com.brataren.audio.Effect.SFX_POPUP_APPEAR ); } );
    }

    public static void DefaultPopUpAnimateOut( GameObject popUpPanel, Action onCompleteAction )
    {
        // Shrinks back to 0.8, then deactivates the panel. The scale is left at 0.8, which
        // DefaultPopUpAnimateIn resets anyway; the null check makes the callback optional.
        LeanTween.scale( popUpPanel, Vector3.one * 0.8f, 0.38f )
                 .setEase( LeanTweenType.easeInBack )
                 .setOnComplete( () =>
                                 {
                                     popUpPanel.SetActive( false );
                                     if( onCompleteAction != null )
                                     {
                                         onCompleteAction();
                                     }
                                 } );
    }


    #region IN
    public static void AnimateInFromRight( Transform transform, Action onAnimationComplete, float delay = 0, LeanTweenType ease = LeanTweenType.easeOutCirc )
    {
        // Jumps one canvas width to the right with y forced to 0, discarding any earlier vertical
        // offset, then slides to x = 0 over 0.42 s; the other entry slides take 0.32 s.
        transform.localPosition = new Vector3( UIConstant.CanvasWidth, 0f );
        LeanTween.moveLocalX( transform.gameObject, 0f, 0.42f ).setEase( ease ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }

    public static void AnimateInFromLeft( Transform transform, Action onAnimationComplete, float delay = 0 )
    {
        transform.localPosition = new Vector3( UIConstant.CanvasWidth * -1f, 0f );
        LeanTween.moveLocalX( transform.gameObject, 0f, 0.32f ).setEase( LeanTweenType.easeOutCirc ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }

    /// <summary>
    /// Only localPosition is used, so the RectTransform type adds nothing beyond a plain Transform
    /// here.
    /// </summary>
    public static void AnimateInFromTop( RectTransform transform, Action onAnimationComplete, float delay = 0 )
    {
        transform.localPosition = new Vector3( 0f, UIConstant.CanvasHeight );       
        LeanTween.moveLocalY( transform.gameObject, 0f, 0.32f ).setEase( LeanTweenType.easeOutCirc ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }

    public static void AnimateInFromBottom( Transform transform, Action onAnimationComplete, float delay = 0 )
    {
        transform.localPosition = new Vector3( 0f, UIConstant.CanvasHeight * -1f );
        LeanTween.moveLocalY( transform.gameObject, 0f, 0.32f ).setEase( LeanTweenType.easeOutCirc ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }
    #endregion

    #region OUT
    /// <summary>
    /// Exit slides set no start position: they tween from wherever the transform currently sits to
    /// one canvas width or height away, over 0.42 s.
    /// </summary>
    public static void AnimateOutToRight( Transform transform, Action onAnimationComplete, float delay = 0, LeanTweenType ease = LeanTweenType.easeInOutSine )
    {
        LeanTween.moveLocalX( transform.gameObject, UIConstant.CanvasWidth, 0.42f ).setEase( ease ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }

    public static void AnimateOutToLeft( Transform transform, Action onAnimationComplete, float delay = 0, LeanTweenType ease = LeanTweenType.easeInOutSine )
    {
        LeanTween.moveLocalX( transform.gameObject, UIConstant.CanvasWidth * -1f, 0.42f ).setEase( ease ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }

    public static void AnimateOutToTop( Transform transform, Action onAnimationComplete, float delay = 0 )
    {
        LeanTween.moveLocalY( transform.gameObject, UIConstant.CanvasHeight, 0.42f ).setEase( LeanTweenType.easeInOutSine ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }

    public static void AnimateOutToBottom( Transform transform, Action onAnimationComplete, float delay = 0 )
    {
        LeanTween.moveLocalY( transform.gameObject, UIConstant.CanvasHeight * -1f, 0.42f ).setEase( LeanTweenType.easeInOutSine ).setDelay( delay ).setOnComplete( onAnimationComplete );
    }

    #endregion

    #region Speech Popup

    public static void AnimateInSpeechPopup( GameObject popupPanel, RectTransform characterTransform, Action onCompleteAction )
    {
        var t = popupPanel.transform;
        t.localScale = Vector3.one;
        // Scale is reset to 1 because AnimateOutSpeechPopup leaves the panel at 0.8; the panel
        // then drops from one canvas height above into place.
        t.localPosition = new Vector3( 0f, UIConstant.CanvasHeight );
        LeanTween.moveLocalY( t.gameObject, 0f, 0.42f ).setEase( LeanTweenType.easeOutBack ).setOnComplete( onCompleteAction );


        // The character starts 300 units below its anchor and rises in parallel over 0.3 s; its
        // tween has no callback, so onCompleteAction fires only when the panel drop ends.
        var startVector = new Vector2( 0f, -300f );
        characterTransform.anchoredPosition = startVector;
        LeanTween.move( characterTransform, Vector2.zero, 0.3f ).setEase( LeanTweenType.easeOutBack );

    }

    public static void AnimateOutSpeechPopup( GameObject popupPanel, RectTransform characterTransform, Action onCompleteAction )
    {
        LeanTween.scale( popupPanel, Vector3.one * 0.8f, 0.38f )
                 .setEase( LeanTweenType.easeInBack )
                 .setOnComplete( onCompleteAction );

        // The character sinks by its own height while the panel shrinks; only the panel tween
        // reports completion, and the panel is not deactivated.
        var endVector = new Vector2( 0f, -characterTransform.GetHeight() );
        LeanTween.move( characterTransform, endVector, 0.28f ).setEase( LeanTweenType.easeInBack );
    }

    #endregion
}
