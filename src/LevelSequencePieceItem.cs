/*
 * Lists a piece that can be added to a sequence. It shows the id and the block values in rows of
 * five, and passes its piece info to the owner's callback when the add button is clicked.
 */
using GameDataEditor;

using UnityEngine;
using UnityEngine.UI;

public class LevelSequencePieceItem : MonoBehaviour
{
    public Button addButton;
    public OnItemAddClick onItemAddClicked;
    public Image pieceImage;
    public LevelMetaData.Pieces.PieceInfo pieceInfo;
    public Text textField;

    private void Start()
    {
        addButton.onClick.AddListener(OnAddClick);
    }

    public void SetPieceInfo(LevelMetaData.Pieces.PieceInfo p)
    {
        pieceInfo = p;
        var pieceText = string.Empty;
        pieceText += "(" + pieceInfo.piece_id + ")\n";
        // For example, "1,2,3,4,5,6" under id 3 gives "(3)", then "12345", then "6".
        var blocks = pieceInfo.blocks.Split(',');
        for (var j = 0; j < blocks.Length; j++)
        {
            if (j != 0 && j % 5 == 0)
            {
                pieceText += "\n";
            }
            pieceText += blocks[j];
        }

        textField.text = pieceText;
    }

    private void OnAddClick()
    {
        if (onItemAddClicked != null)
        {
            onItemAddClicked(pieceInfo);
        }
    }

    public void Clear()
    {
        addButton.onClick.RemoveAllListeners();
        // Destroy takes effect at the end of the frame. Detaching first removes the item from its
        // parent's children and layout right away.
        GetComponent<RectTransform>().SetParent(null);
        onItemAddClicked = null;
        addButton = null;
        textField = null;
        pieceInfo = null;
        Destroy(gameObject);
    }

    public delegate void OnItemAddClick(LevelMetaData.Pieces.PieceInfo info);
}
