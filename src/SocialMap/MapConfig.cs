/*
 * Describes every map section, in order from index 0 at the bottom upward, by type, height and an
 * id passed to its constructor. Map looks entries up by index to build sections and place each
 * above or below its neighbour using its height. An index missing from the table marks an end of
 * the map, where loading stops and scrolling is clamped.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SocialMap {

    class MapConfig {
        public class MapEntry {
            public ComponentType CType;
            public float Height;
            public int Index;

            public int GateId;

            public int MapPartId;

            /// <summary>
            /// The parameter becomes GateId for a gate and MapPartId for a map part. For
            /// COMING_SOON it is ignored, and both ids stay 0.
            /// </summary>
            public MapEntry(int index, float height, ComponentType type, int parameter = -1) {
                this.Index = index;
                this.Height = height;
                this.CType = type;

                if(type == ComponentType.GATE) {
                    this.GateId = parameter;
                } else if(type == ComponentType.MAP_PART) {
                    this.MapPartId = parameter;
                }
            }
        }

        public const float HEIGHT_GATE = 3.6f;

        /// <summary>
        /// Each key must equal its entry's Index, since Map looks sections up by key but creates
        /// and places them from the entry's own Index and Height. Indexes below 0 or above 13 have
        /// no entry, so those are the map's ends.
        /// </summary>
        public static Dictionary<int, MapEntry> MapData = new Dictionary<int, MapEntry> () {
            {0, new MapEntry(0, 5.527f, ComponentType.MAP_PART, 0)},
            {1, new MapEntry(1, 19.49f, ComponentType.MAP_PART, 1)},
            {2, new MapEntry(2, 5.38f, ComponentType.GATE, 21)},
            {3, new MapEntry(3, 19.47f, ComponentType.MAP_PART, 2)},
            {4, new MapEntry(4, 5.38f, ComponentType.GATE, 41)},
            {5, new MapEntry(5, 20.00f, ComponentType.MAP_PART, 3)},
            {6, new MapEntry(6, 5.38f, ComponentType.GATE, 61)},
            {7, new MapEntry(7, 20.01f, ComponentType.MAP_PART, 4)},
            {8, new MapEntry(8, 5.38f, ComponentType.GATE, 81)},
            {9, new MapEntry(9, 19.32f, ComponentType.MAP_PART, 5)},
            {10, new MapEntry(10, 5.38f, ComponentType.GATE, 101)},
            {11, new MapEntry(11, 19.29f, ComponentType.MAP_PART, 6)},
            {12, new MapEntry(12, 5.38f, ComponentType.GATE, 121)},
            {13, new MapEntry(13, 9.54f, ComponentType.COMING_SOON)}
        };
    }
}
