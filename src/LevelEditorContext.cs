using System.Collections.Generic;


/// <summary>
/// Static bridge so editor views reach the current LevelEditor; Init must run before OnMenuEvent.
/// </summary>
class LevelEditorContext
{
    
    static LevelEditor levelEditor;

    /// <summary>
    /// Initializes the LevelEditorContext, a static class with link to level.
    /// </summary>
    /// <param name="editor">Editor.</param>
    public static void Init(LevelEditor editor)
    {
        levelEditor = editor;
    }

    /// <summary>
    /// Called when an editor event is triggered.
    /// </summary>
    /// <param name="editorEventType">Editor event type.</param>
    /// <param name="param">Parameter.</param>
    public static void OnMenuEvent(EditorEventType editorEventType, IDictionary<string, object> param = null)
    {
        levelEditor.onMenuEvent(editorEventType, param);
    }
}
