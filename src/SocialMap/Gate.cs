/*
 * Map gate that shows an open or closed sprite according to the gating service. When the gate's id
 * equals the current level and the gate is still locked, it adds a clickable, wobbling lock knob.
 * The sprites are loaded once into statics on the first NewGate. Each live gate sits in a static
 * list so UpdateGates can re-evaluate all of them. When the gating service reports this gate
 * opened, the sprite switches to open and the knob is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocialMap {
	class Gate : MapComponent {
		private static Sprite lockedSprite;	
		private static Sprite unlockedSprite;
		private static Sprite lockSprite;
		
		private static bool isSet = false;
		private static readonly List<Gate> gates = new List<Gate>();

	    /// <summary>
	    /// Picks the three sprites by name from everything under Sprites/Map/Gate. Other names are
	    /// ignored, and a name that is not found leaves its field null.
	    /// </summary>
	    private static void setSprites() {
			Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/Map/Gate");
			foreach(Sprite sprite in sprites) {
	            switch(sprite.name) {
	            case "gate_close":
	                lockedSprite = sprite;
	                break;
	            case "gate_open":
	                unlockedSprite = sprite;
	                break;
	            case "lock":
	                lockSprite = sprite;
	                break;
                default:
                    break;
	            }
	        }
            isSet = true;
	    }
	    
	    private GameObject gateKnob;
	    private SpriteRenderer sRenderer;
	    private int gateId;
	    
		public static Gate NewGate(int index, float height, int gateId) {
			if(!isSet) {
	            setSprites();
	        }
	        
			GameObject obj = new GameObject("Gate");

			Gate g = obj.AddComponent<Gate>();
	        g.sRenderer = obj.AddComponent<SpriteRenderer>();
	        // Uses the same (BASE_SORT - index) * 10 ordering as MapPart so gates layer with the map.
	        g.sRenderer.sortingOrder = (Map.BASE_SORT - index) * 10;
	        g.sRenderer.sortingLayerName = "Map";
			g.height = height;
			g.index = index;
			g.gateId = gateId;
			g.setProgress();
	        
	        gates.Add(g);
			return g;
		}
		
		public static void UpdateGates() {
			foreach(var gate in gates) {
				gate.setProgress();
			}
		}
		
		private void setProgress() {
	        bool isUnlocked = Locator.GetGating().IsNotGatedOrGateUnlocked(gateId);
			// A gate that is still locked while the current level is past it is force-unlocked and
			// then queried again. For example, gateId 20 with current level 21 triggers
			// FORCEUNLOCK, but level 20 does not.
			if(!isUnlocked && Locator.GetLevelProgress().GetCurrentLevel() > gateId) {
				Locator.GetGating().RequestOpenGate(gateId, com.brataren.gating.GateUnlockMethod.FORCEUNLOCK);
				
				isUnlocked = Locator.GetGating().IsNotGatedOrGateUnlocked(gateId);
			}
	        if(isUnlocked) {
	            sRenderer.sprite = unlockedSprite;
	        } else {
	            sRenderer.sprite = lockedSprite;
	        }
	        // Any earlier knob is destroyed first, so repeated setProgress calls leave a single
	        // knob.
	        if(Locator.GetLevelProgress().GetCurrentLevel() == gateId && !isUnlocked) {
				if(gateKnob != null) {
					GameObject.Destroy(gateKnob);
					gateKnob = null;
				}
				gateKnob = new GameObject("Knob");
				gateKnob.transform.parent = gameObject.transform;
				gateKnob.transform.localPosition = new Vector3(0f, 0.97f, 0f);
				gateKnob.AddComponent<WobbleAnimation>();
				var renderer = gateKnob.AddComponent<SpriteRenderer>();
				renderer.sortingLayerName = "Map";
				renderer.sortingOrder = 10000;

	            renderer.sprite = lockSprite;
	            
	            var knob = gateKnob.AddComponent<GateKnob>();          
	            // The GateKnob component stores this gate's id, so a click on the knob reports
	            // which gate it belongs to.
	            gateKnob.AddComponent<BoxCollider>();
	            knob.gateId = gateId;

                Locator.GetGating().AddGateOpenListener(onGateOpened);
	        }
	    }
	    
	    /// <summary>
	    /// The parameter shadows the field. Only an event for this gate's own id changes the sprite
	    /// and removes the knob.
	    /// </summary>
	    private void onGateOpened(int gateId) {
	        if(gateId == this.gateId) {
	            if(sRenderer != null) {
	                sRenderer.sprite = unlockedSprite;
	            }
                Locator.GetGating().RemoveGateOpenListener(onGateOpened);
                GameObject.Destroy(gateKnob);
	        }
	    }
		
		public override void OnMove(float amount) { }
		
		/// <summary>
		/// Runs when the GameObject is destroyed, removing the gate from the static list and from
		/// the gate-open listeners.
		/// </summary>
		public void OnDestroy() {
			if(gates.Contains(this)) {
				gates.Remove(this);
			}
            Locator.GetGating().RemoveGateOpenListener(onGateOpened);
		}

        /// <summary>
        /// OnClick plays the button sound and sends GATECLICK with the gate id to the UI. It then
        /// pulses the knob: it shrinks to 0.75 scale over 0.16 s, then bounces back to full size
        /// over 0.32 s.
        /// </summary>
        public class GateKnob : MonoBehaviour {
			public int gateId;

            public bool IsEnabled()  {
                return true;
            }

            public void OnClick() {
                Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_UI_BTN_GENERIC);
                UICom.NotifyUI(GameEvent.GATECLICK, new Dictionary<string, object>() {
                    { "gateId", gateId }
                });
                LeanTween.scale(gameObject, Vector3.one * 0.75f, 0.16f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
                    LeanTween.scale(gameObject, Vector3.one, 0.32f).setEase(LeanTweenType.easeOutBounce).setOnComplete(() => {
                    });
                });
            }
        }
	}
}
