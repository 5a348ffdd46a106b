/*
 * Plays sound effects through one effect player while tracking the SFX setting. It reads the
 * current state at construction, follows changes through a settings listener, and drops effects
 * while the setting is off.
 */
using UnityEngine;

namespace com.brataren.audio {
		internal class EffectController {

				private EffectPlayer player; 
				private bool isSFXOn = true;

				public EffectController() {
						player = EffectPlayer.NewPlayer ();
						isSFXOn = Locator.GetSettings ().GetCurrentSFXState();
						Locator.GetSettings ().AddSFXStateListener (onSFXSettingsChanged);
				}

				public void PlayEffect(Effect effect) {
						if (isSFXOn) {
								player.PlayEffect (effect);
						}
				}

				private void onSFXSettingsChanged(bool status) {
						isSFXOn = status;
				}

				public void Destroy() {
						Locator.GetSettings ().RemoveSFXStateListener (onSFXSettingsChanged);
				}

		}

}
