/*
 * Marks a scene position where Knob.DrawKnob builds the marker for LEVEL_ID.
 */
using UnityEngine;

internal class KnobPlaceholder : MonoBehaviour {
  public int LEVEL_ID = 1;
}
