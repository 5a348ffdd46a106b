/*
 * Moves each listed object to its anchored position for the given layout name.
 */
using UnityEngine;

public class LayoutSetter : MonoBehaviour 
{
    [SerializeField]
	public System.Collections.Generic.List<LayoutObject> objects = new System.Collections.Generic.List<LayoutObject>();

	public void SetLayout (string type)
	{
        foreach (var item in objects)
        {
            for (int i = 0; i < item.positions.Length; i++)
            {
                // Only the first matching entry is used, and objects with no match keep their
                // current position.
                if(item.positions[i].type == type)
                {
                    item.rectTrans.anchoredPosition = item.positions[i].position;
                    break;
                }
            }
        }
	}
}
