/*
 * Menu button that sends MAIN_MENU_CLICK with its MainMenuType under the key "type". MainMenu.Init
 * calls SetView to set the label and type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainMenuButton : MonoBehaviour
{
    public MainMenuType type;
    public string menuText;
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        // The enum value is boxed into the dictionary, and LevelEditor reads it back by unboxing.
        Dictionary<string,object> dictionary = new Dictionary<string, object>();
        dictionary["type"] = type;
        LevelEditorContext.OnMenuEvent(EditorEventType.MAIN_MENU_CLICK, dictionary);
    }

    public void SetView(string text, MainMenuType menuType)
    {
        GetComponentInChildren<Text>().text = text;
        type = menuType;
    }
}
