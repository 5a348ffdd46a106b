using UnityEngine;

namespace com.brataren.audio {
		/// <summary>
		/// Plays sound effects through a few sources in turn, so a new effect does not cut off the
		/// ones still playing.
		/// </summary>
		internal class EffectPlayer : MonoBehaviour {

				private const int SOURCE_COUNT = 4;

				private AudioSource[] sources;
				private int next;

				public static EffectPlayer NewPlayer() {
						GameObject container = new GameObject ("EffectPlayer");
						EffectPlayer player = container.AddComponent<EffectPlayer> ();
						player.sources = new AudioSource[SOURCE_COUNT];
						for (int i = 0; i < SOURCE_COUNT; i++) {
								player.sources [i] = container.AddComponent<AudioSource> ();
						}
						return player;
				}

				public void PlayEffect(Effect effect) {
						AudioSource source = sources [next];
						next = (next + 1) % SOURCE_COUNT;
						source.clip = AudioDict.GetEffectClip (effect);
						source.Play ();
				}

		}

}
