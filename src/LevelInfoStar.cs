/*
 * Shows a star as full or empty by toggling which of two objects is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelInfoStar : MonoBehaviour
{

    public GameObject fullStar;
    public GameObject emptyStar;

    public void SetFull(bool value)
    {
        fullStar.SetActive(value);
        emptyStar.SetActive(!value);
    }
}
