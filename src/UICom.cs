/*
 * Static relay between one registered Game and one UIBase, each sending events to the other
 * through NotifyUI and NotifyGame. Registering again replaces the earlier instance, and events
 * sent before registration are dropped.
 */
using UnityEngine;
using System.Collections.Generic;


public static class UICom
{
    private static Game game;
    private static UIBase ui;

    public static void RegisterGame(Game gameInstance)
    {
        game = gameInstance;
    }

    public static void RegisterUI(UIBase uiInstance)
    {
        ui = uiInstance;
    }

    public static void NotifyUI(GameEvent e, IDictionary<string, object> param = null)
    {
        if (ui != null)
        {
            ui.OnGameEvent(e, param);
        }
    }

    public static void NotifyGame(UIEvent e, IDictionary<string, object> param = null)
    {
        if (game != null)
        {
            game.OnUIEvent(e, param);
        }
    }
}
