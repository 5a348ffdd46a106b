/*
 * Tab view with two lists: the pieces of the level's piece map, each with an add button, and the
 * level's piece sequence. Init loads the view prefab, takes both content transforms from it,
 * subscribes to EditorData change events and hides the view until it is added to a container. A
 * level data change rebuilds both lists, while a piece data change rebuilds only the piece list.
 * Adding a piece appends a sequence entry to the level data plus a matching item, closing an item
 * removes its entry, and each list's height is recomputed from its child count.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LevelMetaData;
using static LevelMetaData.Pieces;

public class PieceSequenceEditor : TabViewBase, ITabView {

	private RectTransform levelPieceTransform;
	private RectTransform levelSequenceTransform;

	private List<LevelSequencePieceItem> pieceItems;
	private List<LevelSequenceItem> sequenceItems;

	public override void Init (RectTransform container, EditorData editorData) {
		base.Init (container, editorData) ;

		pieceItems = new List<LevelSequencePieceItem>();	
		sequenceItems = new List<LevelSequenceItem>();

		view = GameObject.Instantiate(Resources.Load("LevelEditor/PieceSequenceEditor"), Vector3.zero, Quaternion.identity) as GameObject;

		PieceSequenceEditorViews pieceSequenceEditorViews = view.GetComponent<PieceSequenceEditorViews>();
		levelPieceTransform = pieceSequenceEditorViews.levelPiecesTransform;
		levelSequenceTransform = pieceSequenceEditorViews.sequencePiecesTransform;

		editorData.onLevelPieceDataChange += OnLevelPieceDataChanged;
		editorData.onLevelDataChange += OnLevelDataChanged;

		// Hidden here; TabViewBase.AddToContainer shows it again.
		view.SetActive(false);
	}
 
	private void OnLevelDataChanged () {
		RefreshLevelContent ();
		RefreshSequenceContent ();
	}

	private void OnLevelPieceDataChanged () {
		RefreshLevelContent ();
	}

	private void RefreshSequenceContent () {
		ClearSequenceContent ();
		List<PieceSequenceInfo> levelSequences = editorData.levelData.pieces.piece_sequence;

		// Items are rebuilt in stored sequence order, each looked up in pieceData by its piece_id.
		for (int i=0; i<levelSequences.Count; i++) {
			PieceInfo pInfo = editorData.pieceData.GetPiece (levelSequences [i].piece_id);
			PieceSequenceInfo sInfo = levelSequences [i];
			AddSequenceItem (pInfo, sInfo);
		}

		UpdateSequenceContentHeight ();
	}

	private void ClearSequenceContent () {
		foreach (LevelSequenceItem sequenceItem in sequenceItems) {
			// Old items are cleared before the list is replaced with a new empty one, so they are
			// no longer tracked.
			sequenceItem.Clear ();
		}

		sequenceItems = new List<LevelSequenceItem> ();
	}

	private void RefreshLevelContent () {

		ClearLevelContent ();

		List<PieceInfo> levelPieces = editorData.levelData.pieces.piece_map;
		for (int i=0; i<levelPieces.Count; i++) {
			AddLevelPieceItem (levelPieces [i]);
		}

		UpdateLevelContentHeight ();
	}

	private void UpdateLevelContentHeight () {
		// Each child takes 102 units of height, so 5 pieces give a 510 tall content area.
		levelPieceTransform.sizeDelta = new Vector2 (
			levelPieceTransform.sizeDelta.x,
			levelPieceTransform.childCount * 102
		);
	}

	private void AddLevelPieceItem (PieceInfo pieceInfo) {
		GameObject levelSequencePieceItem = GameObject.Instantiate(Resources.Load("LevelEditor/LevelSeqPieceItem"), Vector3.zero, Quaternion.identity) as GameObject;
		LevelSequencePieceItem pieceItem = levelSequencePieceItem.GetComponent<LevelSequencePieceItem> ();

		// The sprite arrives through a callback, which may run after this method returns; the
		// lambda captures this pieceItem so the sprite reaches the right item.
		editorData.textureService.GetSpriteFor (pieceInfo, sp=>{
			pieceItem.pieceImage.sprite = sp;
		});
		pieceItem.pieceImage.type = Image.Type.Simple;
		pieceItem.SetPieceInfo (pieceInfo);

		pieceItem.onItemAddClicked += OnLevelItemAddClicked;
		pieceItems.Add (pieceItem);

		// Parented with worldPositionStays false so the prefab's local layout is kept inside the
		// list.
		levelSequencePieceItem.GetComponent<RectTransform> ().SetParent (levelPieceTransform, false);
	}

	private void ClearLevelContent () {
		
		foreach (LevelSequencePieceItem pieceItem in pieceItems) {
			pieceItem.Clear ();
		}

		pieceItems = new List<LevelSequencePieceItem> ();
	}

	private void OnLevelItemAddClicked (PieceInfo pInfo) {
		// The entry is appended to the level data first, then only the new item is added instead
		// of rebuilding the whole sequence list.
		PieceSequenceInfo sInfo = editorData.levelData.AddPieceSequneceInfo (pInfo);
		AddSequenceItem (pInfo, sInfo);
		UpdateSequenceContentHeight ();
	}


	private void AddSequenceItem (PieceInfo pInfo, PieceSequenceInfo sInfo) {
		GameObject go =  GameObject.Instantiate(Resources.Load("LevelEditor/LevelSequenceItem"), Vector3.zero, Quaternion.identity) as GameObject;
		LevelSequenceItem sequenceItem =  go.GetComponent<LevelSequenceItem>();

		sequenceItem.SetInfo (pInfo, sInfo);
		editorData.textureService.GetSpriteFor (pInfo, sp => {sequenceItem.pieceImage.sprite = sp;});

		sequenceItem.onItemClosed += OnSequneceItemCloseClicked;
		sequenceItems.Add (sequenceItem);


		go.GetComponent<RectTransform> ().SetParent (levelSequenceTransform, false);
	}

	private void OnSequneceItemCloseClicked (PieceSequenceInfo sInfo) {
		// Removes the entry from the level data, then recomputes the height from the sequence
		// container's current child count.
		editorData.levelData.RemovePieceSequneceInfo (sInfo);
		UpdateSequenceContentHeight ();
	}

	private void UpdateSequenceContentHeight () {
		levelSequenceTransform.sizeDelta = new Vector2 (
			levelSequenceTransform.sizeDelta.x,
			levelSequenceTransform.childCount * 102
		);
	}

}
