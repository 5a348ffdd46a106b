/*
 * Collapses the star bar mask to zero width on Start and Reset, after Awake records its full
 * width.
 */
using UIExtensions;
using UnityEngine;
using UnityEngine.UI;

public class InGameStarBar : MonoBehaviour
{
	public RectTransform barMask;
	float fullWidth;
	
	void Awake ()
	{
		fullWidth = barMask.rect.size.x;
	}
	
	void Start () 
	{
		barMask.SetWidth(0);
	}

	public void Reset()
	{
		barMask.SetWidth(0);
	}
}
