/*
 * Creates a BlockRenderer for a block type. RANDOM_COLOR is swapped for one of the nine concrete
 * colours in randomColorPool, each with equal odds.
 */
using System;
using System.Collections.Generic;
using Blocks.Renderers;

namespace Blocks.Util {
	internal static class RendererFactory {
		//randomColorPool excludes non-colored blocks.
		private static List<Type> randomColorPool = new List<Type>{
			Type.RED,
			Type.ORANGE,
			Type.YELLOW,
			Type.LIME,
			Type.GREEN,
			Type.TEAL,
			Type.CYAN,
			Type.BLUE,
			Type.PURPLE 
		};

		public static Renderer GetRenderer (Type type) {
			if (type == Type.RANDOM_COLOR) {
				return new BlockRenderer (getRandomColorType ());
			}

			return new BlockRenderer (type);
		}

		private static Type getRandomColorType () {
			// The int overload of Range excludes its maximum, so the index runs from 0 to Count -
			// 1.
			return randomColorPool [UnityEngine.Random.Range (0, randomColorPool.Count)];
		}
	}//RendererFactory
}//namespace
