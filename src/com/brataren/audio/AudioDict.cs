/*
 * Lazily loaded registry of music and sound-effect clips, whose public fields are filled on the
 * Prefabs/AudioDict prefab. The static lookups create one instance from that prefab on first use,
 * then map a scene or effect to a clip. Array fields hold variants, and each lookup of one picks a
 * variant at random; single-clip fields are returned as they are. Unmatched scenes or effects log
 * an error and return null, so callers must accept a null clip.
 */
using UnityEngine;

namespace com.brataren.audio {
	internal class AudioDict : MonoBehaviour {

		public AudioClip MUSIC_MAP;
		public AudioClip MUSIC_LOSE;
		/// <summary>
		/// Game tracks; one is drawn per request, with no immediate repeat once a track has played.
		/// </summary>
		public AudioClip[] MUSIC_GAME;

		/// <summary>
		/// Array fields like this are sampled uniformly. Random.Range with int bounds excludes the
		/// upper bound, so three clips give index 0, 1 or 2.
		/// </summary>
		public AudioClip[] SFX_PACKAGE;
		public AudioClip[] SFX_LINE_COMPLETE;
		public AudioClip[] SFX_LINE_WATER;
		public AudioClip SFX_MOVE_FAIL, SFX_MOVE_SUCCESS;

		public AudioClip SFX_NEWBATCH, SFX_APPLE_COLLECT, SFX_CARROT_COLLECT;
		public AudioClip[] SFX_FRUIT_FLY;
		public AudioClip[] SFX_ICE_BREAK;
		public AudioClip SFX_ICE_CRACK2, SFX_ICE_CRACK1;
		public AudioClip[] SFX_CHARACTER_NEGATIVE, SFX_CHARACTER_POSITIVE;
		public AudioClip SFX_STAR1, SFX_STAR2, SFX_STAR3;
		public AudioClip[] SFX_STONE_BREAK;
		public AudioClip SFX_STONE_CRACK1, SFX_STONE_CRACK2;
		public AudioClip SFX_CHARACHTER_PANIC;
		public AudioClip SFX_ENDGAME_BONUS, SFX_ENDGAME_LAST_BONUS;
		public AudioClip SFX_VICTORY_STAR1, SFX_VICTORY_STAR2, SFX_VICTORY_STAR3, SFX_VICTORY_EFFECT;
		public AudioClip[] SFX_BOOSTER_USE;
		public AudioClip SFX_VICTORY;
		public AudioClip SFX_UI_BTN_GENERIC, SFX_SECONDWIND_POPUP;
		public AudioClip[] SFX_DRIP;
		public AudioClip[] SFX_CHARACTER_SPEAK;
		public AudioClip[] SFX_SPECIAL_SPAWN;
		public AudioClip SFX_RAINBOW_1, SFX_RAINBOW_2;
		public AudioClip SFX_BASKET;
		public AudioClip[] SFX_BUTTON_APPEAR;
		public AudioClip SFX_POPUP_APPEAR;
		public AudioClip SFX_LOADING_OPEN;
		public AudioClip SFX_LOADING_CLOSE;
		public AudioClip SFX_WIN_COUNTDOWN;

		/// <summary>
		/// Remembers the last game track handed out, so the next GAME request can skip it.
		/// </summary>
		private AudioClip lastPlayedMusicGame;

		/// <summary>
		/// Cached component of the spawned prefab, shared by all static lookups.
		/// </summary>
		private static AudioDict instance = null;

		public static AudioClip GetMusicClip (Scene scene) {

			// Makes the prefab exist before the switch, although each case also calls getInstance.
			getInstance ();

			switch (scene) {
			case Scene.MAP: return getInstance().MUSIC_MAP; 
			case Scene.LOSE: return getInstance().MUSIC_LOSE;
			// Game music is drawn at random. After the first pick, draws from more than one clip
			// repeat until the clip differs from the previous one, so the same game track never
			// plays twice in a row.
			case Scene.GAME:
				AudioClip game; 
				// With no previous pick, or with a single track, the redraw loop is skipped; with
				// one track, that track is returned every time.
				if (getInstance ().lastPlayedMusicGame != null && getInstance ().MUSIC_GAME.Length > 1) {
					while (true) {
						// With tracks A, B and C and A played last, draws of A are rejected until
						// B or C comes up; each draw succeeds with a chance of 2 in 3.
						game = getInstance ().MUSIC_GAME [Random.Range (0, getInstance ().MUSIC_GAME.Length)];
						if (game != getInstance ().lastPlayedMusicGame) {
							getInstance ().lastPlayedMusicGame = game;
							return game;
						}
					}
				} else {
					getInstance ().lastPlayedMusicGame = getInstance ().MUSIC_GAME [Random.Range (0, getInstance ().MUSIC_GAME.Length)];
					return getInstance ().lastPlayedMusicGame;
				}
			default:
				// Only MAP, LOSE and GAME have music, so any other scene reaches this branch.
				Debug.LogError ("Scene not matched with a clip.");
				return null;
			}

		}

