/*
 * Delivers a person's picture to a callback, decoding a base64 copy stored in FacebookDB when one
 * exists and otherwise downloading it in a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class FacebookPictureUtil : MonoBehaviour {
    public void RequestPicture(string id, string url, FacebookDB db, Action<Texture2D> action)
    {
        string cachedFBPicture = db.GetString(id + "_fb_pic", string.Empty);

        // On a cache hit the callback runs inside this call; on a miss it runs later, once the
        // download coroutine finishes.
        if (!String.IsNullOrEmpty(cachedFBPicture)) {
            string base64 = db.GetString(id + "_fb_pic", string.Empty);
            Texture2D texture2D = new Texture2D(128, 128, TextureFormat.ARGB32, false);
            texture2D.LoadImage(Convert.FromBase64String(base64));
            action.Invoke(texture2D);

        } else {
            // StartCoroutine only runs while this component's GameObject is active.
            StartCoroutine(GetPicture(url, action));
        }
    }

    private IEnumerator GetPicture(string url, Action<Texture2D> action)
    {
        WWW www = new WWW(url);
        yield return www;
        action.Invoke(www.texture);
    }
}
