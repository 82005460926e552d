using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
	static ColumnScript[] C => ColumnManager.instance.gameColumns;
	static int R => LevelStructure.instance.numberOfRows;
	static int[] Need => LevelStructure.instance.passRestrict;
	static PlayingObject At(int c, int r) => (PlayingObject)C[c].playingObjectsScriptList[r];
	/// <summary>
	/// The playable interior: the first and last column and row are the border.
	/// </summary>
	static IEnumerable<(int, int)> Cells => from c in Enumerable.Range(1, C.Length - 2) from r in Enumerable.Range(1, R - 2) select (c, r);
	static Dictionary<(int, int), PlayingObject> Grid() => Cells.ToDictionary(x => x, x => At(x.Item1, x.Item2));
	/// <summary>
	/// Positions of cleared tiles, read from a snapshot taken before the move, sorted so they
	/// compare as sequences.
	/// </summary>
	static (int, int)[] Burst(Dictionary<(int, int), PlayingObject> g) => g.Where(x => x.Value.brust).Select(x => x.Key).OrderBy(x => x).ToArray();
	static (int, int)[] Box(int c, int r) => (from i in new[] { c - 1, c, c + 1 } from j in new[] { r - 1, r, r + 1 } select (i, j)).ToArray();
	/// <summary>
	/// Joins every digit of the score label, so "Score 150" gives 150.
	/// </summary>
	static int Score => int.Parse(new string(UIManager.instance.ScoreScore.text.Where(char.IsDigit).ToArray()));

	/// <summary>
	/// As the runs below show, 1 steps to the lower row, 3 to the higher row, 2 to the higher
	/// column and 4 to the lower column; no cells sets the whole interior.
	/// </summary>
	static void Dir(int d, params (int, int)[] cells)
	{
		foreach (var (c, r) in cells.Length > 0 ? cells : Cells) At(c, r).directionType = d;
	}

	// A new tile of type t at (c, r) in place of the old one, which is removed.
	static PlayingObject Put(Play p, int c, int r, ObjectType t, int d = 0)
	{
		var old = At(c, r);
		C[c].ChangeItem(r, GameManager.instance.objectPrefabs[(int)t]);
		Object.Destroy(old.gameObject);
		p.Do("wait 0.02");
		At(c, r).directionType = d;
		return At(c, r);
	}

	static Play Level(int n, params string[] prefs)
	{
		var p = PlayTests.Level(n, prefs);
		// Nine moves, so a test's few taps never run the level out.
		LevelStructure.instance.levelRounds = 9;
		return p;
	}

	[Fact] // score 10 x run length (100 for ice), +50 a fish; each cleared tile counts down its condition
	public void RunScore()
	{
		using var p = Level(5);
		// Row r has no fish in column 5, so the one placed there is new.
		int up = Need[1] = 99, fish = Need[5] = 99, r = Enumerable.Range(2, R - 3).First(i => C[5].fishAvailability[i] == 0);
		var path = new[] { (5, r), (4, r), (3, r), (2, r) }.Concat(Enumerable.Range(1, r).Reverse().Select(i => (1, i))).ToArray();
		Dir(2);
		Dir(1, path.Skip(4).ToArray());
		Put(p, 3, r, ObjectType.Ice, 4);
		Dir(4, (5, r), (4, r), (2, r));
		// Counted before the fish goes in at (5, r), which the asserts add as the +1.
		int fishes = path.Count(x => C[x.Item1].fishAvailability[x.Item2] == 1);
		C[5].fishAvailability[r] = 1;
		C[5].fishObjects[r] = Object.Instantiate(GameManager.instance.fishPrefab);
		var g = Grid();
		p.Do("tap 5 " + r, "wait 4");
		Assert.Equal(path.OrderBy(x => x).ToArray(), Burst(g));
		// The i-th tile of the run scores 10·i and the ice in third place 300: 10+20+300+40+...,
		// plus 50 a fish.
		Assert.Equal(path.Select((x, i) => (i + 1) * (i == 2 ? 100 : 10)).Sum() + 50 * (fishes + 1), Score);
		// Only column 1's r tiles have direction 1, and the drop is r.
		Assert.Equal(up - r, Need[1]);
		Assert.Equal(fish - fishes - 1, Need[5]);
	}

	[Fact] // cleared tiles: the column falls together, new Land tiles on top, indexInColumn and positions right
	public void FallAndRefill()
	{
		using var p = Level(1);
		Dir(4);
		Dir(2, (3, 5));
		Dir(1, (4, 5), (4, 4));
		var g = Grid();
		p.Do("tap 3 5", "wait 4");
		Assert.Equal(new[] { (1, 3), (2, 3), (3, 3), (3, 5), (4, 3), (4, 4), (4, 5) }, Burst(g));
		foreach (var c in Enumerable.Range(1, C.Length - 2))
		{
			var keep = Enumerable.Range(1, R - 2).Select(r => g[(c, r)]).Where(x => !x.brust).ToList();
			// n tiles went from this column; rows 1..n hold new ones and the kept tiles sit below,
			// in their old order.
			int n = R - 2 - keep.Count;
			for (int r = 1; r < R - 1; r++)
			{
				var x = At(c, r);
				Assert.Equal(r, x.indexInColumn);
				// Rows are centred: with R = 8, row 1 is at y 2.5 and row 6 at -2.5.
				Assert.Equal(((R - 1) * 0.5f - r), x.transform.localPosition.y, 3);
				if (r > n) Assert.Same(keep[r - n - 1], x);
				else Assert.True(!g.ContainsValue(x) && x.objectType == ObjectType.Land && x.directionType is >= 1 and <= 4);
			}
		}
	}

	[Fact] // the skills clear one tile, a direction, a column, a 3x3, or turn a tile; a bomb clears its 3x3, each tile counted once
	public void Areas()
	{
		using var p = Level(1, "skillLock1=1", "skillLock2=1", "skillLock3=1", "skillLock4=1", "skillLock5=1");
		// Too high to reach, so no skill ends the level.
		Need[1] = 999;
		Dictionary<(int, int), PlayingObject> g;
		void Skill(int k, int c, int r, params (int, int)[] area)
		{
			g = Grid();
			int moves = LevelStructure.instance.levelRounds;
			p.Do("click UIManager.Skill" + k, "tap " + c + " " + r, "wait 2");
			Assert.Equal(area.OrderBy(x => x), Burst(g));
			Assert.Equal(0, PlayerPrefs.GetInt("skillCount" + k));
			Assert.Equal(moves, LevelStructure.instance.levelRounds);
		}
		Skill(1, 2, 2, (2, 2));
		Dir(1);
		Dir(3, (1, 1), (4, 5), (5, 6));
		Skill(2, 4, 5, (1, 1), (4, 5), (5, 6));
		Dir(4, (2, 3));
		Skill(3, 2, 3);
		Assert.Equal(1, At(2, 3).directionType);
		GlobalValue.skillCount[2] = 1;
		p.Do("click UIManager.Skill3", "click UIManager.CloseUseSkillBg"); // put back: the next skill is not a turn
		for (int r = 1; r < R - 1; r++) Put(p, 5, r, ObjectType.Monster);
		int score = Score;
		Skill(4, 5, 3, Enumerable.Range(1, R - 2).Select(r => (5, r)).ToArray());
		Assert.Equal(score, Score); // only land and ice score
		Skill(5, 2, 4, Box(2, 4));
		Need[1] = 99;
		Dir(1);
		Put(p, 3, 3, ObjectType.Bomb);
		g = Grid();
		p.Do("tap 3 5", "wait 4");
		// The run up column 3 passes the bomb at (3, 3) and goes on to row 1; (3, 4) and (3, 2)
		// count once.
		Assert.Equal(Box(3, 3).Append((3, 5)).Append((3, 1)).OrderBy(x => x), Burst(g));
	}

	[Fact] // the penguin entering a teleporter comes out of the other (or of Transmit2) and keeps going
	public void Teleport()
	{
		using var p = Level(25);
		var t = C.SelectMany(c => c.boundaryObjects.Cast<PlayingObject>()).ToList();
		// A teleporter on the top or bottom border, not in the first or last column.
		var a = t.First(x => x.objectType == ObjectType.Transmit && (x.indexInColumn == 0 || x.indexInColumn == R - 1) && x.myColumnScript.columnIndex % (C.Length - 1) != 0);
		var e = t.FirstOrDefault(x => x.objectType == ObjectType.Transmit2) ?? t.First(x => x.objectType == ObjectType.Transmit && x != a);
		int ac = a.myColumnScript.columnIndex, ec = e.myColumnScript.columnIndex, top = a.indexInColumn == 0 ? 1 : R - 2;
		Assert.Equal(R - 1 - a.indexInColumn, e.indexInColumn);
		Dir(top == 1 ? 1 : 3);
		var g = Grid();
		p.Do("tap " + ac + " " + top, "wait 6");
		Assert.Equal(Enumerable.Range(1, R - 2).Select(r => (ec, r)).Append((ac, top)).OrderBy(x => x), Burst(g));
		// R - 1 tiles in the run: with R = 8, 10·(1+…+7) = 280.
		Assert.Equal(Enumerable.Range(1, R - 1).Sum() * 10, Score);
	}

	[Fact] // a stone falling to the bottom row is removed: +500 and the stone condition
	public void StoneBottom()
	{
		using var p = Level(12);
		int need = Need[7];
		var s = Put(p, 3, R - 3, ObjectType.Stone);
		Dir(3, (3, R - 2));
		p.Do("tap 3 " + (R - 2), "wait 4");
		Assert.True(s.brust);
		Assert.DoesNotContain(s, C[3].playingObjectsScriptList.Cast<PlayingObject>());
		// 10 for the tapped tile and 500 for the stone.
		Assert.Equal(510, Score);
		Assert.Equal(need - 1, Need[7]);
	}

	[Fact] // each pass of the penguin takes a monster's hit; at 0 it is cleared and its condition counts down
	public void MonsterHits()
	{
		using var p = Level(18);
		int need = Need[9];
		var m = Put(p, 3, R - 2, ObjectType.Monster);
		var hits = m.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
		hits.text = "2";
		for (int i = 1; i >= 0; i--)
		{
			// The run clears these Land tiles, so they are put back with direction 2 before each
			// pass.
			foreach (var c in new[] { 1, 2, 4, 5 }) Put(p, c, R - 2, ObjectType.Land, 2);
			p.Do("tap 1 " + (R - 2), "wait 4");
			Assert.Equal(i == 0, m.brust);
		}
		Assert.Equal("1", hits.text);
		Assert.Equal(need - 1, Need[9]);
	}

	[Fact] // conditions met on the last move: pass at once, no bonus; a replay keeps the max level and the better grade
	public void WinOnLastMove()
	{
		using var p = PlayTests.Level(1, "playermaxlevel=4", "levelgrade1=3");
		LevelStructure.instance.levelRounds = 1;
		Need[1] = 1;
		Dir(1, (3, 1));
		var s = p.Do("tap 3 1", "wait 5", "show");
		Assert.Contains("PassLevel: Level 1", s);
		Assert.DoesNotContain("Bonus", s);
		Assert.DoesNotContain("DefeatText", s);
		Assert.Equal(4, PlayerPrefs.GetInt("playermaxlevel"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelgrade1"));
		Assert.Equal(1, GlobalValue.i_current_grade);
	}
}
