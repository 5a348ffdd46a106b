/*
 * Holds the screens, canvases and popup controller that screen states drive, plus shared
 * selections. Awake links the popup controller back to this root, points both canvases at the main
 * camera and hides every screen so states can show them. Start stores the main canvas size in
 * UIConstant.
 */
using System;
using System.Collections.Generic;
using Boosters;
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class UIRootBase : MonoBehaviour
{
    public PopupController PopupController;
    public LevelScreen levelScreen;
    public LoadingScreen loadingScreen;
    public Canvas mainCanvas;
    public Canvas ingameCanvas;
    public MapScreen mapScreen;
    public SplashScreen splashScreen;
    [NonSerialized] public MainScreen mainScreen;
    public List<BoosterType> selectedBoosters;
    /// <summary>
    /// -1 means no level is selected or targeted; NonSerialized keeps inspector data from setting
    /// these fields.
    /// </summary>
    [NonSerialized] public int selectedLevelId = -1, targetLevelId = -1;

    void Awake()
    {
        PopupController.gameObject.SetActive(true);
        PopupController.uiBase = this;
        ingameCanvas.worldCamera = Camera.main;
        mainCanvas.worldCamera = Camera.main;

        splashScreen.gameObject.SetActive(false);
        levelScreen.gameObject.SetActive(false);
        mapScreen.gameObject.SetActive(false);
        loadingScreen.gameObject.SetActive(false);
        ingameCanvas.gameObject.SetActive(false);
    }

    void Start()
    {
        var rt = mainCanvas.GetComponent<RectTransform>();
        UIConstant.CanvasWidth = rt.GetWidth();
        UIConstant.CanvasHeight = rt.GetHeight();
    }

    // Workaround for fonts appearing blank after resuming the game.
    void OnApplicationPause(bool pauseStatus)
    {
        // Runs only on resume. Fonts whose first name is GROBOLDTR have their cached character
        // info cleared, then every active Text is marked dirty so it rebuilds.
        if (!pauseStatus)
        {
            UnityEngine.Object[] fonts = Resources.FindObjectsOfTypeAll(typeof(Font));
            for (int i = 0; i < fonts.Length; i++)
            {
                Font TTFFont = fonts[i] as Font;
                if (TTFFont.fontNames[0] == "GROBOLDTR")
                {
                    TTFFont.characterInfo = null;
                }
            }
            
            foreach (Text text in UnityEngine.Object.FindObjectsOfType (typeof(Text))) {
                if(text.gameObject.activeInHierarchy)
                    text.SetAllDirty(); //<-- workaround for text not updating  
             }
        }
    }
}
