/*
 * Covers the screen with a circle mask that grows from radius 0 to the screen height on AnimateIn
 * and shrinks back on AnimateOut, each tween calling the given callback when done and playing its
 * open or close sound. AnimateIn also shows one random hint and brings this screen, then the popup
 * layer, to the front.
 */
using UnityEngine;
using System;
using BrataRen.ZooRescue;
using UnityEngine.UI;


public class LoadingScreen : MonoBehaviour, UIScreenBase
{
	public Text loadingText;
	public GameObject[] hints;
	private CircleImage circleMask;

	void Awake()
	{
		circleMask = GetComponent<CircleImage>();
	}

	public void AddListeners()
	{
	}

	public void RemoveListeners()
	{
	}

	public void Reset()
	{
		transform.localPosition = Vector3.zero;
	}

	public void UpdateView(bool islevel, int levelId = 0)
	{
		loadingText.text = Locator.GetLocalization().GetString(Dict.UI_LOADING);
	}

	public void AnimateIn(Action onAnimationComplete = null)
	{
		ShowRandomHint();
		transform.SetAsLastSibling();
		// Moved after this screen so popups stay drawn above the loading screen.
		PopupController.Instance.transform.SetAsLastSibling ();
		
		circleMask.radius = 0;
		LeanTween.value(gameObject,UpdateMaskRadius ,0, Screen.height, UIConstant.LOADING_ANIMATION_IN_DURATION).
		setEase(LeanTweenType.easeInOutSine).setOnComplete(onAnimationComplete);
		Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_LOADING_OPEN);
	}

	private void ShowRandomHint()
	{
		// The int overload excludes the maximum, so every hint index can be chosen.
		int selectedHint = UnityEngine.Random.Range(0, hints.Length);
		for (int i = 0; i < hints.Length; i++)
		{
			hints[i].SetActive(selectedHint == i);
		}
	}

	private void UpdateMaskRadius(float value)
	{
		circleMask.radius = value;
		circleMask.SetVerticesDirty();
	}

	public void AnimateOut(Action onAnimationComplete = null)
	{
		LeanTween.value(gameObject,(UpdateMaskRadius), Screen.height, 0, UIConstant.LOADING_ANIMATION_OUT_DURATION).
		setEase(LeanTweenType.easeInOutSine).setOnComplete(onAnimationComplete);
		Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_LOADING_CLOSE);
	}
}
