/*
 * Holds the boosters offered for a level. When the player confirms, it runs each picked booster in
 * list order and adds up their delays. The constructor stores the caller's list itself, so
 * removing None also changes the caller's list.
 */
using System.Collections.Generic;
using Boosters.Implementation;
using UnityEngine;

namespace Boosters
{
	internal class BoosterController
	{
		private List<BoosterType> types;
		private Board board;
		public BoosterController(Board board, List<BoosterType> types)
		{
			this.board = board;
			this.types = types;
			
			if (types.Contains(BoosterType.None))
			{
				// Remove drops only the first None entry; a duplicate None would stay in the list.
				types.Remove(BoosterType.None);
			}
		}
		
		public bool IsAvailable()
		{
            return types.Count > 0;
		}
		
#region Selected State Handler
		public List<BoosterType> GetBoosterTypes()
		{
			return types;
		}
		
		/// <summary>
		/// The board is refreshed even when use is false. The returned delay is a sum, so picking
		/// bombs plus moves gives 2 + 0 = 2 seconds.
		/// </summary>
		public float ChooseBooster(bool use, List<BoosterType> picked)
		{
			float delay = 0;
			if (use)
			{
				Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_BOOSTER_USE);
				
				for (int i = 0; i < picked.Count; i++)
				{
					Booster booster = BoosterFactory.GetBooster(board, picked[i]);
					booster.Execute();
					delay += booster.GetDelay();
				}
			}
			
			board.UpdateBoard();
			return delay;
		}
		#endregion

	}//class BoosterController
}//namespace
