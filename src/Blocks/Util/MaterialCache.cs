/*
 * Shares one material per colour among callers through a static dictionary keyed by the exact
 * Color value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Blocks.Util {
	internal static class MaterialCache {
		private static Dictionary<Color, Material> materialCache = new Dictionary<Color, Material> ();
	
		public static Material GetMaterialForColor (Color color, Material baseMaterial) {
			if (materialCache.ContainsKey (color)) {
				return materialCache [color];
			}
			else {
				// On a miss, the material object passed in is itself tinted and stored, so later
				// lookups with this colour return that same object.
				baseMaterial.color = color;
				materialCache.Add (color, baseMaterial);
				return baseMaterial;
			}
		}
	}
}
