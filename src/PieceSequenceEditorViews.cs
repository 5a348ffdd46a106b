/*
 * Holds the two list containers that PieceSequenceEditor fills, set on the view prefab.
 */
using UnityEngine;

public class PieceSequenceEditorViews : MonoBehaviour {

	public RectTransform levelPiecesTransform;
	public RectTransform sequencePiecesTransform;

}
