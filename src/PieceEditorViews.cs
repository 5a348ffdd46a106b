using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the piece editor's save, load and new buttons and the container for its piece list.
/// </summary>
public class PieceEditorViews : MonoBehaviour
{
	public Button saveButton;
    public Button loadButton;
    public Button newButton;
    public RectTransform listContentTrans;
}
