/*
 * Audio service that forwards scene changes to a music controller and effect requests to an effect
 * controller. Both are created in Start, which must run before any other call.
 */
using UnityEngine;

namespace com.brataren.audio {
		internal class AudioProvider : Audio, Provider {

				MusicController music;
				EffectController sfx;

				public void Start() {
						music = new MusicController ();
						sfx = new EffectController();
				}

				public void Destroy() {
						music.Destroy ();
						sfx.Destroy ();
				}

				public void SetScene(Scene scene) {
						music.SetScene (scene);
				}

				public void PlayEffect(Effect effect) {
						sfx.PlayEffect (effect);
				}

		}

}
