/*
 * Pairs a RectTransform with the named positions that LayoutSetter can move it to.
 */
using UnityEngine;

[System.Serializable]
public class LayoutObject : MonoBehaviour
{
	public RectTransform rectTrans;
	public LayoutPosition[] positions;
}
