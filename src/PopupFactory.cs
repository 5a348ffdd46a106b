/*
 * Keeps one loaded instance per popup name in a static dictionary shared by all callers and
 * creates instances from prefabs under one resource folder. GetPopUp returns the cached instance
 * or creates and stores one, then activates it; uncached requests produce a fresh instance every
 * time. Popups are destroyed by name, or by instance after comparing it with the cache entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupFactory
{
    private const string HD_POPUP_PATH = "UI/PopUp/HD/";
    public static Dictionary<string, GameObject> cacheDictionary = new Dictionary<string, GameObject>();

    public static GameObject GetPopUp(string popupName, bool cachePopup = true)
    {
        GameObject popUpGameObject;
        if (cachePopup)
        {
            // A repeated request returns the same object, so a popup already on screen is
            // reconfigured rather than duplicated.
            if (cacheDictionary.ContainsKey(popupName))
            {
                popUpGameObject = cacheDictionary[popupName];
            }
            else
            {
                popUpGameObject = InstantiatePopup(popupName);
                cacheDictionary[popupName] = popUpGameObject;
            }
        }
        else
        {
            popUpGameObject = InstantiatePopup(popupName, false);
        }
        popUpGameObject.SetActive(true);
        return popUpGameObject;
    }

    public static GameObject InstantiatePopup(string popupName, bool addToCache = true)
    {
        // Resources.Load returns null when no prefab matches the path, which makes Instantiate
        // throw.
        GameObject popUp = Object.Instantiate(Resources.Load<GameObject>(GetPathForSize() + popupName), Vector3.zero, Quaternion.identity) as GameObject;
        popUp.SetActive(false);
        // The stored name lets DestroyPopup(PopUpBase) find the cache key later; the prefab must
        // carry a PopUpBase component.
        popUp.GetComponent<PopUpBase>().SetPopupName(popupName);
        if (addToCache)
        {
            cacheDictionary[popupName] = popUp;
        }
        return popUp;
    }

    public static bool DestroyPopup(string popupName)
    {
        if (cacheDictionary.ContainsKey(popupName))
        {
            var primaryPopup = cacheDictionary[popupName];
            cacheDictionary.Remove(popupName);
            Object.Destroy(primaryPopup);
            return true;
        }
        return false;
    }

    public static void DestroyPopup(PopUpBase popupBase)
    {
        var popupName = popupBase.GetPopupName();
        var result = cacheDictionary.ContainsKey(popupName) && cacheDictionary[popupName] == popupBase.gameObject && DestroyPopup(popupName);
        // Uncached instances, such as TutorialPopUp, are not the cached object for their name and
        // are destroyed directly here.
        if (!result)
        {
            Object.Destroy(popupBase.gameObject);
        }
    }

    public static void RemovePopupFromCache(string popupName)
    {
        // Drops the entry without destroying the object, which is left to the caller.
        if (cacheDictionary.ContainsKey(popupName))
        {
            cacheDictionary.Remove(popupName);
        }
    }

    public static string GetPathForSize()
    {
        return HD_POPUP_PATH;
    }
}