		/// <summary>
		/// Unlike GetMusicClip, this creates the instance lazily, through the first getInstance
		/// call inside the matched case.
		/// </summary>
		public static AudioClip GetEffectClip (Effect effect){

			switch (effect) {
			case Effect.SFX_VICTORY_EFFECT: return getInstance().SFX_VICTORY_EFFECT;
			case Effect.SFX_PACKAGE: return getInstance().SFX_PACKAGE[Random.Range(0, getInstance().SFX_PACKAGE.Length)];
			case Effect.SFX_LINE_COMPLETE: return getInstance().SFX_LINE_COMPLETE[Random.Range(0, getInstance().SFX_LINE_COMPLETE.Length)];
			case Effect.SFX_LINE_WATER: return getInstance().SFX_LINE_WATER[Random.Range(0, getInstance().SFX_LINE_WATER.Length)];
			case Effect.SFX_MOVE_FAIL: return getInstance().SFX_MOVE_FAIL;
			case Effect.SFX_MOVE_SUCCESS: return getInstance().SFX_MOVE_SUCCESS;
			case Effect.SFX_NEWBATCH: return getInstance().SFX_NEWBATCH;
			case Effect.SFX_APPLE_COLLECT: return getInstance().SFX_APPLE_COLLECT;
			case Effect.SFX_CARROT_COLLECT: return getInstance().SFX_CARROT_COLLECT;
			case Effect.SFX_FRUIT_FLY: return getInstance().SFX_FRUIT_FLY[Random.Range(0, getInstance().SFX_FRUIT_FLY.Length)];
			case Effect.SFX_ICE_BREAK: return getInstance().SFX_ICE_BREAK[Random.Range(0, getInstance().SFX_ICE_BREAK.Length)];
			case Effect.SFX_ICE_CRACK2: return getInstance().SFX_ICE_CRACK2;
			case Effect.SFX_ICE_CRACK1: return getInstance().SFX_ICE_CRACK1;
			case Effect.SFX_CHARACTER_NEGATIVE: return getInstance().SFX_CHARACTER_NEGATIVE[Random.Range(0, getInstance().SFX_CHARACTER_NEGATIVE.Length)];
			case Effect.SFX_CHARACTER_POSITIVE: return getInstance().SFX_CHARACTER_POSITIVE[Random.Range(0, getInstance().SFX_CHARACTER_POSITIVE.Length)];
			case Effect.SFX_STAR1: return getInstance().SFX_STAR1;
			case Effect.SFX_STAR2: return getInstance().SFX_STAR2;
			case Effect.SFX_STAR3: return getInstance().SFX_STAR3;
			case Effect.SFX_STONE_BREAK: return getInstance().SFX_STONE_BREAK[Random.Range(0, getInstance().SFX_STONE_BREAK.Length)];
			case Effect.SFX_STONE_CRACK1: return getInstance().SFX_STONE_CRACK1;
			case Effect.SFX_STONE_CRACK2: return getInstance().SFX_STONE_CRACK2;
			case Effect.SFX_CHARACHTER_PANIC: return getInstance().SFX_CHARACHTER_PANIC;
			case Effect.SFX_ENDGAME_BONUS: return getInstance().SFX_ENDGAME_BONUS;
			case Effect.SFX_ENDGAME_LAST_BONUS: return getInstance().SFX_ENDGAME_LAST_BONUS;
			case Effect.SFX_VICTORY_STAR1: return getInstance().SFX_VICTORY_STAR1;
			case Effect.SFX_VICTORY_STAR2: return getInstance().SFX_VICTORY_STAR2;
			case Effect.SFX_VICTORY_STAR3: return getInstance().SFX_VICTORY_STAR3;
			case Effect.SFX_BOOSTER_USE: return getInstance().SFX_BOOSTER_USE[Random.Range(0, getInstance().SFX_BOOSTER_USE.Length)];
			case Effect.SFX_VICTORY: return getInstance().SFX_VICTORY;
			case Effect.SFX_UI_BTN_GENERIC: return getInstance().SFX_UI_BTN_GENERIC;
			case Effect.SFX_SECONDWIND_POPUP: return getInstance().SFX_SECONDWIND_POPUP;
			case Effect.SFX_DRIP: return getInstance().SFX_DRIP[Random.Range(0, getInstance().SFX_DRIP.Length)];
			case Effect.SFX_CHARACTER_SPEAK: return getInstance().SFX_CHARACTER_SPEAK[Random.Range(0, getInstance().SFX_CHARACTER_SPEAK.Length)];
			case Effect.SFX_SPECIAL_SPAWN: return getInstance().SFX_SPECIAL_SPAWN[Random.Range(0, getInstance().SFX_SPECIAL_SPAWN.Length)];
			case Effect.SFX_RAINBOW_1: return getInstance().SFX_RAINBOW_1;
			case Effect.SFX_RAINBOW_2: return getInstance().SFX_RAINBOW_2;
			case Effect.SFX_BASKET: return getInstance().SFX_BASKET;
			case Effect.SFX_BUTTON_APPEAR: return getInstance().SFX_BUTTON_APPEAR[Random.Range(0, getInstance().SFX_BUTTON_APPEAR.Length)];
			case Effect.SFX_POPUP_APPEAR: return getInstance().SFX_POPUP_APPEAR;
			case Effect.SFX_LOADING_OPEN: return getInstance().SFX_LOADING_OPEN;
			case Effect.SFX_LOADING_CLOSE: return getInstance().SFX_LOADING_CLOSE;
			case Effect.SFX_WIN_COUNTDOWN: return getInstance().SFX_WIN_COUNTDOWN;
			default:
				// Each listed Effect maps to the field of the same name, so a new effect needs
				// both a case here and a field filled on the prefab.
				Debug.LogError ("Effect not matched with a clip.");
				return null;
			}

		}

		/// <summary>
		/// Returns the cached instance; otherwise it instantiates the prefab at the origin, renames
		/// it and caches its AudioDict component. Unity's overloaded != treats a destroyed object
		/// as null. So if the spawned object is destroyed, the next lookup spawns a fresh copy and
		/// the last game track is forgotten.
		/// </summary>
		private static AudioDict getInstance () {
			if (instance != null) {
				return instance;
			} else {
				GameObject go = (GameObject)Instantiate (Resources.Load ("Prefabs/AudioDict"), Vector3.zero, Quaternion.identity);
				go.name = "AudioDictionary";
				instance = go.GetComponent<AudioDict> ();
				return instance;
			}
		}

	}

}
