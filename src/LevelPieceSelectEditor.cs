/*
 * Lets the user pick a piece from a PieceList and add it to the current level, and shows the
 * level's pieces as LevelPieceListItem rows. Init must run first: it loads the view, wires the add
 * button and subscribes to level-data changes. A level change rebuilds every row from
 * editorData.levelData. A single add or close only adds a row or removes its data, then resizes
 * the list. Each path ends in UpdateContentHeight.
 */
using GameDataEditor;

using System.Collections.Generic;

using UnityEngine;

public class LevelPieceSelectEditor : TabViewBase, ITabView
{
    private RectTransform levelContent;
    private PieceList pieceList;

    public override void Init(RectTransform container, EditorData editorData)
    {
        base.Init(container, editorData);
        // The prefab is loaded from Resources and starts hidden (see the end of Init).
        view = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/PieceSelectEditor"), Vector3.zero, Quaternion.identity) as GameObject;
        var pieceSelectViews = view.GetComponent<LevelPieceSelectViews>();
        pieceList = new PieceList(pieceSelectViews.pieceListContent, editorData);
        levelContent = pieceSelectViews.levelPieceConent;
        pieceSelectViews.addPieceButton.onClick.AddListener(OnAddPieceClick);

        // Without this subscription, loading another level would leave the old rows on screen.
        editorData.onLevelDataChange += OnLevelDataChange;

        view.SetActive(false);
    }

    private void OnLevelDataChange()
    {
        // All rows are cleared first, so each piece in piece_map ends up with exactly one row. For
        // example, 3 pieces give 3 rows and a height of 192.
        RemoveLevelItemsFromList();
        List<LevelMetaData.Pieces.PieceInfo> piecesInLevel = editorData.levelData.pieces.piece_map;
        foreach (var pInfo in piecesInLevel)
        {
            AddNewLevelItemToList(pInfo);
        }
        UpdateContentHeight();
    }

    private void UpdateContentHeight()
    {
        // Each row is 64 units tall. The level's pieces are counted, since rows cleared this frame
        // still count as children until destroyed.
        levelContent.sizeDelta = new Vector2(levelContent.sizeDelta.x, editorData.levelData.pieces.piece_map.Count * 64);
    }

    private void RemoveLevelItemsFromList()
    {
        var levelPieceItems = levelContent.GetComponentsInChildren<LevelPieceListItem>();
        foreach (var lpItem in levelPieceItems)
        {
            lpItem.Clear();
        }
    }

    private void OnAddPieceClick()
    {
        // With nothing selected the click does nothing. A piece already on the level is never
        // added twice.
        if (pieceList.selectedPiece != null)
        {
            var exsist = editorData.levelData.HasPieceOnLevel(pieceList.selectedPiece.piece_id);
            if (!exsist)
            {
                var newPInfo = editorData.levelData.AddPieceToLevel(pieceList.selectedPiece);

                AddNewLevelItemToList(newPInfo);

                UpdateContentHeight();
            }
        }
    }

    private void AddNewLevelItemToList(LevelMetaData.Pieces.PieceInfo pInfo)
    {
        var newItem = UnityEngine.Object.Instantiate(Resources.Load("LevelEditor/LevelPieceListItem"), Vector3.zero, Quaternion.identity) as GameObject;
        var levelPieceItem = newItem.GetComponent<LevelPieceListItem>();
        levelPieceItem.SetPieceInfo(pInfo);
        
        // The sprite is set in the callback, so the row may show no image until the texture
        // service answers.
        editorData.textureService.GetSpriteFor(pInfo, (Sprite sp) => { levelPieceItem.pieceImage.sprite = sp; }); //load pieceimage
        
        levelPieceItem.onItemClosed += OnItemClosed;       
        // Passing false keeps the prefab's local layout instead of its world position.
        newItem.GetComponent<RectTransform>().SetParent(levelContent, false);
    }

    private void OnItemClosed(int id)
    {
        // The row destroys itself after this callback, so only the level data and the height need
        // updating here.
        editorData.levelData.RemovePieceFromLevel(id);
        UpdateContentHeight();
    }
}
