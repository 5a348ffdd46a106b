/*
 * Turns vertical mouse or touch drags into smoothed map scrolling and treats short presses as taps
 * on map objects. Update measures the drag each frame into lastDiff and lets it decay after
 * release, so the map coasts. lastDiff feeds accumulatedY, which move hands out in portions to the
 * callback set by AddOnMovement. The distance scrolled since the press decides whether a release
 * is a tap, and a tap raycasts from the main camera to a Knob, a gate knob or a character.
 */
using UnityEngine;
using System;

namespace SocialMap {
internal class Controller : MonoBehaviour {
  /// <summary>
  /// A drag across the whole screen height in one frame gives lastDiff 20.
  /// </summary>
  private const float POWER = 20f;
  /// <summary>
  /// Also serves as the raycast's maximum distance.
  /// </summary>
  private const float SPD = 100f;

  private const float FRICTION = 3.5f;

  private const float LAST_DIFF_MARGIN = 0.005f;

  private const float MOVEMENT_MARGIN_BEFORE_CLICK = 1f;

  private Action<float> onMove;

  public Controller() : base() {
  }
  public void AddOnMovement(Action<float> onMove) {
    // Only one listener is kept; a later call replaces it.
    this.onMove = onMove;
  }
  
  
  private bool dragging;
  private Vector3 dragStart;
  private float accumulatedY;

  private float lastDiff;

  private float lastTotalMovement;

  private void Update() {
    if(! this.dragging) {
      // Presses that start over UI do not begin a drag.
      if(Input.GetMouseButtonDown(0) && !UIRaycastUtil.isPointerOverUI(Input.mousePosition)) {
        this.dragStart = Input.mousePosition;
        this.dragging = true;
        this.lastTotalMovement = 0f;
      }
      this.lastDiff = Mathf.Lerp(this.lastDiff, 0f, Time.deltaTime * FRICTION);
      // Snapping small values to zero ends the coasting instead of letting it shrink forever.
      if(this.lastDiff < 0.1f && this.lastDiff > -0.1f)
      {
        this.lastDiff = 0f;
      }
    }
    else {
      // Example: a 54 px move on a 1080 px tall screen gives 0.05 * 20 = 1.0.
      this.lastDiff = (Input.mousePosition.y - this.dragStart.y) / Screen.height * POWER;
      // Resetting the start point makes each frame measure only that frame's movement.
      this.dragStart = Input.mousePosition;
      if(Input.GetMouseButtonUp(0)) {
        this.dragging = false;
      }
    }
    
    if(this.lastDiff != 0f) {
      this.accumulatedY += this.lastDiff;
      this.move();
    }
    // A release counts as a tap only while total scrolled distance since the press stays under
    // MOVEMENT_MARGIN_BEFORE_CLICK.
    if(this.lastTotalMovement < MOVEMENT_MARGIN_BEFORE_CLICK) {
      if(Input.GetMouseButtonUp(0))
      {
        // Pending scroll is dropped so that a tap does not move the map.
        accumulatedY = 0;
        if(UIRaycastUtil.isPointerOverUI(Input.mousePosition))
        {
          return;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, SPD)) {
          Knob knob = hit.transform.gameObject.GetComponent<Knob>();
          if(knob != null) {
            // A disabled knob takes the tap without reacting.
            if(knob.IsEnabled()) {
              knob.OnClick();
            }
          }
          else {
            Gate.GateKnob gate = hit.transform.gameObject.GetComponent<Gate.GateKnob>();
            if(gate != null)
            {
              if(gate.IsEnabled())
              {
                gate.OnClick();
              }
            }
            Character character = hit.transform.gameObject.GetComponent<Character>();
            if(character != null)
            {
              character.Trigger();
            }
          }
        }
      }
    }
  }
  private void move() {
    // Lerp clamps its factor to 1, so with deltaTime of 0.01 or more the whole pending amount is
    // emitted; at deltaTime 0.005, half of it is.
    float move = Mathf.Lerp(0f, this.accumulatedY, Time.deltaTime * SPD);
    if(this.onMove != null) {
      this.onMove(move);
    }
    this.lastTotalMovement += Mathf.Abs(move);
    this.accumulatedY -= move;
  }
}
}
