/*
 * Holds one named anchored position; LayoutSetter.SetLayout matches its type field.
 */
using UnityEngine;

[System.Serializable]
public class LayoutPosition
{
	public string type;
	public Vector2 position;
}
