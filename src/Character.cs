/*
 * Sets the Animator's Idle trigger at random intervals, and Trigger sets Click and plays a
 * positive character sound.
 */
using System;
using UnityEngine;
using com.brataren.audio;

public class Character : MonoBehaviour {
	
	private float timeSince = 0f;
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		timeSince += Time.deltaTime;
		// The threshold is redrawn every frame, so any value from 8 to 12 seconds can end the
		// wait. Only about a quarter of expiries fire Idle, but the timer always resets.
		if (timeSince >= UnityEngine.Random.Range(0.8f, 1.2f) * 10f) {
			if(UnityEngine.Random.Range(0f, 1f) >= 0.75f) {
				GetComponent<Animator>().SetTrigger("Idle");
			}
			timeSince = 0f;
		}
	}
	
	public void Trigger() {
		GetComponent<Animator>().SetTrigger("Click");
		Locator.GetAudio().PlayEffect(Effect.SFX_CHARACTER_POSITIVE);
	}
}
