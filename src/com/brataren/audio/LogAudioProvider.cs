/*
 * Audio service that plays nothing and only writes each start, effect request and scene change to
 * the Unity log.
 */
using UnityEngine;

namespace com.brataren.audio {
    internal class LogAudioProvider : Audio, Provider {

				public void Start() {
						Debug.Log ("LogAudioProvider starting.");
				}
        
				public void PlayEffect (Effect effect) {
						Debug.Log ("Audio Playback Requested: " + effect);
				}

				public void SetScene(Scene scene) {
						Debug.Log ("Scene changed to: " + scene);
				}

				public void Destroy() {}

    }
}
