/*
 * Writes a header string and a level id into the two labels of a popup header.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpLevelHeader : MonoBehaviour
{
    public Text LevelHeaderTextfield;
    public Text LevelNumberTextfield;

    public void SetView(string header, string levelId)
    {
        LevelHeaderTextfield.text = header;
        LevelNumberTextfield.text = levelId;
    }
}
