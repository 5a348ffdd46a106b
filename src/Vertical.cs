/*
 * Spell that hits every block in a vertical band. The band covers the columns within range of x,
 * across all rows, and each non-null cell with a block is hit after a 0.71 s delay. Init supplies
 * the grid and the origin cell and must run before Execute.
 */
#pragma warning disable 168
#pragma warning disable 219
using System.Collections.Generic;
using UnityEngine;

class Vertical : Spell {
	
	private GridBlock[][] grid;
	private int x;
	private int y;
	private int range = 1;
	
	public Vertical(int range) {
		this.range = range;
	}
	public void Init(SpellController aController, Board aBoard, GridBlock[][] currentGrid, int aX, int aY) {
		grid = currentGrid;
		x = aX;
		y = aY;
	}
	public void Execute() {
		// The band's column bounds come from Util's range helpers around x.
		int minX = Util.GetMinForRange(range, x);
		int maxX = Util.GetMaxForRange(range, x);
		MessageBus bus = grid[y][x].GetGrid().GetBoard().GetMessageBus();

		int up = 0;
		while (grid[0 + up][x] == null) {
			up = up + 1;
		}
		
		int down = 0;
		while (grid[(grid.Length - 1) - down][x] == null) {
			down = down + 1 ;
		}
		
		for (int i = 0; i < grid.Length; ++i) {
			for (int j = minX; j <= maxX; ++j) {
				// isValid checks each row's own length, so jagged rows and columns outside the
				// grid are skipped.
				if(isValid(j, i) && grid[i][j].HasBlock()) {
					// Each block is copied into a local inside the loop, so every delayed call
					// hits its own cell.
					GridBlock tempblock = grid[i][j];
					LeanTween.delayedCall(0.71f, () => {

						tempblock.Hit();
					});
				}
			}
		}
	}
	
	private bool isValid(int xToCheck, int yToCheck) {
		return (xToCheck > -1 && yToCheck > -1 && yToCheck < grid.Length && xToCheck < grid[yToCheck].Length && grid[yToCheck][xToCheck] != null);	  
	}

	private void requestParticlePath(MessageBus bus, Vector3 startPos, Vector3 targetPos) {
		bus.Publish(new MessageBus.Event(MessageBus.Topic.EFFECTS_REQUEST,
		                                 this, new Dictionary<string, object>() {
			{ "request", new Effects.EffectRequest( 
			 Effects.EffectType.PARTICLE_PATH, true, 0f, this, new Dictionary<string, object>() {
						{ "position", startPos },
						{ "targetPosition", targetPos }
					}, () => {
				})
			}
		}));
	}
}
