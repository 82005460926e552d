/*
 * Drives the game through a Play harness by sending text commands (click, wait, drag, key, show)
 * to Do and checking the text it returns, PlayerPrefs and live component fields. Tests that need a
 * given save state write PlayerPrefs with Set or Due and then call Restart, so the game reads
 * those values as it starts again. The tests cover launch defaults, power recovery, the world map,
 * the level popup, sound, social calls and canvas scaling.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Unix seconds, the same unit that Due writes into recoverPowerTime.
	/// </summary>
	static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	static void Set(string k, int v) => PlayerPrefs.SetInt(k, v);
	/// <summary>
	/// Stores a recovery timestamp that many seconds in the past, as decimal text; Due(1) makes it
	/// one second old.
	/// </summary>
	static void Due(long ago) => PlayerPrefs.SetString("recoverPowerTime", (Now - ago).ToString());
	/// <summary>
	/// The title screen's start click, sent before any test that works on the map.
	/// </summary>
	const string Title = "click LevelGameManager.startUIGameClick";

	[Fact] // Launch: starting state saved, title, its button brings in the bars, progress kept
	public void Launch()
	{
		Assert.Equal(1, Program.Main(new[] { "--screen", "640" })); // a bad size is reported, not thrown
		using var p = new Play();
		foreach (var k in new[] { "powerCount", "coinCount" }) Assert.Equal(15, PlayerPrefs.GetInt(k));
		for (int i = 1; i <= 5; i++) Assert.Equal(1, PlayerPrefs.GetInt("skillCount" + i));
		// With 0/1 flags, the bitwise AND is 1 only when music and sound are both on.
		Assert.Equal(1, PlayerPrefs.GetInt("IsMusic") & PlayerPrefs.GetInt("IsSound"));
		var s = p.Do("show");
		Assert.Contains("Title: PeiPei Penguin Travel", s);
		Assert.Contains("PowerCount: 15", s);
		Assert.Contains("CoinCount: 15", s);
		var lg = LevelGameManager.instance;
		Assert.False(lg.UIcoinObject.isIn);
		p.Do(Title, "wait 2");
		Assert.True(lg.UIcoinObject.isIn && lg.UIpowerObject.isIn && lg.UIphotoButton.isIn);
		Assert.DoesNotContain("Title:", p.Do("show"));
		// Starting level 1 spends power, so after the restart the count reads 12, not 15.
		p.Do("click CommonLevel.OnClickLevel 1", "wait 1", "click StartLevelManager.clickStartGame", "wait 3");
		p.Restart();
		s = p.Do("show");
		Assert.Contains("Title:", s);
		Assert.Contains("PowerCount: 12", s);
		// A timestamp that has just passed tops the count from 12 back up to 15.
		Due(1);
		p.Restart();
		Assert.Contains("PowerCount: 15", p.Do("wait 1", "show"));
	}

	[Fact] // Launch: power comes back 3 each 10 minutes, up to 15
	public void PowerRecovers()
	{
		using var p = new Play();
		Set("powerCount", 14);
		Due(1);
		p.Restart();
		Assert.Contains("PowerCount: 15", p.Do("wait 1", "show"));
		Set("powerCount", 3);
		// The expected 9 is 3 plus two steps of 3: the timestamp that has passed counts as one
		// step, as Due(1) shows, and 930 seconds also spans one more full 600-second interval.
		Due(930);
		p.Restart();
		Assert.Contains("PowerCount: 9", p.Do("wait 1", "show"));
	}

	[Fact] // World map: level states, penguin, drag scrolls sections, return
	public void WorldMap()
	{
		using var p = new Play();
		for (int i = 1; i <= 3; i++) Set("levelgrade" + i, i);
		Set("playermaxlevel", 3);
		p.Restart();
		var s = p.Do(Title, "wait 2", "show");
		// Levels up to playermaxlevel show their number and a star sprite that matches their
		// grade.
		for (int i = 1; i <= 3; i++) Assert.Contains($"Level {i}] <LevelCell> \"{i}\"\nStar <star{i}>", s);
		// Level 4, next after the max, shows its number but no star; level 5 is the gray locked
		// cell.
		Assert.Contains("Level 4] <LevelCell> \"4\"\n[", s);
		Assert.Contains("Level 5] <LevelCellGray>", s);
		var lo = LevelGameManager.instance.LevelObject.transform;
		// The penguin marker lines up with level 4, checked to one decimal place.
		Assert.Equal(lo.Find("Section1(Clone)/LevelObject4").position.x, lo.Find("NowLevelImage").position.x, 1);
		float x = lo.localPosition.x;
		s = p.Do("drag -3000", "wait 3", "show");
		// The drag scrolls the map far enough that the first section's levels are no longer listed
		// and level 31 is.
		Assert.True(lo.localPosition.x < x - 3000);
		Assert.DoesNotContain("Level 1]", s);
		Assert.Contains("Level 31]", s);
		s = p.Do("click StartUI.ReturnNowLevelClick", "wait 3", "show");
		Assert.Equal(x, lo.localPosition.x, 1);
		Assert.Contains("Level 1]", s);
		Assert.DoesNotContain("Level 31]", s);
		var near = lo.parent.Find("Near");
		// After an oversized drag the map stops at its end, so its offset from the Near layer does
		// not change.
		float gap = lo.localPosition.x - near.localPosition.x;
		p.Do("drag -40000", "wait 3");
		Assert.Equal(gap, lo.localPosition.x - near.localPosition.x, 1); // at the map's end the levels stay on their ground
	}

	[Fact] // Level popup: conditions, close, coming soon, locked
	public void LevelPopup()
	{
		using var p = new Play();
		Set("playermaxlevel", 89);
		Set("levelgrade89", 1);
		p.Restart();
		// Level 91 is past the last level and opens neither the goals popup nor the coming-soon
		// text.
		var s = p.Do(Title, "wait 2", "click CommonLevel.OnClickLevel 91", "wait 1", "show");
		Assert.DoesNotContain("LevelText:", s);
		Assert.DoesNotContain("Coming soon", s);
		s = p.Do("click CommonLevel.OnClickLevel 89", "wait 1", "show");
		// Level 89 lists its three goals, each as an icon followed by a count.
		Assert.Contains("LevelText: Level 89\nIcon <fish>\nCount: 8\nIcon <Jelly1>\nCount: 14\nIcon <monster>\nCount: 4", s);
		s = p.Do("click StartUI.closeStartUI", "wait 1", "show");
		Assert.DoesNotContain("LevelText:", s);
		Assert.DoesNotContain("\nCount:", s);
		s = p.Do("click CommonLevel.OnClickLevel 90", "wait 1", "show");
		Assert.Contains("WaitingText: Coming soon", s);
		Assert.DoesNotContain("LevelText:", s);
	}

	[Fact] // Sound: click sound, music across scenes, mute from launch
	public void Sound()
	{
		using var p = new Play();
		var sc = SoundController.Instance;
		p.Do(Title);
		// Clicking the title plays the click clip on the effects source.
		Assert.True(sc.audioSource.clip.name == "click" && sc.audioSource.isPlaying);
		Assert.False(sc.mainaudioSource.mute || sc.audioSource.mute);
		p.Do("wait 2", "click CommonLevel.OnClickLevel 1", "wait 1", "click StartLevelManager.clickStartGame", "wait 3");
		Assert.Contains("scene GameScene", p.Do("show"));
		// The Unity object truth test fails if the controller was destroyed, so this checks that
		// it survives the scene change.
		Assert.True(sc && sc.mainaudioSource.isPlaying);
		Assert.Contains("scene LevelScene", p.Do("click UIManager.settingClick", "wait 1", "click SettingManager.exitClick", "wait 3", "show"));
		Assert.True(sc && sc.mainaudioSource.isPlaying);
		Set("IsMusic", 0);
		Set("IsSound", 0);
		p.Restart();
		sc = SoundController.Instance;
		Assert.True(sc.mainaudioSource.mute && sc.audioSource.mute);
	}

	[Fact] // Social and sharing: sign-in, boards, share, promotion on the third opening, Escape
	public void Social()
	{
		using var p = new Play();
		Assert.Contains("Social.Authenticate: not signed in\nAuthenticate failed!", p.Do(Title, "wait 2"));
		Assert.Contains("Social.ShowLeaderboardUI: not signed in", p.Do("click NorvaZoUtils.ShowLeaderBoard"));
		Assert.Contains("Social.ShowAchievementsUI: not signed in", p.Do("click NorvaZoUtils.ShowAchievement"));
		// Share writes to Console, so output is captured by swapping Console.Out and restoring it
		// before asserting.
		var w = new StringWriter();
		var o = Console.Out;
		Console.SetOut(w);
		NorvaZoUtils.Instance.Share();
		Console.SetOut(o);
		Assert.StartsWith("Share: Travel the world with PeiPei.", w.ToString());
		p.Restart();
		// The first launch and one restart make two openings, with no promotion; the next restart
		// is the third.
		Assert.DoesNotContain("Promotion", p.Do(Title, "wait 2"));
		p.Restart();
		Assert.Contains("Promotion", p.Do(Title, "wait 2"));
		Assert.False(Player.Done);
		p.Do("key escape");
		Assert.True(Player.Done);
	}

	/// <summary>
	/// matchWidthOrHeight 1 matches height and 0 matches width: 640x960 and 960x640 match height,
	/// while the tall 640x1386 matches width.
	/// </summary>
	[Theory] // 19 Screen fit: match width or height by the screen's shape
	[InlineData(640, 960, 1)]
	[InlineData(960, 640, 1)]
	[InlineData(640, 1386, 0)]
	public void ScreenFit(int w, int h, float m)
	{
		using var p = new Play(width: w, height: h);
		Assert.Equal(m, GameObject.Find("MapCanvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
	}
}
