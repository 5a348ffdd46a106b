/*
 * Spell that asks the grid for count random priority blocks. For each block it publishes a
 * particle-path effect request from the spell's own cell to that block. When each effect
 * completes, a cross bomb is placed on that block. Init must run before Execute, because it
 * supplies the board, the grid and the source coordinates.
 */
#pragma warning disable 168
#pragma warning disable 219
using System;
using System.Collections.Generic;
using UnityEngine;

class PlaceRandomBomb : Spell {
	GridBlock[][] grid;
	int x;
	int y;
	Board board;
	int count;
	
	public PlaceRandomBomb(int count) {
		this.count = count;
	}
	
	public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
		board = aBoard;
		grid = currentGrid;
		x = aX;
		y = aY;
	}
	
	public void Execute() {
		
		List<GridBlock> randomGridBlocks = board.GetGrid().GetRandomFullPriorityGridBlocks(count);
		GridBlock sourceBlock = grid[y][x];
		
		MessageBus bus = sourceBlock.GetGrid().GetBoard().GetMessageBus();
		
		foreach(GridBlock block in randomGridBlocks) {
			// The coordinates are declared inside the loop, so each completion callback captures
			// its own target block.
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
	
	/// <summary>
	/// Always returns PLACE_CROSS_BOMB.
	/// </summary>
	private SpellType getRandomPlacementSpell() {
		return SpellType.PLACE_CROSS_BOMB;
	}
}
