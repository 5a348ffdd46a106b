/*
 * Spell that plays a basket sound, then sends one particle path from its own cell to each of
 * several random priority blocks. When each effect completes, a randomly chosen bomb spell is
 * placed on that block. The number of bombs grows with the grid size. Init must run before
 * Execute.
 */
#pragma warning disable 168
#pragma warning disable 219
using System;
using System.Collections.Generic;
using UnityEngine;
using com.brataren.audio;

class SpreadBombs : Spell {
	GridBlock[][] grid;
	int x;
	int y;
	Board board;
	
	public SpreadBombs() {
	}
	
	public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
		board = aBoard;
		grid = currentGrid;
		x = aX;
		y = aY;
	}
	
	public void Execute() {
		
		int bombCount = getBombCount();
		
		Locator.GetAudio().PlayEffect(Effect.SFX_BASKET);
		
		List<GridBlock> randomGridBlocks = board.GetGrid().GetRandomFullPriorityGridBlocks(bombCount);
		GridBlock sourceBlock = grid[y][x];
		
		MessageBus bus = sourceBlock.GetGrid().GetBoard().GetMessageBus();
		
		foreach(GridBlock block in randomGridBlocks) {
			// The coordinates are declared inside the loop, so each completion callback places its
			// bomb on its own block.
			int tempX = block.GetX();
			int tempY = block.GetY();
			
			requestParticlePath(bus, sourceBlock.gameObject.transform.position, grid[tempY][tempX].gameObject.transform.position, () => {
				board.PlaceSpell(getRandomPlacementSpell(), tempX, tempY, true);
			});
		}
	}
	
	private void requestParticlePath(MessageBus bus, Vector3 startPos, Vector3 targetPos, Action onComplete) {
		bus.Publish(new MessageBus.Event(MessageBus.Topic.EFFECTS_REQUEST,
			this, new Dictionary<string, object>() {
			{ "request", new Effects.EffectRequest( 
						Effects.EffectType.PARTICLE_PATH, true, 0f, this, new Dictionary<string, object>() {
						{ "position", startPos },
						{ "targetPosition", targetPos }
					}, onComplete)
			}
		}));
	}
	
	private SpellType getRandomPlacementSpell() {
		// The integer Range(0, 101) yields 0 to 100. Area, horizontal and vertical bombs each get
		// 25 of those 101 values, and the cross bomb gets the remaining 26.
		int rand = UnityEngine.Random.Range(0, 101);
		if(rand < 25) {
			return SpellType.PLACE_AREA_BOMB;
		} else if(rand < 50) {
			return SpellType.PLACE_HORIZONTAL_BOMB;
		} else if(rand < 75) {
			return SpellType.PLACE_VERTICAL_BOMB;
		} 
		return SpellType.PLACE_CROSS_BOMB;
	}
	
	private int getBombCount() {
		GridBlock[][] grid = board.GetGrid().GetGridBlocks();
		// The tile count multiplies the row count by the first row's length.
		int tileCount = grid.Length * grid[0].Length;
		// The count is one bomb per full 20 tiles, plus one. For example, 9 rows of 8 make 72
		// tiles; 72 / 20 is integer division giving 3, so 4 bombs are placed.
		return Mathf.FloorToInt(tileCount / 20) + 1;
	}
}
