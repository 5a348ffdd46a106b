using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// Playing a level: pieces dragged with the mouse as a player does, from the debug screen's level choice.
public class LevelPlayTests : GameTest {
	public LevelPlayTests() { Forget(); }
	public override void Dispose() { base.Dispose(); Forget(); }
	/// The game's statics that outlive a scene (popup cache, last map focus), as a new launch has them.
	static void Forget() { PopupFactory.cacheDictionary.Clear(); SocialMap.Map.lastProgressLevel = -1; }

	Board B => (Board) Object.FindObjectsOfType(typeof(Board))[0];
	IEnumerable<GridBlock> Cells => B.GetGrid().GetGridBlocks().SelectMany(r => r).Where(c => c != null);
	Piece[] Tray => Object.FindObjectsOfType(typeof(Piece)).Cast<Piece>().OrderBy(p => p.transform.position.x).ToArray();
	string Text(string name) => host.Find(name)?.GetComponent<Text>().text;
	bool Shown(string popup) => host.Find(popup + "(Clone)") != null;
	int Count(string type) => Cells.Count(c => c.HasBlock() && c.GetBlockFuncType().ToString().StartsWith(type));

	void Open(int level, bool booster = false, string prefs = null) {
		if(prefs != null) File.WriteAllText(Path.Combine(Data, "playerprefs.json"), prefs);
		Boot();
		foreach(string c in new[] { "click DebugButton", "type LevelInputField " + level, "click PlayButton", "wait 2" }) host.Execute(c);
		if(booster) host.Execute("click BoosterButton(Clone)");
		host.Execute("click playButton");
		host.Wait(8);
	}

	/// The cells piece p covers with its first block on cell c, or null where it does not fit.
	List<GridBlock> Cover(Piece p, GridBlock c) {
		var g = B.GetGrid().GetGridBlocks();
		var bs = p.GetComponentsInChildren<Blocks.Block>();
		return p.CheckAvailableByPos(g, c.GetX(), c.GetY()) ? bs.Select(b => g[c.GetY() + b.GetY() - bs[0].GetY()][c.GetX() + b.GetX() - bs[0].GetX()]).ToList() : null;
	}

	int Lines(List<GridBlock> cov) {
		var full = Cells.Where(c => c.HasBlock() || cov.Contains(c)).ToList();
		return Cells.GroupBy(c => c.GetY()).Concat(Cells.GroupBy(c => c.GetX())).Count(l => l.All(full.Contains));
	}

	/// Presses on the piece, drags it until its first block is over cell c and lets go.
	void Drag(Piece p, GridBlock c) {
		Vector3 from = p.transform.position;
		Vector3 to = c.transform.position - p.GetComponentsInChildren<Blocks.Block>()[0].transform.localPosition - new Vector3(0, B.GetDragShift() + p.GetHeight() / 2);
		host.Press(from.x, from.y);
		host.Move(to.x, to.y);
		host.Wait(0.5f);
		host.Release(to.x, to.y);
		host.Wait(1.5f);
	}

	/// One move: the free place that completes the most lines (or the fewest).
	bool Play(bool most) {
		var moves = (from p in Tray from c in Cells let cov = Cover(p, c) where cov != null select (p, c, n: most ? -Lines(cov) : Lines(cov))).ToList();
		if(moves.Count == 0) return false;
		var m = moves.OrderBy(t => t.n).First();
		Drag(m.p, m.c);
		return true;
	}

	string PlayUntil(bool most, params string[] popups) {
		for(int i = 0; i < 80; i++) {
			string shown = popups.FirstOrDefault(Shown);
			if(shown != null) return shown;
			if(!Play(most)) host.Wait(1);
		}
		return null;
	}

	/// Blocks put on empty cells as a level's first blocks are.
	void Fill(IEnumerable<GridBlock> cells, int id = 2) {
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
		Drag(p, Cells.First(c => c.HasBlock()));
		host.Press(p.transform.position.x, p.transform.position.y);
		host.Move(0, 9);
		host.Release(0, 9);
		Assert.Equal(3, Tray.Length);
		Assert.Equal("20", Text("numberTextField"));
		Drag(p, Cells.First(c => Cover(p, c) != null && Lines(Cover(p, c)) == 0));
		Assert.False(p);
		Assert.Equal(new[] { "19", "2" }, new[] { Text("numberTextField"), Tray.Length.ToString() });
		Play(false);
		Play(false);
		Assert.Equal(new[] { "17", "3" }, new[] { Text("numberTextField"), Tray.Length.ToString() });
	}

	[Fact]
	public void FullLinesClearAndTheLevelScreenCounts() {
		Open(2);
		int moves = 0;
		while(Text("scoreText") == "0" && moves < 10) moves += Play(true) ? 1 : 0;
		Assert.DoesNotContain(Cells.GroupBy(c => c.GetY()).Concat(Cells.GroupBy(c => c.GetX())), l => l.All(c => c.HasBlock()));
		Assert.InRange(int.Parse(Text("scoreText")), 160, 399);
		Assert.Equal((20 - moves).ToString("D2"), Text("numberTextField"));
		Assert.Equal("Star1 [no star]", host.Show().Split('\n').First(l => l.StartsWith("Star1")).Trim());
	}
}
