/*
 * Maps numeric block ids to their Data records. Each key equals the id passed to its Data, so a
 * lookup by key returns the matching record. The ids are grouped into ranges: colours below 100,
 * bombs from 100, durable blocks from 200, fruit from 300.
 */
using System.Collections.Generic;

namespace Blocks
{
    public class Blocks
    {
		/// <summary>
		/// Duplicate keys in this initializer would throw during static initialization, so every
		/// new id must be unique.
		/// </summary>
		public static Dictionary<int, Data> blockDict = new Dictionary<int, Data>() {
            {0, new Data(0, Type.EMPTY)},

            {1, new Data(1, Type.RANDOM_COLOR)},
            {2, new Data(2, Type.YELLOW)},
            {3, new Data(3, Type.LIME)},
            {4, new Data(4, Type.TEAL)},
            {5, new Data(5, Type.GREEN)},
            {6, new Data(6, Type.ORANGE)},
            {7, new Data(7, Type.RED)},
            {8, new Data(8, Type.CYAN)},
            {9, new Data(9, Type.BLUE)},
            {10, new Data(10, Type.PURPLE)},

            {100, new Data(100, Type.BOMB_AREA)},
			{101, new Data(101, Type.BOMB_HORIZONTAL)},
			{102, new Data(102, Type.BOMB_VERTICAL)},
			{103, new Data(103, Type.BOMB_CROSS)},
			{104, new Data(104, Type.BOMB_SPREAD)},
			{105, new Data(105, Type.BOMB_NUKE)},
	
			{200, new Data(200, Type.DURABLE1)},
            {201, new Data(201, Type.DURABLE2)},
            {202, new Data(202, Type.DURABLE3)},

            {300, new Data(300, Type.APPLE)},
			{301, new Data(301, Type.APPLE_ICE_3)},
			{306, new Data(306, Type.APPLE_ICE_2)},
			{304, new Data(304, Type.APPLE_ICE_1)},
			
			{302, new Data(302, Type.CARROT)},
            {303, new Data(303, Type.CARROT_ICE_3)},
			{307, new Data(307, Type.CARROT_ICE_2)},
			{305, new Data(305, Type.CARROT_ICE_1)},
		};
    }
}
