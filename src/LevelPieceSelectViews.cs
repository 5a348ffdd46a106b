using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the piece-select view's two list containers and its add-piece button.
/// </summary>
public class LevelPieceSelectViews : MonoBehaviour
{
	public RectTransform pieceListContent;	
	public RectTransform levelPieceConent;
	public Button addPieceButton;
}
