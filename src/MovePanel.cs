/*
 * Holds one text label and lets callers replace its content.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovePanel : MonoBehaviour
{
    public Text ContenText;

    public void SetText(string value)
    {
        ContenText.text = value;
    }
}
