/*
 * Switches between three character objects and forwards animation commands to the active one.
 * SetCharacter records the current character and activates only its object. Every other call looks
 * up that object and reaches its UICharacterAnimation component. IsStressed and IsComboHappy
 * classify the current animation state.
 */
using System.Collections.Generic;
using Assets.Scripts.constants;
using UnityEngine;

public class UICharacter : MonoBehaviour
{
    public GameObject penguenGameObject;
    public GameObject rabbitGameObject;
    public GameObject pandaGameObject;

    private LevelCharacter currentCharacter;
    private bool isStressed;

    /// <summary>
    /// Filled in Awake from the serialized objects; the keys added there decide which characters
    /// SetCharacter can show.
    /// </summary>
    private readonly Dictionary<LevelCharacter, GameObject> charDictionary =
        new Dictionary<LevelCharacter, GameObject>();

    public bool IsStressed
    {
        get
        {
            UICharacterAnimation.Type combo = GetAnimation();
            return combo == UICharacterAnimation.Type.Sad ||
                   combo == UICharacterAnimation.Type.Stressed ||
                   combo == UICharacterAnimation.Type.Cautious;
        }
    }

    public bool IsComboHappy
    {
        get
        {
            UICharacterAnimation.Type combo = GetAnimation();
            return combo == UICharacterAnimation.Type.Laugh || combo == UICharacterAnimation.Type.Guitar;
        }
    }

    private void Awake()
    {
        charDictionary[LevelCharacter.Rabbit] = rabbitGameObject;
        charDictionary[LevelCharacter.Penguen] = penguenGameObject;
        charDictionary[LevelCharacter.Panda] = pandaGameObject;
        
        // Every character starts hidden until SetCharacter picks one.
        foreach (KeyValuePair<LevelCharacter,GameObject> pairs in charDictionary)
        {
            pairs.Value.SetActive(false);    
        }
        
    }

    public void SetCharacter(LevelCharacter character)
    {
        currentCharacter = character;
        
        foreach (KeyValuePair<LevelCharacter,GameObject> pairs in charDictionary)
        {
            // A character with no entry still becomes current but hides every object, and the
            // key-checked calls below then do nothing.
            pairs.Value.SetActive(pairs.Key == character);
        }
    }

    public void SetAnimation(UICharacterAnimation.Type type)
    {
        if(charDictionary.ContainsKey(currentCharacter))
            charDictionary[currentCharacter].GetComponent<UICharacterAnimation>().SetAnimation(type);
    }

    public UICharacterAnimation.Type GetAnimation()
    {
        // With no registered current character, None is reported, so IsStressed and IsComboHappy
        // both return false.
        if (!charDictionary.ContainsKey(currentCharacter))
            return UICharacterAnimation.Type.None;

        return charDictionary[currentCharacter].GetComponent<UICharacterAnimation>()
            .GetCurrentAnimationState();
    }

    public void LockAnimation()
    {
        // Unlike most of the forwarders, this has no key check, so it throws KeyNotFoundException
        // when the current character has no entry; UnlockAnimation behaves the same way.
        charDictionary[currentCharacter].GetComponent<UICharacterAnimation>().Lock();
    }

    public void UnlockAnimation()
    {
        charDictionary[currentCharacter].GetComponent<UICharacterAnimation>().UnLock();
    }

    public void SetHolding(bool value)
    {
        if (charDictionary.ContainsKey(currentCharacter))
            charDictionary[currentCharacter].GetComponent<UICharacterAnimation>().isHolding(value);
    }

    public void SetWon(bool value)
    {
        if (charDictionary.ContainsKey(currentCharacter))
            charDictionary[currentCharacter].GetComponent<UICharacterAnimation>().isWon(value);
    }

    public void SetLost(bool value)
    {
        if (charDictionary.ContainsKey(currentCharacter))
            charDictionary[currentCharacter].GetComponent<UICharacterAnimation>().isLost(value);
    }

    public void SetMoveCount(int moveLeft)
    {
        if (charDictionary.ContainsKey(currentCharacter))
            charDictionary[currentCharacter].GetComponent<UICharacterAnimation>().MoveCount(moveLeft);
    }
}
