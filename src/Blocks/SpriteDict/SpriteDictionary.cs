/*
 * Creates a single sprite lookup object on demand from a Resources prefab and maps each SpriteType
 * value to a sprite assigned on that prefab. The first call to Instance loads and instantiates the
 * prefab and keeps its component in a static field, and later calls return that same component.
 * Destroy removes the object and clears the field, so the next Instance call builds a new copy.
 * GetSprite is a plain switch from enum value to the matching public field.
 */
using System;
using UnityEngine;
namespace Blocks.SpriteDict {

	internal class SpriteDictionary : MonoBehaviour {
		/// <summary>
		/// Path relative to a Resources folder; Instance loads it only when no cached component
		/// exists.
		/// </summary>
		private const string PREFAB_PATH = "Prefabs/SpriteDict";
		/// <summary>
		/// These sprites are assigned on the prefab; a field left unassigned makes GetSprite return
		/// null for its type.
		/// </summary>
		public Sprite RED;
		public Sprite ORANGE;
		public Sprite YELLOW;
		public Sprite LIME;
		public Sprite GREEN;
		public Sprite TEAL;
		public Sprite CYAN;
		public Sprite BLUE;
		public Sprite PURPLE;
		public Sprite BOMB_AREA;
		public Sprite BOMB_HORIZONTAL;
		public Sprite BOMB_VERTICAL;
		public Sprite BOMB_CROSS;
		public Sprite BOMB_SPREAD;
		public Sprite BOMB_NUKE;
		public Sprite DURABLE1;
		public Sprite DURABLE2;
		public Sprite DURABLE3;
		public Sprite APPLE;
		public Sprite APPLE_ICE_1;
		public Sprite APPLE_ICE_2;
		public Sprite APPLE_ICE_3;
		public Sprite CARROT;
		public Sprite CARROT_ICE_1;
		public Sprite CARROT_ICE_2;
		public Sprite CARROT_ICE_3;
		public Sprite SHADOW_BASIC;
		public Sprite SHADOW_ROUNDED;
		public Sprite SHADOW_NUKE;

		/// <summary>
		/// Null until the first Instance call, and null again after Destroy.
		/// </summary>
		private static SpriteDictionary _instance;

		public static SpriteDictionary Instance () {

			// Unity's overloaded == also reports a destroyed object as null, so an instance
			// destroyed elsewhere is replaced here by a fresh one.
			if (_instance == null) {
				GameObject go = (GameObject)Instantiate(Resources.Load(PREFAB_PATH), Vector3.zero, Quaternion.identity);
				_instance = go.GetComponent<SpriteDictionary>();
			}

			return _instance;
		}

		public static void Destroy () {
			if (_instance != null) {
				// Unity destroys the object at the end of the frame, but the field is cleared at
				// once, so a later Instance call in the same frame creates a new copy.
				UnityEngine.Object.Destroy(_instance.gameObject);
				_instance = null;
			}
		}

		/// <summary>
		/// NONE deliberately maps to null, so the caller gets no sprite; any enum value without a
		/// case throws instead.
		/// </summary>
		public Sprite GetSprite (SpriteType blockSpriteType) {
			switch (blockSpriteType) {
			case SpriteType.NONE:
				return null;
			case SpriteType.RED:
				return RED;
			case SpriteType.ORANGE:
				return ORANGE;
			case SpriteType.YELLOW:
				return YELLOW;
			case SpriteType.LIME:
				return LIME;
			case SpriteType.GREEN:
				return GREEN;
			case SpriteType.TEAL:
				return TEAL;
			case SpriteType.CYAN:
				return CYAN;
			case SpriteType.BLUE:
				return BLUE;
			case SpriteType.PURPLE:
				return PURPLE;
			case SpriteType.BOMB_AREA:
				return BOMB_AREA;
			case SpriteType.BOMB_HORIZONTAL:
				return BOMB_HORIZONTAL;
			case SpriteType.BOMB_VERTICAL:
				return BOMB_VERTICAL;
			case SpriteType.BOMB_CROSS:
				return BOMB_CROSS;
			case SpriteType.BOMB_SPREAD:
				return BOMB_SPREAD;
			case SpriteType.BOMB_NUKE:
				return BOMB_NUKE;
			case SpriteType.DURABLE1:
				return DURABLE1;
			case SpriteType.DURABLE2:
				return DURABLE2;
			case SpriteType.DURABLE3:
				return DURABLE3;
			case SpriteType.APPLE:
				return APPLE;
			case SpriteType.APPLE_ICE_1:
				return APPLE_ICE_1;
			case SpriteType.APPLE_ICE_2:
				return APPLE_ICE_2;
			case SpriteType.APPLE_ICE_3:
				return APPLE_ICE_3;
			case SpriteType.CARROT:
				return CARROT;
			case SpriteType.CARROT_ICE_1:
				return CARROT_ICE_1;
			case SpriteType.CARROT_ICE_2:
				return CARROT_ICE_2;
			case SpriteType.CARROT_ICE_3:
				return CARROT_ICE_3;
			case SpriteType.SHADOW_BASIC:
				return SHADOW_BASIC;
			case SpriteType.SHADOW_ROUNDED:
				return SHADOW_ROUNDED;
			case SpriteType.SHADOW_NUKE:
				return SHADOW_NUKE;
			default:
				throw new Exception ("Block Sprite not found in dictionary.");
			}
		}
	}
}
