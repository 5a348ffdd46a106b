/*
 * Boots the UI. On Start it instantiates the root prefab, starts the screen state machine on Main,
 * prepares raycasting and registers with UICom so game events arrive here. Events reach the
 * current screen state first, then status and goal updates refresh the level screen. Escape
 * triggers the current state's back handling.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class UIMain : MonoBehaviour, UIBase
{
    private UIRootBase rootUI;
    public UIStateMachine screenFSM;

    public void OnGameEvent(GameEvent e, IDictionary<string, object> param)
    {
        screenFSM.OnGameEvent(e, param);

        // Requires "score", "move" and "stars" entries holding boxed ints; any other type makes
        // the casts throw.
        if (e == GameEvent.GAME_STATUS_UPDATE)
        {
            rootUI.levelScreen.UpdateScore((int) param["score"]);
            rootUI.levelScreen.UpdateMove((int) param["move"] );
            rootUI.levelScreen.UpdateStar((int) param["stars"]);
        }

        if (e == GameEvent.COLLECT_ITEM_UPDATE)
        {
            rootUI.levelScreen.UpdateGoal((Dictionary<string, object>)param);
        }
    }

    public void Start()
    {
        InstantiateRootForSize();
        InitStateMachine();
        UIRaycastUtil.Init();
        UICom.RegisterUI(this);
    }

    private void InstantiateRootForSize()
    {
        var uiBasePref = (GameObject) Instantiate(Resources.Load("UI/HD"), new Vector3(), Quaternion.identity);
        uiBasePref.transform.SetParent(transform);
        rootUI = uiBasePref.GetComponent<UIRootBase>();
    }

    private void InitStateMachine()
    {
        screenFSM = new UIStateMachine();
        screenFSM.Init(rootUI);
        screenFSM.SetState(UIScreenState.Type.Main);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (screenFSM != null)
            {
                screenFSM.OnBack();
            }
        }
    }
}
