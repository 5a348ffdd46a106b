/*
 * Reports whether any UI raycaster hits a screen position, reusing one result list and one pointer
 * built at Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class UIRaycastUtil
{
    private static List<RaycastResult> hits;
    private static PointerEventData pointer;

    public static void Init()
    {
        hits = new List<RaycastResult>();
        pointer = new PointerEventData(EventSystem.current);
    }
    

    public static bool isPointerOverUI(Vector3 position)
    {
        // Before Init runs, every query returns false.
        if (hits == null || pointer == null)
        {
            return false;
        }

        // Cleared first so only this query's hits are counted.
        hits.Clear();
        pointer.position = position;
        EventSystem.current.RaycastAll(pointer, hits);
        return hits.Count > 0;
    }
}
