/*
 * Sizes targetTransform once at start to this object's width and height plus fixed offsets. For
 * example, a width of 200 with widthDiff 20 gives 220.
 */
using UnityEngine;
using UIExtensions;

public class RelativeSizeFitter : MonoBehaviour {

	public float widthDiff;
	public float heightDiff;
	public RectTransform targetTransform;

	public bool setWidth = true;
	public bool setHeight = true;
    public bool animate = false;
	
	private RectTransform trans;

    public float animationDuration = 0.2f;

	void Start () 
	{
		trans = GetComponent<RectTransform>();
		
		if(setWidth)
		{
			targetTransform.SetWidth(widthDiff + trans.GetWidth());
		}
		
		if(setHeight)
		{
			targetTransform.SetHeight(heightDiff +  trans.GetHeight());
		}
	}
}
