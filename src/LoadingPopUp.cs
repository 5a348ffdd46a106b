/*
 * Loading indicator popup whose first child spins continuously. Opening and closing only set the
 * open flag and run the callback at once, and Back does nothing.
 */
using System;
using UnityEngine;

public class LoadingPopUp : PopUpBase, IPopUp {

    private bool _isOpen = false;
    private RectTransform circle;

    void Start()
    {
        circle = transform.GetChild(0) as RectTransform;
    }
	void Update ()
	{
        // Spins at 200 degrees per second around the z axis, independent of frame rate.
        circle.Rotate(0,0, 200 * Time.deltaTime);
    }

    void OnDestroy()
    {
        circle = null;
    }

    public void AnimateIn(Action onCompleteAction = null)
    {
        _isOpen = true;
        if (onCompleteAction != null)
        {
            onCompleteAction();
        }
    }

    public void AnimateOut(Action onCompleteAction = null)
    {
        _isOpen = false;
        if (onCompleteAction != null)
        {
            onCompleteAction();
        }
	}


    public void Clear()
    {
       
    }

    public void Back()
    {
        //Do nothing
    }

    public bool IsOpen()
    {
        return _isOpen;
    }
}
