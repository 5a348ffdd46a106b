/*
 * Shows one entry of a piece sequence. It displays the piece id and its block values five per
 * line, plus an editable index that is written into the shared sequence info. On close, the entry
 * reports that sequence info to its owner and then destroys itself.
 */
using GameDataEditor;

using UnityEngine;
using UnityEngine.UI;

public class LevelSequenceItem : MonoBehaviour
{
    public InputField indexTextField;
    public OnItemClose onItemClosed;
    public Image pieceImage;
    public LevelMetaData.Pieces.PieceInfo pieceInfo;
    public Text pieceText;
    public Button removeItemButton;
    public LevelMetaData.Pieces.PieceSequenceInfo sequenceInfo;

    private void Start()
    {
        removeItemButton.onClick.AddListener(OnCloseClick);
        indexTextField.onEndEdit.AddListener(OnIndexEditEnd);
    }

    private void OnIndexEditEnd(string value)
    {
        // Empty text leaves the index unchanged. Non-numeric text makes int.Parse throw.
        if (value != string.Empty)
        {
            sequenceInfo.index = int.Parse(value);
        }
    }

    public void SetInfo(LevelMetaData.Pieces.PieceInfo p, LevelMetaData.Pieces.PieceSequenceInfo s)
    {
        pieceInfo = p;
        sequenceInfo = s;
        var pieceString = string.Empty;
        pieceString += "(" + pieceInfo.piece_id + ")\n";
        // The comma-separated values are joined without separators, with a line break after every
        // five. For example, id 7 with blocks "1,0,0,0,0,2" shows "(7)", then "10000", then "2".
        var blocks = pieceInfo.blocks.Split(',');
        for (var j = 0; j < blocks.Length; j++)
        {
            if (j != 0 && j % 5 == 0)
            {
                pieceString += "\n";
            }
            pieceString += blocks[j];
        }
        pieceText.text = pieceString;
        indexTextField.text = sequenceInfo.index.ToString();
    }

    private void OnCloseClick()
    {
        if (onItemClosed != null)
        {
            // The sequence info is reported before Clear runs, because Clear nulls the callback.
            onItemClosed(sequenceInfo);
        }
        Clear();
    }

    public void Clear()
    {
        // Both UI listeners are removed, so nothing calls back into this item after destruction.
        removeItemButton.onClick.RemoveAllListeners();
        indexTextField.onEndEdit.RemoveAllListeners();
        onItemClosed = null;
        removeItemButton = null;
        pieceText = null;
        pieceInfo = null;
        Destroy(gameObject);
    }


    public delegate void OnItemClose(LevelMetaData.Pieces.PieceSequenceInfo sInfo);
}
