using GameDataEditor;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button in a PieceList. It shows the piece id and its block values in rows of five, passes
/// its piece info to onPieceClick when clicked, and shows its highlight image through SetSelected.
/// </summary>
public class PieceListButton : MonoBehaviour
{
    public OnPieceClick onPieceClick;
    public LevelMetaData.Pieces.PieceInfo pieceInfo;
    public Image selectedImage;
    public Text textField;

    private void Start()
    {
        // The click listener goes on the Button component of this same game object.
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    private void OnButtonClick()
    {
        if (onPieceClick != null)
        {
            onPieceClick(pieceInfo);
        }
    }

    public void SetPieceData(LevelMetaData.Pieces.PieceInfo info)
    {
        pieceInfo = info;
        var pieceText = string.Empty;
        pieceText += "(" + info.piece_id + ")\n";
        var blocks = info.blocks.Split(',');
        for (var j = 0; j < blocks.Length; j++)
        {
            // A line break goes before every fifth value after the first. For example, 25 values
            // give five lines of five digits.
            if (j != 0 && j % 5 == 0)
            {
                pieceText += "\n";
            }
            pieceText += blocks[j];
        }
        textField.text = pieceText;

    }

    public void SetSelected(bool b)
    {
        selectedImage.enabled = b;
    }

    public delegate void OnPieceClick(LevelMetaData.Pieces.PieceInfo info);
}
