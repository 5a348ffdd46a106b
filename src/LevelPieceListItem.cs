/*
 * Shows one piece on the current level as a row with its id and weight. Edits to the weight field
 * are written straight into the shared piece info. On close, the row reports the piece id to its
 * owner and then destroys itself.
 */
using GameDataEditor;

using UnityEngine;
using UnityEngine.UI;

public class LevelPieceListItem : MonoBehaviour
{
    public Button closeButton;
    public OnItemClose onItemClosed;
    public Image pieceImage;
    public LevelMetaData.Pieces.PieceInfo pieceInfo;
    public Text textField;
    public InputField weightInputField;

    private void Start()
    {
        closeButton.onClick.AddListener(OnCloseClick);
        weightInputField.onEndEdit.AddListener(OnWeightEdit);
    }

    private void OnWeightEdit(string value)
    {
        // An emptied field gives a weight of 0. Any other text goes through int.Parse, so
        // non-numeric text throws and the weight stays as it was.
        var v = value != string.Empty ? int.Parse(value) : 0;
        pieceInfo.weight = v;
    }

    public void SetPieceInfo(LevelMetaData.Pieces.PieceInfo p)
    {
        pieceInfo = p;
        textField.text = "id : " + pieceInfo.piece_id;
        weightInputField.text = pieceInfo.weight.ToString();
    }

    private void OnCloseClick()
    {
        // The id is reported before Clear runs, because Clear nulls both pieceInfo and this
        // callback.
        if (onItemClosed != null)
        {
            onItemClosed(pieceInfo.piece_id);
        }
        Clear();
    }

    public void Clear()
    {
        closeButton.onClick.RemoveAllListeners();
        onItemClosed = null;
        closeButton = null;
        textField = null;
        pieceInfo = null;
        Destroy(gameObject);
    }


    public delegate void OnItemClose(int id);
}
