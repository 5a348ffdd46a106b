// Stands in for Unity's audio types: they keep what is set; nothing is played.
namespace UnityEngine {
	public enum AudioRolloffMode { Custom }

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, dopplerLevel = 1, panLevel = 1, spread, minDistance = 1, maxDistance = 500;
		public bool loop;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
