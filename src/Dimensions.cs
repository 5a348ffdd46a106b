/*
 * MonoBehaviour that only exposes two InputField references, hInput and wInput, and has no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dimensions : MonoBehaviour
{
    public InputField hInput;
    public InputField wInput;
}
