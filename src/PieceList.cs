/*
 * Fills a grid container with one PieceListButton per piece in editorData.pieceData and tracks
 * which piece the user picked. It is a plain class owned by an editor tab. The constructor builds
 * the initial list and subscribes to pieceData changes, which add buttons for pieces not yet
 * shown. Clicking a button highlights it and sets selectedPiece, which the editors read.
 */
using GameDataEditor;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class PieceList
{
    /// <summary>
    /// Used both to move the highlight and to check whether a piece already has a button.
    /// </summary>
    private readonly List<PieceListButton> buttons;

    private readonly EditorData editorData;
    private readonly RectTransform listTrans;

    public LevelMetaData.Pieces.PieceInfo selectedPiece;

    public PieceList(RectTransform listContent, EditorData data)
    {
        listTrans = listContent;

        editorData = data;

        editorData.pieceData.onChange += OnPieceDataChange;
     
        buttons = new List<PieceListButton>();

        BuildList();
    }

    private void BuildList()
    {
        List<LevelMetaData.Pieces.PieceInfo> piecesInfos = editorData.pieceData.GetPieceInfos();

        for (var i = 0; i < piecesInfos.Count; i++)
        {
          AddPieceButton(piecesInfos[i]);            
        }

        ResizeContentTransform(piecesInfos.Count);
    }

    private void AddPieceButton(LevelMetaData.Pieces.PieceInfo pieceInfo)
    {
        var listButtonGO = Object.Instantiate(Resources.Load("LevelEditor/PieceListButton"), Vector3.zero, Quaternion.identity) as GameObject;

        var listButton = listButtonGO.GetComponent<PieceListButton>();

        listButton.SetPieceData(pieceInfo);

        // New buttons start unhighlighted.
        listButton.selectedImage.enabled = false;

        listButton.onPieceClick += OnPieceButtonClick;

        listButtonGO.GetComponent<RectTransform>().SetParent(listTrans);

        // The sprite arrives through the callback, so a button may show no image at first.
        editorData.textureService.GetSpriteFor(pieceInfo, (Sprite sp) => { listButtonGO.GetComponent<Image>().sprite = sp; }); //load pieceimage

        listButtonGO.GetComponent<Image>().type = Image.Type.Simple;

        buttons.Add(listButton);
    }

    public void OnPieceButtonClick(LevelMetaData.Pieces.PieceInfo info)
    {
        for (var i = 0; i < buttons.Count; i++)
        {
            // Every button whose id matches is highlighted and all others are cleared.
            buttons[i].SetSelected(buttons[i].pieceInfo.piece_id == info.piece_id);
        }

        selectedPiece = info;
    }

    /// <summary>
    /// Only pieces without a button are added. Existing buttons are neither updated nor removed.
    /// The height is based on the full info count.
    /// </summary>
    private void OnPieceDataChange()
    {
        var infoList = editorData.pieceData.GetPieceInfos();
        for (var i = 0; i < infoList.Count; i++)
        {
            var exsist = buttons.Exists(x => x.pieceInfo.piece_id == infoList[i].piece_id);

            if (!exsist)
            {
                AddPieceButton(infoList[i]);
            }
        }

        ResizeContentTransform(infoList.Count);
    }

    /// <summary>
    /// Rows hold four buttons each. For example, 10 pieces give 3 rows, and with a cell height of
    /// 100 and spacing of 10 the height is 3*100 + 2*10 = 320. Zero pieces give a height of 0.
    /// </summary>
    private void ResizeContentTransform(int numOfChildren)
    {
        var layout = listTrans.GetComponent<GridLayoutGroup>();
        numOfChildren = Mathf.CeilToInt(numOfChildren / 4f);
        var height = numOfChildren > 0 ? numOfChildren * layout.cellSize.y + (numOfChildren - 1) * layout.spacing.y : 0;
        listTrans.sizeDelta = new Vector2(listTrans.sizeDelta.x, height);
    }
}
