/*
 * Plays levels end to end: each test boots the game through the GameTest host, opens a level and
 * reads the Board and its cells back from the scene. Moves are picked by trying every tray piece
 * on every cell with Cover, scoring each fit with Lines, and dragging the chosen piece with
 * simulated press, move and release input. Other tests skip input and call Board methods such as
 * GameOver, PlaceSpell and UpdateBoard, or seed cells with Fill. They then wait on host time and
 * assert on screen text, block counts and services from Locator, so each assertion depends on the
 * waits before it being long enough.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Playing a level: pieces dragged with the mouse as a player does, from the debug screen's level choice.
public class LevelPlayTests : GameTest {
	/// <summary>
	/// Takes the first Board in the scene, so it throws when no board is loaded.
	/// </summary>
	Board B => (Board) Object.FindObjectsOfType(typeof(Board))[0];
	/// <summary>
	/// Flattens the [y][x] rows into one sequence and drops null entries, so later queries can call
	/// cell methods without checking for null.
	/// </summary>
	IEnumerable<GridBlock> Cells => B.GetGrid().GetGridBlocks().SelectMany(r => r).Where(c => c != null);
	/// <summary>
	/// Re-queried on each use and sorted by x, so Tray[0] is the leftmost piece and a placed piece
	/// drops out once it is destroyed.
	/// </summary>
	Piece[] Tray => Object.FindObjectsOfType(typeof(Piece)).Cast<Piece>().OrderBy(p => p.transform.position.x).ToArray();
	string Text(string name) => host.Find(name)?.GetComponent<Text>().text;
	/// <summary>
	/// Matches on the type name's prefix, so "APPLE_ICE" also counts APPLE_ICE_1 and APPLE_ICE_2.
	/// </summary>
	int Count(string type) => Cells.Count(c => c.HasBlock() && c.GetBlockFuncType().ToString().StartsWith(type));

	void Open(int level, bool booster = false) {
		Boot();
		PlayLevel(level, booster);
	}

	/// The cells piece p covers with its first block on cell c, or null where it does not fit.
	List<GridBlock> Cover(Piece p, GridBlock c) {
		var g = B.GetGrid().GetGridBlocks();
		var bs = p.GetComponentsInChildren<Blocks.Block>();
		// The fit is checked first, and only then is each block's offset from the first block
		// added to c's position on the [y][x] grid: with the first block at (1,0), a block at
		// (2,1) and c at (3,3), that block covers g[4][4].
		return p.CheckAvailableByPos(g, c.GetX(), c.GetY()) ? bs.Select(b => g[c.GetY() + b.GetY() - bs[0].GetY()][c.GetX() + b.GetX() - bs[0].GetX()]).ToList() : null;
	}

	int Lines(List<GridBlock> cov) {
		// A cell counts as filled when it already has a block or when the move would cover it.
		var full = Cells.Where(c => c.HasBlock() || cov.Contains(c)).ToList();
		// Rows are grouped by y and columns by x, so a move that fills one row and one column
		// scores 2.
		return Cells.GroupBy(c => c.GetY()).Concat(Cells.GroupBy(c => c.GetX())).Count(l => l.All(full.Contains));
	}

	/// Presses on the piece, drags it until its first block is over cell c and lets go.
	void Drag(Piece p, GridBlock c) {
		Vector3 from = p.transform.position;
		// The pointer goes to the cell minus the first block's local offset, then lower by the
		// board's drag shift plus half the piece height, so that the first block of the dragged
		// piece ends over c.
		Vector3 to = c.transform.position - p.GetComponentsInChildren<Blocks.Block>()[0].transform.localPosition - new Vector3(0, B.GetDragShift() + p.GetHeight() / 2);
		host.Press(from.x, from.y);
		host.Move(to.x, to.y);
		host.Wait(0.5f);
		host.Release(to.x, to.y);
		// The longer wait lets the placement and any clearing finish before the scene is queried
		// again.
		host.Wait(1.5f);
	}

	/// One move: the free place that completes the most lines (or the fewest).
	bool Play(bool most) {
		// Candidates are every fitting (piece, cell) pair; n is negated when most is set, so that
		// ascending order puts the most lines first. With 0, 2 and 1 lines, n is 0, -2 and -1 and
		// the move with 2 lines is chosen.
		var moves = (from p in Tray from c in Cells let cov = Cover(p, c) where cov != null select (p, c, n: most ? -Lines(cov) : Lines(cov))).ToList();
		if(moves.Count == 0) return false;
		// OrderBy is stable, so ties go to the leftmost piece and then to the earliest cell.
		var m = moves.OrderBy(t => t.n).First();
		Drag(m.p, m.c);
		return true;
	}

	string PlayUntil(bool most, params string[] popups) {
		for(int i = 0; i < 80; i++) {
			// The popups are checked in the order given, and the first one shown ends the loop.
			string shown = popups.FirstOrDefault(Shown);
			if(shown != null) return shown;
			// When no piece fits, it waits a second so that an end popup can appear; after 80
			// rounds with no popup it returns null.
			if(!Play(most)) host.Wait(1);
		}
		return null;
	}

	/// Blocks put on empty cells as a level's first blocks are.
	void Fill(IEnumerable<GridBlock> cells, int id = 2) {
		// Occupied cells are skipped, and the list is taken before blocks are added.
		foreach(GridBlock c in cells.Where(c => !c.HasBlock()).ToList()) {
			var b = Blocks.Block.NewBlock(Blocks.Blocks.blockDict[id], B.GetGrid().transform, Vector3.zero, 0, 0);
			b.SetParentCandidate(c);
			b.LockPieceOnCandidate(true);
		}
	}

	[Fact]
	public void APieceGoesOnAFreePlaceAndBackFromAnOccupiedOrOffGridOne() {
		Open(2);
		Piece p = Tray[0];
		// The occupied cell makes the placement fail, and the release at (0,9) lies off the grid;
		// after both the tray still holds 3 pieces and no move is spent.
		Drag(p, Cells.First(c => c.HasBlock()));
		host.Press(p.transform.position.x, p.transform.position.y);
		host.Move(0, 9);
		host.Release(0, 9);
		Assert.Equal(3, Tray.Length);
		Assert.Equal("20", Text("numberTextField"));
		// A place that completes no line keeps clearing out of the counts.
		Drag(p, Cells.First(c => Cover(p, c) != null && Lines(Cover(p, c)) == 0));
		// Unity's bool conversion is false for a destroyed object, so this checks that the placed
		// piece is gone.
		Assert.False(p);
		Assert.Equal(new[] { "19", "2" }, new[] { Text("numberTextField"), Tray.Length.ToString() });
		Play(false);
		Play(false);
		// Placing the last two pieces refills the tray to three, and 20 moves minus 3 leaves 17.
		Assert.Equal(new[] { "17", "3" }, new[] { Text("numberTextField"), Tray.Length.ToString() });
	}

	[Fact]
	public void FullLinesClearAndTheLevelScreenCounts() {
		Open(2);
		int moves = 0;
		while(Text("scoreText") == "0" && moves < 10) moves += Play(true) ? 1 : 0;
		Assert.DoesNotContain(Cells.GroupBy(c => c.GetY()).Concat(Cells.GroupBy(c => c.GetX())), l => l.All(c => c.HasBlock()));
		Assert.InRange(int.Parse(Text("scoreText")), 160, 399);
		// D2 pads to two digits, so after 3 moves 20 - 3 gives "17".
		Assert.Equal((20 - moves).ToString("D2"), Text("numberTextField"));
		Assert.Equal("Star1 [no star]", host.Show().Split('\n').First(l => l.StartsWith("Star1")).Trim());
	}

	[Fact]
	public void GoalsCountWhatIsCollectedAndIceCracks() {
		Open(10);
		int ice = Count("APPLE_ICE");
		string start = Text("itemText");
		// The loop runs until the goal text has changed and an ice block has cracked, for at most
		// 30 moves.
		for(int i = 0; (Text("itemText") == start || Count("APPLE_ICE") == ice) && i < 30; i++) Play(true);
		Assert.True(Count("APPLE_ICE") < ice);
		Assert.NotEqual(start, Text("itemText"));
	}

	[Fact]
	public void ABombInAClearedLineGoesOffAndPlayGoesOnOrEnds() {
		Open(6);
		int bombs = Count("BOMB");
		// The loop stops when a bomb has gone off, when the level completes, or after 20 moves.
		for(int i = 0; Count("BOMB") == bombs && !Shown("LevelCompletePopUp") && i < 20; i++) Play(true);
		Assert.True(Count("BOMB") < bombs);
		host.Wait(3);
		string moves = Text("numberTextField");
		// When the level is not complete, another move must succeed and change the move counter.
		Assert.True(Shown("LevelCompletePopUp") || Play(true) && Text("numberTextField") != moves);
	}

	[Fact]
	public void WinningGivesTheBonusSavesProgressAndOpensTheNextLevel() {
		// Written before Boot, so the game starts at level 2 with the tutorial already done.
		File.WriteAllText(Path.Combine(Data, "playerprefs.json"), "{\"progress_current_level\":2,\"tutorial_step\":\"TUT7_COMPLETE\"}");
		Boot();
		Run("click PlayButton", "wait 4");
		Tap(Knob.GetKnob(2).transform.position);
		Run("click playButton", "wait 8");
		Assert.Equal("LevelCompletePopUp", PlayUntil(true, "LevelCompletePopUp", "GameLostPopUp"));
		host.Wait(1);
		int score = int.Parse(Text("scoreText"));
		// The long wait covers the bonus phase in which the moves left are spent; afterwards the
		// counter reads "00" and the final score is above the score at completion.
		host.Wait(25);
		Assert.True(Shown("GameWonPopUp"));
		Assert.Equal("00", Text("numberTextField"));
		Assert.True(int.Parse(Text("ScoreTextfied")) > score);
		Assert.Contains("Star1 [star]", host.Show());
		Assert.Equal(3, Locator.GetLevelProgress().GetCurrentLevel());
		host.Execute("click OkButton");
		host.Wait(6);
		Assert.Equal("3", Text("LevelNumberTextfield"));
	}

	[Fact]
	public void AWinWithMoreMovesThanFreeCellsStillEnds() {
		Open(2);
		foreach(GridBlock c in Cells) c.Clear();
		// Every cell is cleared and all but the first three are refilled, so only 3 cells are free
		// while the level still has 20 moves.
		Fill(Cells.Skip(3), 202);
		B.GameOver(true, Board.GameOverReason.None);
		host.Wait(20);
		Assert.True(Shown("GameWonPopUp"));
	}

	[Fact]
	public void LosingShowsWhyAndCostsALife() {
		Open(2);
		// Choosing the moves that clear the fewest lines drives the level to a loss.
		Assert.Equal("GameLostPopUp", PlayUntil(false, "LevelCompletePopUp", "GameLostPopUp"));
		host.Wait(2);
		Assert.Contains(Text("PopUpHeaderTextField"), new[] { "Out of moves!", "No room for your pieces!" });
		Assert.Equal("You lost a life!", Text("LostLifeTextField"));
		Assert.Equal(4, Locator.GetLife().GetCurrentLives());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OutOfMovesOffersASecondWindOrEndsTheGame(bool accept) {
		Open(8);
		// Playing the worst moves must reach the out-of-moves prompt before any end popup.
		Assert.Equal("NoMovesPopUp", PlayUntil(false, "NoMovesPopUp", "GameLostPopUp", "LevelCompletePopUp"));
		int moves = int.Parse(Text("numberTextField")), bombs = Count("BOMB");
		host.Execute(accept ? "click SecondWindButton" : "click GiveUpButton");
		// Accepting adds 5 moves; giving up leaves the count unchanged.
		Assert.Equal((accept ? moves + 5 : moves).ToString("D2"), Text("numberTextField"));
		host.Wait(1.2f);
		Assert.Equal(accept, Count("BOMB") > bombs);
		host.Wait(5);
		// Accepting spends coins, so the balance falls from 100 to 10, while giving up keeps 100.
		Assert.Equal(accept ? 10 : 100, Locator.GetFinance().GetBalance());
		Assert.Equal(!accept, Shown("GameLostPopUp"));
	}

	[Theory]
	[InlineData(9, "28", 50, false)]
	[InlineData(6, "20", 30, true)]
	public void AChosenBoosterIsPaidAndAppliedAtTheStart(int level, string moves, int balance, bool bombs) {
		Open(level, true);
		Assert.Equal(moves, Text("numberTextField"));
		Assert.Equal(balance, Locator.GetFinance().GetBalance());
		// A nonzero score at the start shows that the booster set off bombs.
		Assert.Equal(bombs, Text("scoreText") != "0");
	}

	[Fact]
	public void PauseOrBackOpensTheSettingsWhereRestartLeaveAndQuitCostALife() {
		Open(2);
		// Restarting in the middle of a level costs a life.
		Restart();
		Assert.Equal(4, Locator.GetLife().GetCurrentLives());
		PlayLevel(2);
		host.Execute("key Escape");
		Assert.True(Shown("SettingsPopUp"));
		host.Execute("click closeButton");
		Assert.False(Shown("SettingsPopUp"));
		Play(false);
		Assert.Equal("19", Text("numberTextField"));
		Run("click PauseButton", "click retryButton", "wait 2", "click confirmButton", "wait 3");
		Assert.Equal("Level Failed", Text("PopUpHeaderTextField"));
		Assert.Equal(3, Locator.GetLife().GetCurrentLives());
		host.Execute("click RetryButton");
		host.Wait(8);
		Assert.Equal("20", Text("numberTextField"));
		Run("click PauseButton", "click backToMapButton", "wait 2", "click confirmButton", "wait 5");
		Assert.NotNull(host.Find("MailButton"));
		Assert.Equal(2, Locator.GetLife().GetCurrentLives());
	}

	[Theory]
	[InlineData(1, 200, 0)]
	[InlineData(2, 600, 1)]
	public void LinesScoreTenPerBlockTimesLinesAndTwoAtOnceCascadeIntoABomb(int rows, int score, int bombs) {
		Open(16);
		// Fills the first `rows` rows, and UpdateBoard then clears them as if a move had completed
		// them.
		Fill(Cells.Where(c => c.GetY() < rows));
		B.UpdateBoard();
		host.Wait(4);
		// Two rows cleared at once score 600, three times the 200 of one row, and add one bomb.
		Assert.Equal(score.ToString(), Text("scoreText"));
		Assert.Equal(bombs, Count("BOMB"));
	}

	[Theory]
	[InlineData(10, "APPLE_ICE_2 APPLE_ICE_1 APPLE ", "1/3")]
	[InlineData(5, "DURABLE2 DURABLE1 ", "1/3")]
	public void IceAndStoneCrackUntilTheLastHitCollects(int level, string cracks, string goal) {
		Open(level);
		// Starts on the first cell whose block type is the first entry of the cracks list.
		GridBlock c = Cells.First(k => k.HasBlock() && cracks.StartsWith(k.GetBlockFuncType() + " "));
		string seen = "";
		// Each pass records the block type before hitting it, for at most 5 hits.
		for(int i = 0; c.HasBlock() && i < 5; i++) {
			seen += c.GetBlockFuncType() + " ";
			B.PlaceSpell(SpellType.HIT_SINGLE, c.GetX(), c.GetY(), true);
			host.Wait(1);
		}
		host.Wait(2);
		// The cracks list ends with the type seen last, just before the final hit collects the
		// block.
		Assert.Equal(cracks, seen);
		Assert.Equal(goal, Text("itemText"));
	}

	[Fact]
	public void ACrossHitsTheStoneAtItsCentreOnce() {
		Open(5);
		GridBlock c = Cells.First(k => k.HasBlock() && k.GetBlockFuncType() == Blocks.Type.DURABLE2);
		B.PlaceSpell(SpellType.CLEAR_CROSS, c.GetX(), c.GetY(), true);
		host.Wait(2);
		// The cross lowers the stone at its centre by only one stage.
		Assert.Equal("DURABLE1", c.HasBlock() ? c.GetBlockFuncType().ToString() : "none");
	}

	[Fact]
	public void AGoalPastItsTargetShowsDone() {
		var r = new List<Dictionary<string, object>> {
			new Dictionary<string, object> { { "type", 0 }, { "currentApples", 3 }, { "appleTarget", 2 }, { "currentCarrots", 1 }, { "carrotTarget", 2 } },
			new Dictionary<string, object> { { "type", 1 }, { "current", 450 }, { "target", 400 } } };
		// Apples at 3 of 2 are done, carrots at 1 of 2 are not, and a score of 450 against 400 is
		// done.
		Assert.Equal(new[] { true, false, true }, new[] { "apple", "carrot", "target" }.Select(t => GoalViewHelper.isDone(t, r)));
	}

	[Theory]
	[InlineData(SpellType.PLACE_AREA_BOMB, 42, 4, 4)]
	[InlineData(SpellType.PLACE_HORIZONTAL_BOMB, 42, 0, 6)]
	[InlineData(SpellType.PLACE_VERTICAL_BOMB, 42, 6, 0)]
	[InlineData(SpellType.PLACE_CROSS_BOMB, 36, 0, 0)]
	[InlineData(SpellType.PLACE_SPREAD_BOMB, 48, 6, 6)]
	[InlineData(SpellType.PLACE_NUKE, 0, 0, 0)]
	public void EachBombClearsItsOwnShape(SpellType bomb, int left, int row, int column) {
		Open(2);
		// Cells where (x + y) % 4 == 0 are emptied and the rest are filled; (4,4) is one of the
		// emptied cells, so the bomb is placed on a free cell.
		foreach(GridBlock c in Cells.Where(c => (c.GetX() + c.GetY()) % 4 == 0)) c.Clear();
		Fill(Cells.Where(c => (c.GetX() + c.GetY()) % 4 != 0));
		B.PlaceSpell(bomb, 4, 4, true);
		host.Wait(1);
		// The single hit on the bomb's cell sets it off.
		B.PlaceSpell(SpellType.HIT_SINGLE, 4, 4, true);
		host.Wait(4);
		var full = Cells.Where(c => c.HasBlock()).ToList();
		Assert.Equal(new[] { left, row, column }, new[] { full.Count, full.Count(c => c.GetY() == 4), full.Count(c => c.GetX() == 4) });
		Assert.Equal(bomb == SpellType.PLACE_SPREAD_BOMB ? 4 : 0, Count("BOMB"));
	}

	[Theory]
	[InlineData(8, 4)]
	public void ASecondWindAddsFiveMovesAndABombPerTwentyCells(int level, int bombs) {
		Open(level);
		int moves = B.GetMoveCounter().GetMoveCount(), before = Count("BOMB"), most = 0;
		B.OnSecondWindSelect(true);
		// The bomb count is sampled every frame for 90 frames and the largest rise is kept, so
		// bombs that go off during the wait are still counted.
		for(int i = 0; i < 90; i++, host.Frames(1)) most = System.Math.Max(most, Count("BOMB") - before);
		Assert.Equal(moves + 5, B.GetMoveCounter().GetMoveCount());
		Assert.Equal(bombs, most);
	}
}
