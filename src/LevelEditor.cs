/*
 * Boots the level editor and routes its menu events. Start creates the shared EditorData and
 * EditorViews, then asks SaveLoadService to load piece data. When the load reports success, a
 * sample sprite is rendered for every piece, and only after that render completes are the tab
 * views, menu and pickers built. From then on, onMenuEvent turns menu events into a screenshot, a
 * tab switch, a save, a load or a file-name refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelEditor : MonoBehaviour {

    /// <summary>
    /// The single model passed to every view, menu, picker and service created here.
    /// </summary>
    private EditorData editorData;
    /// <summary>
    /// Holds every tab view built in BuildUI, plus the one currently shown.
    /// </summary>
    private EditorViews editorViews;

    public Canvas mainCanvas;
    public GameObject mainMenu;
    public RectTransform tabContainer;

    private MainMenu menu;
    private EditorToolContainer toolContainer;
    private SaveLoadService saveLoadService;

    #region Monobehaviour
    /// <summary>
    /// The handler must be attached before Initialize, because Initialize reads the piece file and
    /// raises onPiecesLoaded within the same call.
    /// </summary>
    void Start () {
        editorData = new EditorData();
        editorViews = new EditorViews();
        LevelEditorContext.Init(this);

        saveLoadService = new SaveLoadService();
        saveLoadService.onPiecesLoaded += OnPiecesLoaded;
        saveLoadService.Initialize(editorData);
    }
    #endregion

    #region Setup
    /// <summary>
    /// Detaches itself first, so a later piece load does not render the sprites again and build a
    /// second UI.
    /// </summary>
    void OnPiecesLoaded(string path)
    {
        saveLoadService.onPiecesLoaded = null;
        editorData.textureService.RenderSampleSpritesForPieces(
            editorData.pieceData.GetPieceInfos(),
            OnPieceRenderComplete);
    }

    void OnPieceRenderComplete()
    {
        BuildUI();
    }

    /// <summary>
    /// Every tab view is built against the same container and data, but none is shown until
    /// SwitchTabViewTo picks one.
    /// </summary>
    void BuildUI()
    {
        editorViews.GridEditor = new GridEditor();
        editorViews.GridEditor.Init(tabContainer, editorData);

        editorViews.LevelInfo = new LevelInfo();
        editorViews.LevelInfo.Init(tabContainer, editorData);

        editorViews.PieceEditor = new PieceEditor();
        editorViews.PieceEditor.Init(tabContainer, editorData);

        editorViews.InitialBlockEditor = new InitialBlockEditor();
        editorViews.InitialBlockEditor.Init(tabContainer, editorData);

        editorViews.PieceSelect = new LevelPieceSelectEditor();
        editorViews.PieceSelect.Init(tabContainer, editorData);

        editorViews.PieceSequenceEditor = new PieceSequenceEditor();
        editorViews.PieceSequenceEditor.Init(tabContainer, editorData);
        //menu

        menu = new MainMenu();
        menu.Init(mainMenu, editorData);

        //pickers
        var blockPicker = mainCanvas.GetComponentInChildren<BlockPicker>();
        // BlockPicker and EditorToolContainer are looked up under mainCanvas, so they must exist
        // there or Init is called on null.
        blockPicker.Init(editorData);

        toolContainer = mainCanvas.GetComponentInChildren<EditorToolContainer>();
        toolContainer.Init(editorData);

        // The tool container starts hidden because no tab is selected yet.
        toolContainer.gameObject.SetActive(false);
    }
    #endregion

    #region Editor Callbacks
    /// <summary>
    /// SAVE_CLICK and LOAD_CLICK ignore the dictionary, which may be null. Event types not listed
    /// here are ignored.
    /// </summary>
    public void onMenuEvent(EditorEventType editorEventType, IDictionary<string, object> dictionary)
    {
        if (editorEventType == EditorEventType.MAIN_MENU_CLICK)
        {
            // dictionary["type"] must hold the boxed type value that MainMenuButton stores, or the
            // int unboxing throws.
            MainMenuType type = (MainMenuType) (int) dictionary["type"];

            if (type == MainMenuType.SCREENSHOT)
            {
                TakeLevelScreenshot();
            }else
            {
                SwitchTabViewTo(type);
            }
        }
        else if (editorEventType == EditorEventType.SAVE_CLICK)
        {
            saveLoadService.Save();
        }
        else if (editorEventType == EditorEventType.LOAD_CLICK)
        {
            saveLoadService.Load();
        }else if(editorEventType == EditorEventType.FILE_NAME_UPDATE)
        {
            // FILE_NAME_UPDATE expects a string under the key "fileName".
            menu.UpdateFileName((string)dictionary["fileName"]);
        }
    }

    /// <summary>
    /// Spawns the screenshot prefab from Resources and fills it with the current level. The capture
    /// is deferred to a coroutine, and the renderer destroys itself once it has saved the image.
    /// </summary>
    private void TakeLevelScreenshot()
    {
        //make renderer
        GameObject grid = Instantiate(Resources.Load("LevelEditor/ScreenshotRenderer"),Vector3.zero,Quaternion.identity) as GameObject;
        ScreenshotRenderer renderer = grid.GetComponent<ScreenshotRenderer>();
        renderer.Init(editorData); 
        
        StartCoroutine(TakeScreenShotCort(renderer));
    }

    IEnumerator TakeScreenShotCort(ScreenshotRenderer screenshotRenderer)
    {
        // Waiting for the end of the frame lets the newly built grid be drawn before its pixels
        // are read.
        yield return new WaitForEndOfFrame();
        screenshotRenderer.TakeScreenShot();
    }

    /// <summary>
    /// The old view is removed before the new one is added, so tabContainer holds at most one tab.
    /// </summary>
    private void SwitchTabViewTo(MainMenuType type)
    {
        if(editorViews.CurrentTabView!=null)
        {
            editorViews.CurrentTabView.RemoveFromContainer(tabContainer);
            editorViews.CurrentTabView.Removed();
        }
        toolContainer.gameObject.SetActive(false);
        // GRID, PIECE and LEVEL_INIT show the tool container, and the other cases leave it hidden.
        // A type with no case keeps the previous CurrentTabView, which is then added back.
        switch (type)
        {
            case MainMenuType.INFO: editorViews.CurrentTabView = editorViews.LevelInfo;                                    break;
            case MainMenuType.GRID: editorViews.CurrentTabView = editorViews.GridEditor;                                   
                                    toolContainer.gameObject.SetActive(true);                                              break;
            case MainMenuType.PIECE: editorViews.CurrentTabView = editorViews.PieceEditor;
                                    toolContainer.gameObject.SetActive(true);                                              break;
            case MainMenuType.LEVEL_INIT: editorViews.CurrentTabView = editorViews.InitialBlockEditor;
                                    toolContainer.gameObject.SetActive(true);                                              break;
            case MainMenuType.LEVEL_PIECE_SELECT: editorViews.CurrentTabView = editorViews.PieceSelect;                    break;
            case MainMenuType.PIECE_SEQ: editorViews.CurrentTabView = editorViews.PieceSequenceEditor;                     break;
        }
        if(editorViews.CurrentTabView != null)
        {
            editorViews.CurrentTabView.AddToContainer(tabContainer);
            editorViews.CurrentTabView.Added();
        }
    }
    #endregion
}
