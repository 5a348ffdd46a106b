/*
 * Runs the end-of-level bonus as soon as it is constructed, by publishing timed effect requests on
 * the board's message bus. On a win with moves left, each remaining move is spent in turn; the
 * last START_BOMBS_AT of them also send a particle to a random cell and place a random line bomb
 * there. If a bomb was already on the board or one was placed, an explosion pass follows, repeated
 * once if bombs still remain, and onComplete is queued after it. Otherwise onComplete is queued
 * after a fixed wait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Effects;

internal class BonusController
{
	/// <summary>
	/// Delays are in seconds. START_BOMBS_AT is how many of the final remaining moves turn into
	/// bombs.
	/// </summary>
	private const float TIMER_BTW_BOMBS = 0.3f;
	private const float TIMER_BTW_SCOREBUMP = 0.15f;
	private const float INITIAL_DELAY = 1.5f;
	private const float BEFORE_BONUS_DELAY = 1.5f;
	private const float DELAY_BEFORE_EXPLOSION = 2.4f;
	private const float DELAY_END = 0.6f;
	private const int START_BOMBS_AT = 10;
	private readonly Board _board;
	/// <summary>
	/// Counts the moves Run has already handled. It starts at zero and is never reset, so a second
	/// Run on the same instance handles only moves beyond that count.
	/// </summary>
	private int _counter;
	
	/// <summary>
	/// The constructor starts the whole sequence; no separate call to Run is needed.
	/// </summary>
	public BonusController(Board board, bool didWin, Action onComplete)
	{
		_board = board;
		Run(didWin, onComplete);
	}

	public void Run (bool didWin, Action onComplete)
	{
		// Starts true when bombs are already on the board, so a win with no moves left still gets
		// the explosion pass.
		bool didExplode = _board.HasBomb();

		if (didWin && (didExplode || _board.GetMoveCounter().GetMoveCount() > 0))
		{
			RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, BEFORE_BONUS_DELAY, null, () =>
			{
			});
		}
		else //if there ware no bombs to bonus with.
		{
			if (didWin)
			{
				// A win with no moves and no bombs ends after a flat 4.1 s wait; a loss ends after
				// DELAY_END + 0.5 = 1.1 s.
				RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, 4.1f, null, onComplete);
			}
			else //if we lost continue with the game
			{
				RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, DELAY_END + 0.5f, null, onComplete);
			}
		}

			//If no bombs to use up only count on using remaining moves to explode
			if (didWin && _board.GetMoveCounter().GetMoveCount() > 0)
			{
				RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, BEFORE_BONUS_DELAY, null, () =>
				{
				});

				// At most START_BOMBS_AT positions are fetched, one per move that becomes a bomb below;
				// a board with fewer free or basic cells gives fewer, and the moves past them place none.
				var pos = _board.GetGrid().GetRandomFullPriorityGridBlocks(START_BOMBS_AT);
				Debug.Log("pos.Lenght : " + pos.Count);
				int bombPos = 0;
				// Example with 13 moves, if the count stays at 13 during the loop: passes 1–3
				// still have 12, 11 and 10 moves ahead, so they only spend a move; passes 4–13
				// each become a bomb and use pos[0] to pos[9].
				while (_counter < _board.GetMoveCounter().GetMoveCount())
				{
					++_counter;
					if (_board.GetMoveCounter().GetMoveCount() - _counter >= START_BOMBS_AT)
					{
						RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, TIMER_BTW_SCOREBUMP, null, () =>
						{
							_board.GetMoveCounter().SpendMoves(1);
							Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_ENDGAME_BONUS);
							_board.GetMessageBus().Publish(new MessageBus.Event(MessageBus.Topic.EXTRA_MOVE_SPENT, this, null));
							_board.UpdateUI();
						});
					}
					else
					{
						didExplode = true;
						// Copying the index into a local gives each queued callback its own slot;
						// capturing bombPos directly would let every closure see its final value.
						var pPos = bombPos++;
						RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, TIMER_BTW_BOMBS, null, () =>
						{
							
							_board.GetMoveCounter().SpendMoves(1);
							_board.GetMessageBus().Publish(new MessageBus.Event(MessageBus.Topic.EXTRA_MOVE_BOMB, this, null));
							_board.UpdateUI();
							Locator.GetAudio().PlayEffect(com.brataren.audio.Effect.SFX_ENDGAME_LAST_BONUS);
							// The move is still spent, announced and sounded when no cell is left;
							// only the particle and the bomb are skipped.
							if (pPos >= pos.Count)
							{
								return;
							}
							
							// The particle starts near the top-right of the screen (90% of the
							// width, 83% of the height) and flies to the chosen cell; the bomb is
							// placed in its completion callback.
							RequestEffect(Effects.EffectType.PARTICLE_MOVE, true, 0.1f,
								new Dictionary<string, object>
							{
								{"position", Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth*0.9f, Camera.main.pixelHeight*0.83f, 0))},
								{"targetPosition", pos[pPos].gameObject.transform.position}
							},
								() =>
							{
								_board.PlaceSpell(GetRandomPlacementSpell(), pos[pPos].GetX(), pos[pPos].GetY(), true);
							});
						});
					}
				}
			}

			if (didWin && didExplode)
			{
				RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, DELAY_BEFORE_EXPLOSION, null, () =>
				{
					// Distances are cleared before each EXPLODE spell, which is cast at cell 0,0.
					_board.GetGrid().ClearDistances();
					_board.PlaceSpell(SpellType.EXPLODE, 0, 0, true);
					if (_board.HasBomb()) //if the last of the bombs was used up by the moves.
					{
						// The second pass waits DELAY_END * 1.5 = 0.9 s before onComplete, longer
						// than the 0.6 s after a single pass.
						RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, DELAY_BEFORE_EXPLOSION, null, () =>
						{
							_board.GetGrid().ClearDistances();
							_board.PlaceSpell(SpellType.EXPLODE, 0, 0, true);
							RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, DELAY_END * 1.5f, null, onComplete);
						});
					}
					else
					{
						RequestEffect(Effects.EffectType.WAIT_ON_QUEUE, false, DELAY_END, null, onComplete);
					}
				});
			}
	}

	/// <summary>
	/// Range(0, 101) yields 0–100: 0–33 give horizontal (34 values), 34–66 give vertical (33), and
	/// 67–100 give cross (34).
	/// </summary>
	private static SpellType GetRandomPlacementSpell()
	{
		int random = UnityEngine.Random.Range(0, 101);
		
		if (random < 34)
		{
			return SpellType.PLACE_HORIZONTAL_BOMB;
		}
		if (random < 67)
		{
			return SpellType.PLACE_VERTICAL_BOMB;
		}
		return SpellType.PLACE_CROSS_BOMB;
	}

	/// <summary>
	/// The EffectRequest is carried in the event data under the key "request", with parallel,
	/// delay, parameters and the callback passed through unchanged.
	/// </summary>
	private void RequestEffect (Effects.EffectType effect, bool parallel, float delay, Dictionary<string, object> parameters, Action onComplete)
	{
		_board.GetMessageBus().Publish(new MessageBus.Event(
			MessageBus.Topic.EFFECTS_REQUEST, this,
			new Dictionary<string, object> {
					{"request", new EffectRequest(effect, parallel, delay, this, parameters, onComplete) }
				}));
	}
}
