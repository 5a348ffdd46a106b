/*
 * Coroutines that capture the on-screen area of a UI element into a texture. Each waits for the
 * end of the frame so rendering is complete, measures the element's bounds relative to a root
 * RectTransform, maps them to screen pixels and reads those pixels into an RGB texture. The result
 * is written to a file as PNG, handed to a callback, or both. They must be started as coroutines,
 * since nothing runs before the first yield is resumed.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class RenderUtils
{
	public static IEnumerator RenderGameObjectToFile (GameObject go, GameObject root, string filePath) {

		yield return new WaitForEndOfFrame();

		RectTransform trans = go.GetComponent<RectTransform> ();
		RectTransform rootTrans = root.GetComponent<RectTransform> ();

		// GetRenderRect treats these root-local coordinates as pixel offsets from the screen
		// center.
		Bounds bounding = RectTransformUtility.CalculateRelativeRectTransformBounds (rootTrans, trans);
		Rect renderRect = GetRenderRect (bounding);

		// Each half-extent is rounded up and doubled, so extents of 50.3 by 20 give a 102 by 40
		// texture, up to two pixels larger than the rectangle read.
		Texture2D tex = new Texture2D(Mathf.CeilToInt(bounding.extents.x) * 2, Mathf.CeilToInt(bounding.extents.y) * 2, TextureFormat.RGB24, false);
		tex.ReadPixels(renderRect, 0, 0);
		tex.Apply();
	
		byte[] bytes = tex.EncodeToPNG();
		// Only the encoded bytes are kept, so the texture is destroyed before writing.
		UnityEngine.Object.Destroy(tex);

		File.WriteAllBytes(filePath, bytes);
	}

	public static IEnumerator RenderGameObjectToFile (GameObject go, GameObject root, string filePath, string name, Action<string, Texture2D> action) {

		yield return new WaitForEndOfFrame();
	
		RectTransform trans = go.GetComponent<RectTransform> ();
		RectTransform rootTrans = root.GetComponent<RectTransform> ();

		Bounds bounding = RectTransformUtility.CalculateRelativeRectTransformBounds (rootTrans, trans);
		
		Texture2D tex = new Texture2D(Mathf.CeilToInt(bounding.extents.x) * 2, Mathf.CeilToInt(bounding.extents.y) * 2, TextureFormat.RGB24, false);

		Rect renderRect = GetRenderRect (bounding);
		tex.ReadPixels(renderRect, 0, 0);
		tex.Apply();

		byte[] bytes = tex.EncodeToPNG();
		File.WriteAllBytes(filePath, bytes);

		// Here the texture is not destroyed; the callback receives the live texture along with the
		// name.
		action.Invoke (name, tex);
	}


	public static IEnumerator RenderGameObjectToTexture (GameObject go, GameObject root, Action<Texture2D> action) {

		yield return new WaitForEndOfFrame();

		RectTransform trans = go.GetComponent<RectTransform> ();
		RectTransform rootTrans = root.GetComponent<RectTransform> ();

		Bounds bounding = RectTransformUtility.CalculateRelativeRectTransformBounds (rootTrans, trans);

		Texture2D tex = new Texture2D(Mathf.CeilToInt(bounding.extents.x) * 2, Mathf.CeilToInt(bounding.extents.y) * 2, TextureFormat.RGB24, false);

		Rect renderRect = GetRenderRect (bounding);
		tex.ReadPixels(renderRect, 0, 0);
		tex.Apply();
	
		// The callback receives the texture directly and nothing is written to disk.
		action.Invoke(tex);
	}


	public static IEnumerator RenderGameObjectToTexture (GameObject go, GameObject root, string name, Action<string, Texture2D> action) {

		yield return new WaitForEndOfFrame();

		RectTransform trans = go.GetComponent<RectTransform> ();
		RectTransform rootTrans = root.GetComponent<RectTransform> ();

		Bounds bounding = RectTransformUtility.CalculateRelativeRectTransformBounds (rootTrans, trans);

		Texture2D tex = new Texture2D(Mathf.CeilToInt(bounding.extents.x) * 2, Mathf.CeilToInt(bounding.extents.y) * 2, TextureFormat.RGB24, false);

		Rect renderRect = GetRenderRect (bounding);
		tex.ReadPixels(renderRect, 0, 0);
		tex.Apply();

		action.Invoke(name, tex);
	}

	/// <summary>
	/// On a 1920 by 1080 screen, bounds centered at (100, -50) with extents (40, 30) give a rect at
	/// x 1020, y 460, 80 wide and 60 tall; Screen sizes are halved with integer division.
	/// </summary>
	private static Rect GetRenderRect (Bounds bounding) {
		return new Rect(
			Screen.width / 2 - bounding.extents.x + bounding.center.x,
			Screen.height / 2 - bounding.extents.y + bounding.center.y,
			bounding.extents.x * 2f,
			bounding.extents.y * 2f
		);
	}

}
