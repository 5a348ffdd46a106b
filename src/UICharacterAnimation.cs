/*
 * Drives a character Animator from UI code: SetAnimation plays a state or fires a trigger for the
 * requested type, and the bool and integer setters pass holding, win, loss and moves-left values
 * to the Animator. currenType is refreshed only by OnAnimationStateStart, which maps the playing
 * state's hash on layer 0 to a Type and sometimes swaps plain idle for the second idle.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UICharacterAnimation : MonoBehaviour 
{
	public enum Type
	{
		None,
		Normal,
		Normal2,
		Hold,
		Empty,
		Smile,
		Guitar,
		Laugh,
		Sad,
		Cautious,
		Stressed,
		Lost,
	}

	/// <summary>
	/// Keys are hashes of full state paths such as "Base Layer.Idle", matched against nameHash; a
	/// playing state missing here reads as None.
	/// </summary>
	private Dictionary<int, UICharacterAnimation.Type> animationStates = new Dictionary<int, UICharacterAnimation.Type>()
	{
		{ Animator.StringToHash("Base Layer.Idle"), Type.Normal },
		{ Animator.StringToHash("Base Layer.Idle2"), Type.Normal2 },
		{ Animator.StringToHash("Base Layer.hold"), Type.Hold },
		{ Animator.StringToHash("Base Layer.smile"), Type.Smile },
		{ Animator.StringToHash("Base Layer.laugh"), Type.Laugh },
		{ Animator.StringToHash("Base Layer.guitar"), Type.Guitar },
		{ Animator.StringToHash("Base Layer.sad"), Type.Sad },
		{ Animator.StringToHash("Base Layer.sad2"), Type.Cautious },
		{ Animator.StringToHash("Base Layer.sad3"), Type.Stressed },
		{ Animator.StringToHash("Base Layer.Empty"), Type.None },
		{ Animator.StringToHash("Base Layer.lost"), Type.Lost },
	};

	public UICharacterAnimation.Type currenType;
	public Animator characterAnimator;


	private GameObject go;
	private bool _locked = false;

	// Use this for initialization
	void Awake()
	{
		go = gameObject;
		// Awake replaces any Animator set in the inspector with the one on this GameObject.
		characterAnimator = GetComponent<Animator>();
	}
	
	void Start() 
	{
	}

	void OnEnable()
	{

	}

	public void SetAnimation(UICharacterAnimation.Type animType)
	{
		// Requests are dropped while locked, while the object is inactive, or when the type equals
		// the last recorded state.
		if (_locked || !gameObject.activeInHierarchy || this.currenType == animType)
		{
			return;
		}

		TryAnimation(animType);
	}
	
	private void TryAnimation(UICharacterAnimation.Type animType)
	{
		switch (animType) 
		{
		// Normal, Cautious and Stressed change nothing here, and Hold and None both play the Empty
		// state.
		case Type.Normal:
			break;
			
		case Type.None:
			characterAnimator.Play("Empty");
			break;
			
		case Type.Smile:
            characterAnimator.SetTrigger("smile");
			break;

		case Type.Guitar:
            characterAnimator.SetTrigger("guitar");
			break;

		case Type.Hold:
			characterAnimator.Play("Empty");
			break;

		case Type.Laugh:
            characterAnimator.SetTrigger("laugh");
			break;

		case Type.Normal2:
			characterAnimator.Play("Idle2");
			break;	
		case Type.Lost:
			characterAnimator.Play("lost");
			break;
		case Type.Cautious:
			break;	
		case Type.Stressed:
			break;	
		}
	}
	
	void OnDisable()
	{
	}
	
	public void OnAnimationStateStart()
	{
		currenType = GetCurrentAnimationState();
		// Random.Range on floats includes both ends, so about one idle start in ten asks for
		// Idle2.
		if (currenType == Type.Normal && UnityEngine.Random.Range(0f, 1f) <= 0.1f)
		{
			SetAnimation(Type.Normal2);
		}
	}

	public Type GetCurrentAnimationState()
	{
		Type animType = Type.None;

		if (characterAnimator != null)
		{
			int stateNameHash = characterAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
			if (animationStates.ContainsKey(stateNameHash))
			{
				return animationStates[stateNameHash];
			}
		}

		return animType;
	}

	/// <summary>
	/// Controls start animation of meby bear.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value. Start in Hold Animation.</param>
    public void isHolding(bool value)
    {
		// These setters skip a missing or disabled Animator and are not blocked by Lock.
		if (this.characterAnimator != null && this.characterAnimator.isActiveAndEnabled)
		{
			this.characterAnimator.SetBool("isHolding", value);
		}
    }

	/// <summary>
	/// Controls win result animation of meby bear.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void isWon(bool value)
	{
		if (this.characterAnimator != null && this.characterAnimator.isActiveAndEnabled)
		{
			this.characterAnimator.SetBool("isWon", value);
		}
	}

	/// <summary>
	/// Controls fail result animation of meby bear.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void isLost(bool value)
	{
		if (this.characterAnimator != null && this.characterAnimator.isActiveAndEnabled)
		{
			this.characterAnimator.SetBool("isLost", value);
		}
	}

	public void Lock()
	{
		this._locked = true;
	}

	public void UnLock()
	{
		this._locked = false;
	}

	public void MoveCount(int moveLeft)
	{
		if (characterAnimator != null && characterAnimator.isActiveAndEnabled)
		{
			characterAnimator.SetInteger("moveCount", moveLeft);
		}
	}
}
