/*
 * Booster that places random bombs on prioritised cells and then hits each of those cells. Execute
 * fetches the cells and queues one timed placement per cell, each with a sound. It then queues a
 * single wait, after which every chosen cell receives HIT_SINGLE. The reported delay is a fixed
 * two seconds whatever the bomb count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Effects;

using Random = UnityEngine.Random;


namespace Boosters.Implementation
{
	internal class PlaceBombsBooster : Booster
	{
		private const float TIMER_BTW_BOMBS = 0.3f;
		private const float DELAY_BEFORE_EXPLOSION = 1.5f;
		
		private readonly Board board;
		
		public PlaceBombsBooster(Board board)
		{
			this.board = board;
		}
		
		public void Execute()
		{
			List<GridBlock> positions = board.GetGrid().GetRandomFullPriorityGridBlocks(getBombCount());
			
			foreach (var pos in positions)
			{
				// The coordinates are copied into locals so that each queued callback keeps the
				// position of its own cell.
				int tempX = pos.GetX();
				int tempY = pos.GetY();
				requestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, TIMER_BTW_BOMBS, null, () =>
				                                                                                         {
					Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_ENDGAME_BONUS);
					board.PlaceSpell(getRandomPlacementSpell(), tempX, tempY, true);
				});
			}
			
			requestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, DELAY_BEFORE_EXPLOSION, null, () =>
			{
				// Reuses the same positions list, so the hits land on exactly the cells chosen for
				// bomb placement.
				foreach (var pos in positions)
				{
					board.PlaceSpell(SpellType.HIT_SINGLE, pos.GetX(), pos.GetY(), true);
				}
			});
		}
		
		public float GetDelay()
		{
			return 2f;
		}
		
		/// <summary>
		/// Range(0, 101) yields 0–100: 0–24 give area, 25–49 horizontal, 50–74 vertical, and 75–100
		/// cross (26 of the 101 values).
		/// </summary>
		private SpellType getRandomPlacementSpell()
		{
			int random = UnityEngine.Random.Range(0, 101);
			
			if (random < 25)
			{
				return SpellType.PLACE_AREA_BOMB;
			}
			if (random < 50)
			{
				return SpellType.PLACE_HORIZONTAL_BOMB;
			}
			if (random < 75)
			{
				return SpellType.PLACE_VERTICAL_BOMB;
			}
			return SpellType.PLACE_CROSS_BOMB;
		}
		
		private void requestEffect(Effects.EffectType effect, bool parallel, float delay, Dictionary<string, object> parameters, Action onComplete)
		{
			board.GetMessageBus().Publish(new MessageBus.Event(
			                              	MessageBus.Topic.EFFECTS_REQUEST, this,
			                              	new Dictionary<string, object> {
			                              	{"request", new EffectRequest(effect, parallel, delay, this, parameters, onComplete) }}));
		}
		
		private int getBombCount()
		{
			GridBlock[][] grid = board.GetGrid().GetGridBlocks();
			// Reads grid[0], so the grid needs at least one row.
			int gridD = grid.Length * grid[0].Length;
			
			// The division is integer division before FloorToInt: an 8×9 board has 72 cells, 72 /
			// 20 = 3, plus 1 gives 4 bombs.
			return Mathf.FloorToInt(gridD/20 + 1);
		}
	}
}
