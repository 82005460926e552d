/*
 * Drives whole play-throughs by text commands through Play. Level makes a player already past the
 * guide by writing PlayerPrefs, restarting so the game reads them, and entering level n through
 * the title, the map and the start popup. Tests then tap board cells, poll with Until or Shows
 * until the printed screen or the game state changes, and check both the printout and the saved
 * PlayerPrefs. At and FindTiles read the board straight from ColumnManager's columns, indexed
 * column first, then row. Static state such as GlobalValue and LevelStructure.instance is changed
 * between commands to force short, winning or losing runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	// A player past the guide (unless prefs say otherwise) in level n: title, map, level popup, start.
	public static Play Level(int n, params string[] prefs)
	{
		var p = new Play();
		// playermaxlevel n - 1 makes level n the newest open one, and Guide 8 is the value the
		// Guide test reaches after the gift, so no guide step shows.
		PlayerPrefs.SetInt("playermaxlevel", n - 1);
		PlayerPrefs.SetInt("Guide", 8);
		// Each extra pref is "key=value" with an integer value, such as "skillLock1=1"; a pref
		// without '=' throws on index 1.
		foreach (var s in prefs) PlayerPrefs.SetInt(s.Split('=')[0], int.Parse(s.Split('=')[1]));
		// The first Start ran before these prefs were written, so the game only sees them after
		// this restart.
		p.Restart();
		Enter(p, n);
		return p;
	}

	/// <summary>
	/// Returns the output of the final show, so callers can check the level's first screen, as
	/// Skills does for the new-skill notice.
	/// </summary>
	static string Enter(Play p, int n) => p.Do("click LevelGameManager.startUIGameClick", "wait 2", "click CommonLevel.OnClickLevel " + n, "wait 1", "click StartLevelManager.clickStartGame", "wait 3", "show");

	public static bool Until(Play p, Func<bool> f)
	{
		// Advances game time by 0.1 s between checks, at most 200 times (20 s of game time); the
		// final f() lets the caller assert the outcome instead of hanging.
		for (int i = 0; i < 200 && !f(); i++) p.Do("wait 0.1");
		return f();
	}

	/// <summary>
	/// Each check prints a fresh show, so only the latest screen is matched, not earlier output.
	/// </summary>
	static bool Shows(Play p, string s) => Until(p, () => p.Do("show").Contains(s));

	[Fact] // start: 3 power, the loading bar, the board, moves, score and conditions; the power popup when short
	public void StartLevel()
	{
		using var p = new Play();
		p.Do("click LevelGameManager.startUIGameClick", "wait 2", "click CommonLevel.OnClickLevel 1", "wait 1");
		// Two power is below the start cost of 3, so the start button opens the power popup
		// instead of loading.
		GlobalValue.i_powerCount = 2;
		var s = p.Do("click StartLevelManager.clickStartGame", "wait 1.5", "show");
		Assert.Contains("scene LevelScene", s);
		Assert.Contains("[PowerManager.BuyPower]", s);
		GlobalValue.i_powerCount = 15;
		s = p.Do("click PowerManager.closeClick", "wait 1.5", "click StartLevelManager.clickStartGame", "wait 0.8", "show");
		Assert.Contains("scene Load", s);
		Assert.Matches("LoadProcess fill 0\\.[1-9]", s);
		// Starting from 15 power, one start leaves 15 - 3 = 12 saved.
		Assert.Equal(12, PlayerPrefs.GetInt("powerCount"));
		s = p.Do("wait 3", "show");
		foreach (var x in new[] { "scene GameScene", "LevelText: Level 1", "Moves: 5", "Score: Score 0", "Icon <up>", "Count: 6", "\n 6     #    L>    L>    L^    L>    L>     #" })
			Assert.Contains(x, s);
	}

	[Fact] // a tap costs a move; the run clears tiles along the arrows, scores, counts down, and the board refills
	public void PlayRun()
	{
		using var p = Level(1);
		// Snapshot taken before the tap, so the Except below counts only tiles created by the
		// refill.
		var old = FindTiles();
		var s = p.Do("tap 2 4", "wait 3", "show");
		foreach (var x in new[] { "Moves: 4", "Score: Score 150", "Count: 2", "Star2 <star1>\n", "Star3 <star1> (gray)" })
			Assert.Contains(x, s);
		// The board keeps 30 tiles that are not bursting, and 5 of them are new, so the cleared
		// cells were refilled.
		Assert.Equal(30, FindTiles().Count(x => !x.brust));
		Assert.Equal(5, FindTiles().Except(old).Count());
	}

	/// <summary>
	/// Where(x =&gt; x) uses Unity's bool conversion of objects, dropping null and destroyed
	/// entries from the column lists.
	/// </summary>
	static PlayingObject[] FindTiles() => ColumnManager.instance.gameColumns.SelectMany(c => c.playingObjectsScriptList.Cast<PlayingObject>()).Where(x => x).ToArray();

	[Fact] // win: bonus bombs for the moves left, +3 power, grade and max level saved, the pass screen, share, next level
	public void Win()
	{
		using var p = Level(1);
		// The level reads levelRounds while it runs, so changing it after entry alters the current
		// level; here the tap at column 3, row 6 then leads to a win.
		LevelStructure.instance.levelRounds = 25;
		p.Do("tap 3 6");
		Assert.True(Shows(p, "BonusText: Bonus"));
		Assert.True(Until(p, () => UIManager.instance.moveCounts.text == "0"));
		// The leftover moves turn into 24 bombs, which must all be gone by the time the third star
		// lights.
		Assert.True(Until(p, () => FindTiles().Count(x => x.objectType == ObjectType.Bomb) == 24));
		Assert.True(Shows(p, "StarLight3 <star3>"));
		Assert.DoesNotContain(FindTiles(), x => x.objectType == ObjectType.Bomb);
		var s = p.Do("show");
		Assert.Contains("PassLevel: Level 1", s);
		Assert.Contains("PowerCount: 15", s);
		Assert.Equal(15, PlayerPrefs.GetInt("powerCount"));
		Assert.Equal(1, PlayerPrefs.GetInt("playermaxlevel"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelgrade1"));
		Assert.Contains("Share: ", p.Do("click PassManager.share"));
		s = p.Do("click UIManager.clickNextLevel", "wait 6", "show");
		Assert.Contains("scene LevelScene", s);
		Assert.Contains("LevelText: Level 2", s);
		Assert.Contains("[StartLevelManager.clickStartGame]", s);
		// Back on the map, level 1's cell shows the saved grade of 3 stars.
		Assert.Contains("[CommonLevel.OnClickLevel 1] <LevelCell> \"1\"\nStar <star3>", s);
	}

	[Fact] // lose: the defeat screen, 5 moves for 6 coins (the store when short), replay for 3 power (the power popup when short), the map
	public void Lose()
	{
		using var p = Level(1);
		LevelStructure.instance.levelRounds = 1;
		Assert.Contains("DefeatText: Out of moves", p.Do("tap 1 4", "wait 3", "show"));
		var s = p.Do("click UIManager.getMoreSteps", "wait 2", "show");
		Assert.Contains("Moves: 5", s);
		Assert.DoesNotContain("DefeatText", s);
		// Five more moves cost 6 of the 15 starting coins: 15 - 6 = 9.
		Assert.Equal(9, PlayerPrefs.GetInt("coinCount"));
		LevelStructure.instance.levelRounds = 1;
		// With 2 coins, below the 6-coin price, the same button opens the store instead and the
		// moves stay at 0.
		GlobalValue.coinCount = 2;
		At(1, 4).directionType = 4;
		s = p.Do("tap 1 4", "wait 3", "click UIManager.getMoreSteps", "wait 1.5", "show");
		Assert.Contains("[StoreManager.buyCoin coin10]", s);
		Assert.Contains("Moves: 0", s);
		Assert.Contains("DefeatText", p.Do("click StoreManager.closeClick", "wait 1.5", "show"));
		GlobalValue.i_powerCount = 2;
		s = p.Do("click UIManager.clickReset", "wait 1.5", "show");
		Assert.Contains("[PowerManager.BuyPower]", s);
		Assert.Contains("scene GameScene", s);
		GlobalValue.i_powerCount = 15;
		Assert.Contains("DefeatText", p.Do("click PowerManager.closeClick", "wait 1.5", "show"));
		s = p.Do("click UIManager.clickReset", "wait 4", "show");
		Assert.Contains("Moves: 5", s);
		// Replay from 15 power leaves 15 - 3 = 12 saved.
		Assert.Equal(12, PlayerPrefs.GetInt("powerCount"));
		LevelStructure.instance.levelRounds = 1;
		s = p.Do("tap 1 4", "wait 3", "click UIManager.closeScene", "wait 4", "show");
		Assert.Contains("scene LevelScene", s);
	}

	[Fact] // skills: unlocked with a guide at levels 3, 6, 9, 20, 30; a use costs one; the buy popup (3-7 coins), the store when short
	public void Skills()
	{
		using var p = Level(3);
		var s = p.Do("show");
		Assert.Contains("New skill: click UIManager.Skill1", s);
		Assert.DoesNotContain("UIManager.Skill2", s);
		s = p.Do("click UIManager.Skill1", "show");
		Assert.Equal(1, PlayerPrefs.GetInt("skillLock1"));
		Assert.DoesNotContain("New skill", s);
		Assert.Contains("[UIManager.CloseUseSkillBg] \"Remove one tile\"", s);
		s = p.Do("tap 2 2", "wait 2", "show");
		Assert.Equal(0, PlayerPrefs.GetInt("skillCount1"));
		Assert.Contains("[UIManager.Skill1] <removeOne>\n", s);
		Assert.True(SkillManager.instance.addSkillImage[0].gameObject.activeSelf);
		s = p.Do("click UIManager.Skill1", "wait 1", "show");
		Assert.Contains("SkillCost: 3", s);
		Assert.Contains("SkillName: Hammer", s);
		s = p.Do("click BuySkillManager.buySkillClick", "click BuySkillManager.closeClick", "wait 2", "show");
		// One use of the hammer took the count to 0, so the click opened the buy popup; buying at
		// 3 coins leaves 15 - 3 = 12.
		Assert.Equal(12, PlayerPrefs.GetInt("coinCount"));
		Assert.Contains("[UIManager.Skill1] <removeOne> \"1\"", s);
		GlobalValue.coinCount = 2;
		s = p.Do("click UIManager.Skill1", "tap 2 2", "wait 2", "click UIManager.Skill1", "wait 1", "click BuySkillManager.buySkillClick", "wait 1.5", "show");
		Assert.Contains("[StoreManager.buyCoin coin10]", s);
		// Each pair is the level n that unlocks skill k; the price follows k + 2, from 4 coins for
		// skill 2 to 7 for skill 5.
		foreach (var (n, k) in new[] { (6, 2), (9, 3), (20, 4), (30, 5) })
		{
			PlayerPrefs.SetInt("playermaxlevel", n - 1);
			p.Restart();
			Assert.Contains("New skill: click UIManager.Skill" + k, Enter(p, n));
			p.Do("click UIManager.Skill" + k, "click UIManager.CloseUseSkillBg");
			Assert.Equal(1, PlayerPrefs.GetInt("skillLock" + k));
			// A zero count makes the skill button open the buy popup rather than the use mode,
			// which is where the price is printed.
			GlobalValue.skillCount[k - 1] = 0;
			s = p.Do("click UIManager.Skill" + k, "wait 1", "show");
			Assert.Contains("SkillCost: " + (k + 2), s);
		}
	}

	[Fact] // the new-player guide over levels 1 and 2 and the map's gift
	public void Guide()
	{
		using var p = new Play();
		p.Do("click LevelGameManager.startUIGameClick", "wait 2", "click CommonLevel.OnClickLevel 1", "wait 1", "click StartLevelManager.clickStartGame", "wait 4");
		// On the first level the guide's pointer sits on the tile the player must tap.
		Assert.Equal(At(3, 6).transform.position, Pointer());
		p.Do("tap 3 6");
		Assert.Equal(2, PlayerPrefs.GetInt("Guide"));
		Assert.True(Shows(p, "[UIManager.closeScene] (disabled)"));
		Assert.Contains("[PassManager.share] (disabled)", p.Do("show"));
		p.Do("click UIManager.clickNextLevel", "wait 6", "click StartLevelManager.clickStartGame", "wait 4");
		for (int i = 3; i <= 5; i++)
		{
			Assert.Contains("Guide page " + i, p.Do("show"));
			// Each guide page is dismissed by tapping its clone object, moving Guide from 3 to 6.
			p.Do("tap GuidePage" + i + "(Clone)", "wait 0.1");
		}
		Assert.Equal(6, PlayerPrefs.GetInt("Guide"));
		Assert.Equal(At(3, 6).transform.position, Pointer());
		LevelStructure.instance.passRestrict = new int[10];
		p.Do("tap 3 6");
		Assert.Equal(7, GlobalValue.newPlayGuide);
		Assert.True(Shows(p, "[UIManager.clickNextLevel] (disabled)"));
		var s = p.Do("click UIManager.closeScene", "wait 4", "show");
		Assert.Contains("Guide: open the gift", s);
		s = p.Do("click StartUI.GiftClick", "wait 1", "show");
		Assert.Equal(8, PlayerPrefs.GetInt("Guide"));
		Assert.DoesNotContain("Guide: open the gift", s);
	}

	/// <summary>
	/// The guide object must have exactly one child, the pointer; Single throws otherwise.
	/// </summary>
	static Vector3 Pointer() => GameManager.instance.guideObject.transform.Cast<Transform>().Single().position;

	/// <summary>
	/// c is the column index and r the row within it; the cast throws if that entry is not a
	/// PlayingObject.
	/// </summary>
	static PlayingObject At(int c, int r) => (PlayingObject)ColumnManager.instance.gameColumns[c].playingObjectsScriptList[r];
}
