/*
 * Looping music source for one scene, which fades in after Init and fades out and destroys itself
 * after Kill. NewPlayer builds the object silent and non-positional, and coroutines drive its
 * volume frame by frame.
 */
using UnityEngine;
using System.Collections;

namespace com.brataren.audio {

		internal class MusicPlayer : MonoBehaviour {

				private const float CROSSFADE_DURATION = 0.5f;

				private AudioSource audio;
				/// <summary>
				/// Set by Kill, so a running fade-in stops and does not snap the volume back to 1.
				/// </summary>
				private bool killInProgress;


				public static MusicPlayer NewPlayer(Scene scene) {
						GameObject container = new GameObject ("MusicPlayer: " + scene.ToString ());
						MusicPlayer player = container.AddComponent<MusicPlayer> ();
						player.audio = container.AddComponent<AudioSource> ();
						player.audio.clip = AudioDict.GetMusicClip (scene);
						player.audio.dopplerLevel = 0f;
						player.audio.panLevel = 0f;
						player.audio.spread = 360f;
						player.audio.minDistance = 0f;
						player.audio.maxDistance = 1000f;
						player.audio.rolloffMode = AudioRolloffMode.Custom;
						player.audio.volume = 0f;
						player.audio.loop = true;
						return player;
				}

				public void Init() {
						StartCoroutine (FadeIn ());
				}

				public void Kill() {
						killInProgress = true;
						StartCoroutine (FadeOutAndDestroy ());
				}

				private IEnumerator FadeIn() {
						audio.Play ();
						do {
								// Each frame closes a fixed fraction of the gap rather than taking
								// a fixed step. At 60 fps the fraction is about 1/30, so reaching
								// 0.995 takes about 156 frames, roughly 2.6 seconds; the fade-out
								// to 0.005 takes as long.
								audio.volume = Mathf.Lerp (audio.volume, 1f, Time.deltaTime / CROSSFADE_DURATION);
								yield return null;
						} while (audio.volume < 0.995f && !killInProgress);
						if (!killInProgress) {
								audio.volume = 1f;
						}
				}

				private IEnumerator FadeOutAndDestroy() {
						do {
								audio.volume = Mathf.Lerp (audio.volume, 0f, Time.deltaTime / CROSSFADE_DURATION);
								yield return null;
						} while (audio.volume > 0.005f);
						audio.Stop ();
						UnityEngine.GameObject.Destroy (this.audio);
						UnityEngine.GameObject.Destroy (this.gameObject);
				}

		}

}
