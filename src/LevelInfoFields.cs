/*
 * Groups the level-info panel's controls as public fields, so editor code can fill the containers
 * and read the move count and the three star fields; it has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoFields : MonoBehaviour
{
    public Button addModeButton;

    public RectTransform boostContainer;
    public RectTransform characterContainer;
    public RectTransform themeContainer;
    public RectTransform modeContentTransform;

    public InputField moveInput;

    public RectTransform secondWindContainer;
    public InputField starInputOne;
    public InputField starInputThree;
    public InputField starInputTwo;
}
