/*
 * Checks the map's popups and timers through Play. Map starts a player on the level map, and Later
 * writes PlayerPrefs, restarts and returns to the map, so the game reads them as on a later run.
 * Tests click popup buttons, wait in game time for videos and count downs, then compare the
 * printed screen with saved PlayerPrefs and GlobalValue fields. Saved times are Unix seconds, so
 * deadlines are checked as ranges around Now, allowing for the seconds the commands take. Id
 * completes 17 digits into an 18-character ID number, and IdChecks derives invalid ones from valid
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class PopupTests
{
	/// <summary>
	/// Unix seconds in UTC, the unit in which the saved deadlines are parsed and compared below.
	/// </summary>
	static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	static Play Map(bool taptap = false)
	{
		var p = new Play(taptap);
		p.Do("click LevelGameManager.startUIGameClick", "wait 2");
		return p;
	}

	/// <summary>
	/// Ints are saved with SetInt and everything else as its ToString text, so timestamps such as
	/// Now - 1 (a long) end up as strings, matching the GetString reads.
	/// </summary>
	static void Later(Play p, params (string k, object v)[] prefs)
	{
		foreach (var (k, v) in prefs)
			if (v is int i) PlayerPrefs.SetInt(k, i); else PlayerPrefs.SetString(k, v.ToString());
		p.Restart();
		p.Do("click LevelGameManager.startUIGameClick", "wait 2");
	}

	/// <summary>
	/// Needs exactly 17 digits: each digit is multiplied by its weight, and the sum mod 11 picks
	/// the last character. For "11010119900307123" the sum is 174, 174 % 11 = 9, and index 9 of the
	/// table is '3', giving "110101199003071233".
	/// </summary>
	static string Id(string d17)
	{
		int[] w = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
		// A remainder of 2 picks 'x', which is what IdChecks searches serial numbers for.
		return d17 + "10x98765432"[d17.Select((c, i) => (c - '0') * w[i]).Sum() % 11];
	}

	[Fact] // the power popup sells 15 power for 12 coins and gives 3 for a video
	public void PowerPopup()
	{
		using var p = Map();
		var s = p.Do("click UIViewManager.PowerClick 1", "wait 1", "click PowerManager.BuyPower", "wait 3", "show");
		// From 15 coins and 15 power, buying gives 15 - 12 = 3 coins and 15 + 15 = 30 power.
		Assert.Contains("CoinCount: 3\n", s);
		Assert.Contains("PowerCount: 30\n", s);
		Assert.Equal((3, 30), (PlayerPrefs.GetInt("coinCount"), PlayerPrefs.GetInt("powerCount")));
		// The 16-second wait covers the 15-second video panel plus a margin, after which 3 power
		// is added and the daily count drops to 9.
		s = p.Do("click PowerManager.FreePower", "wait 16", "show");
		Assert.Contains("PowerCount: 33\n", s);
		Assert.Contains("PowerWatchCount: 9/10", s);
		Assert.Equal((9, 33), (PlayerPrefs.GetInt("watchPowerVideoCount"), PlayerPrefs.GetInt("powerCount")));
	}

	[Fact] // the store gives 2 coins for a video; coin packs are bought through the billing stand-in
	public void CoinStore()
	{
		using var p = Map();
		var s = p.Do("click UIViewManager.StoreClick 1", "wait 1", "click StoreManager.FreeCoin", "wait 16", "show");
		// The free video adds 2 to the starting 15 coins.
		Assert.Contains("CoinCount: 17\n", s);
		Assert.Contains("StoreWatchCount: 9/10", s);
		Assert.Equal(9, PlayerPrefs.GetInt("watchCoinVideoCount"));
		s = p.Do("click StoreManager.buyCoin coin55", "wait 6", "show");
		Assert.Contains("Purchase: com.norvazo.peipei.penguin.travel.55\n", s);
		// Without TestPays the purchase is printed but no coins arrive.
		Assert.Contains("CoinCount: 17\n", s);
		try
		{
			// The finally resets the static flag even if the buy throws, so later tests do not
			// inherit paying purchases.
			UnityPurchasing.TestPays = true;
			s = p.Do("click StoreManager.buyCoin coin55", "wait 6", "show");
		}
		finally { UnityPurchasing.TestPays = false; }
		// The paid pack adds 55: 17 + 55 = 72.
		Assert.Contains("CoinCount: 72\n", s);
		Assert.Equal(72, PlayerPrefs.GetInt("coinCount"));
	}

	[Fact] // the TapTap store shows its own panel and "coming soon" for a second instead of buying
	public void TapTapStore()
	{
		using var p = Map(true);
		var s = p.Do("click UIViewManager.StoreClick 1", "wait 1", "click StoreManager.buyCoin coin55", "show");
		Assert.Contains("TapTapText: TapTap", s);
		Assert.Contains("ComingText: Coming soon", s);
		Assert.DoesNotContain("Purchase", s);
		Assert.False(GameObject.Find("ScrollView"));
		// The second buy 0.6 s after the first restarts the one-second message: it still shows at
		// 1.2 s, then is gone 1.1 s after the second click.
		Assert.Contains("ComingText", p.Do("wait 0.6", "click StoreManager.buyCoin coin55", "wait 0.6", "show")); // a second buy starts its second anew
		s = p.Do("wait 0.5", "show");
		Assert.DoesNotContain("ComingText", s);
		Assert.Equal(15, GlobalValue.coinCount);
	}

	[Fact] // the gift gives 2-5 coins, 2-5 power or one unlocked skill, doubled for a video; then its count down
	public void Gift()
	{
		using var p = Map();
		// A fresh player with no levels passed sees no gift button.
		Assert.DoesNotContain("GiftClick", p.Do("show"));
		var seen = new HashSet<string>();
		for (int k = 1; k <= 6; k++)
		{
			// Each round clears GiftTime so the gift is ready again; playermaxlevel 2 shows the
			// gift and skillLock1 makes the skill award possible.
			Later(p, ("playermaxlevel", 2), ("skillLock1", 1), ("GiftTime", "0"));
			// Only the first round takes the doubled reward, whose video needs the 18-second wait;
			// the others claim single.
			int m = k == 1 ? 2 : 1;
			// chooseClick cycles through boxes 2, 3 and 1 as k runs 1 to 6.
			var s = p.Do("show", "click StartUI.GiftClick", "wait 1", "click GiftManager.chooseClick " + (k % 3 + 1), "wait 1", "show");
			Assert.Contains("[StartUI.GiftClick] <GiftBox1>", s);
			// Group 1 is the award kind (Coin, Power or Skill1) and group 2 its one-digit count
			// from the popup.
			var a = Regex.Match(s, @"Award(\w+)\(Clone\).*\nGiftCount: (\d)").Groups;
			string t = a[1].Value;
			int n = int.Parse(a[2].Value), c = GlobalValue.coinCount, w = GlobalValue.i_powerCount, sk = GlobalValue.skillCount[0];
			seen.Add(t);
			Assert.InRange(n, t == "Skill1" ? 1 : 2, t == "Skill1" ? 1 : 5);
			s = p.Do("click GiftManager.getGiftClick " + m, "wait " + (m == 2 ? 18 : 2), "show");
			// Only the awarded kind grows, by count times multiplier; e.g. 3 coins on the doubled
			// first round add 6.
			Assert.Equal(t == "Coin" ? n * m : 0, GlobalValue.coinCount - c);
			Assert.Equal(t == "Power" ? n * m : 0, GlobalValue.i_powerCount - w);
			Assert.Equal(t == "Skill1" ? n * m : 0, PlayerPrefs.GetInt("skillCount1") - sk);
			Assert.Matches(@"\[StartUI.GiftClick\] \(disabled\) <GiftBoxGray>\nGiftCD: (10:00|09:5\d)\n", s);
			Assert.DoesNotContain("GiftManager", s);
			// Claiming sets GiftTime about 600 s ahead, shown as the 10:00 count down.
			Assert.InRange(long.Parse(PlayerPrefs.GetString("GiftTime")) - Now, 590, 600);
		}
		// With Play's fixed random seed, the six rounds hit all three award kinds.
		Assert.Equal(3, seen.Count);
	}

	[Fact] // settings switch music and sound (kept, muted), open the rate popup, more games and Facebook
	public void Settings()
	{
		using var p = Map();
		var sc = SoundController.Instance;
		var s = p.Do("click StartUI.SettingClick", "wait 1", "click SettingManager.musicClick", "click SettingManager.soundClick", "show");
		Assert.Contains("[SettingManager.musicClick] <musicOff>", s);
		Assert.Contains("[SettingManager.soundClick] <soundOff>", s);
		// Switching both off mutes both audio sources and saves 0 for each.
		Assert.True(sc.mainaudioSource.mute && sc.audioSource.mute);
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("IsMusic"), PlayerPrefs.GetInt("IsSound")));
		s = p.Do("click SettingManager.musicClick", "show");
		Assert.Contains("[SettingManager.musicClick] <musicOn>", s);
		Assert.Equal((false, true), (sc.mainaudioSource.mute, sc.audioSource.mute));
		// A restart shows the settings were kept: music on, sound off.
		Later(p);
		p.Do("click StartUI.SettingClick");
		sc.StopPlaySound(SoundController.SOUND_TYPE.GAME_WIN); // asked of another sound, the click plays on
		Assert.Equal((false, true), (sc.IsPlaying(SoundController.SOUND_TYPE.GAME_WIN), sc.IsPlaying(SoundController.SOUND_TYPE.CLICK)));
		s = p.Do("wait 1", "show");
		Assert.Matches("<musicOn>\n.*<soundOff>", s);
		s = p.Do("click SettingManager.moreGameClick", "click SettingManager.FBLike", "click StartUI.RateClick", "wait 1", "show");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", s);
		Assert.Contains("OpenURL: fb://page/", s);
		Assert.Contains("[RateManager.rateClick]", s);
	}

	[Fact] // the language switch reaches the settings' name, "Free", "Full" and "Level N"
	public void Languages()
	{
		using var p = Map();
		string[] l = { "English", "Chinese", "ChineseTraditional", "Japan", "Korea" },
			name = { "English", "简体中文", "繁體中文", "日本語", "한국어" },
			free = { "Free", "免费", "免費", "無料", "무료" },
			full = { "Full", "已满", "已滿", "満タン", "가득" },
			lv = { "Level 1", "第1关", "第1關", "レベル1", "레벨 1" };
		p.Do("click StartUI.SettingClick", "wait 1", "click UIViewManager.PowerClick 1", "wait 1");
		// Runs from Korean down to English, so the game is left in English, and each round opens
		// and closes level 1's popup to print its title.
		for (int i = 4; i >= 0; i--)
		{
			var s = p.Do("click SettingManager.ChangeLanguage", "click ChangeLanguageManager.changeLangeClick " + l[i], "click CommonLevel.OnClickLevel 1", "wait 1", "show", "click StartUI.closeStartUI", "wait 1");
			Assert.Contains("LanguageText: " + name[i] + "\n", s);
			Assert.Contains("PowerCDTime: " + free[i] + "\n", s);
			Assert.Contains("PowerRecover: " + full[i] + "\n", s);
			Assert.Contains("LevelText: " + lv[i] + "\n", s);
			// Choosing a language also closes the language popup.
			Assert.DoesNotContain("ChangeLanguageManager", s);
		}
	}

	[Fact] // 3 or more stars open the store page and disable the rate button for good; fewer just close
	public void Rate()
	{
		using var p = Map();
		var s = p.Do("click StartUI.SettingClick", "wait 1", "click StartUI.RateClick", "wait 1", "click RateManager.starClick 2", "show");
		// Two stars lit and the third still gray.
		Assert.Contains("[RateManager.starClick 2] <star1>\n[RateManager.starClick 3] <star1> (gray)", s);
		s = p.Do("click RateManager.rateClick", "wait 1", "show");
		// Below 3 stars the rate button closes the popup without opening a URL or saving isRate.
		Assert.DoesNotMatch("OpenURL|RateManager", s);
		Assert.Equal(0, PlayerPrefs.GetInt("isRate"));
		s = p.Do("click StartUI.RateClick", "wait 1", "show");
		// Reopening the popup starts with no gray stars.
		Assert.DoesNotContain("(gray)", s);
		s = p.Do("click RateManager.starClick 3", "click RateManager.rateClick", "wait 1", "show");
		Assert.Contains("OpenURL: market://details?id=com.norvazo.peipei.penguin.travel\n", s);
		Assert.Contains("[StartUI.RateClick] (disabled)", s);
		Assert.DoesNotContain("RateManager", s);
		Assert.Equal(1, PlayerPrefs.GetInt("isRate"));
		// isRate is kept, so the rate button stays disabled after a restart.
		Later(p);
		Assert.Contains("[StartUI.RateClick] (disabled)", p.Do("click StartUI.SettingClick", "wait 1", "show"));
	}

	[Fact] // back on the map the rate popup offers itself at max level 5, 10 and 15 until rated
	public void RateOffered()
	{
		using var p = new Play();
		// Each tuple is max level, isRate and whether the popup should appear: only unrated
		// players at 5, 10 or 15.
		foreach (var (max, rated, want) in new[] { (5, 0, true), (10, 0, true), (15, 0, true), (4, 0, false), (6, 0, false), (5, 1, false) })
		{
			PlayerPrefs.SetInt("playermaxlevel", max);
			PlayerPrefs.SetInt("isRate", rated);
			p.Restart();
			// Right after a restart the popup must not appear; GlobalValue.i_start is then cleared
			// before LevelScene is loaded directly.
			Assert.DoesNotContain("RateManager", p.Do("wait 1", "show"));
			GlobalValue.i_start = false;
			SceneManager.LoadScene("LevelScene");
			Assert.Equal(want, p.Do("wait 1", "show").Contains("[RateManager.rateClick]"));
		}
	}

	[Fact] // the real-name form shows each wrong field's error, saves the sign-in and is gone on later runs
	public void RealName()
	{
		using var p = Map();
		var s = p.Do("click RealNameController.sureClick", "show");
		Assert.Contains("RealName.nameError: 请输入2-6个汉字的姓名\nRealName.phoneError: 请输入正确的手机号\nRealName.idError: 请输入正确的身份证号", s);
		// The name and ID pass, but a phone starting with 2 keeps its error and IsSignIn stays 0.
		s = p.Do("type RealName.name 张三", "type RealName.id " + Id("11010119900307123"), "type RealName.phone 2381234567", "click RealNameController.sureClick", "show");
		Assert.Contains("phoneError", s);
		Assert.DoesNotMatch("nameError|idError", s);
		Assert.Equal(0, PlayerPrefs.GetInt("IsSignIn"));
		s = p.Do("type RealName.phone 13812345678", "click RealNameController.sureClick", "show");
		Assert.DoesNotContain("RealName", s);
		Assert.Equal(1, PlayerPrefs.GetInt("IsSignIn"));
		// The saved IsSignIn keeps the form away on the next run.
		p.Restart();
		Assert.DoesNotContain("RealName", p.Do("show"));
	}

	[Fact] // ID card (region, date, age 1-120, check digit), name (2-6 Han) and phone (1[34578] + 9 digits)
	public void IdChecks()
	{
		using var p = Map();
		// An ID passes when the form, after submit, prints no idError; the name field stays empty
		// throughout.
		bool ok(string id) => !p.Do("type RealName.id " + id, "click RealNameController.sureClick", "show").Contains("idError");
		// Date of birth y years and d days before today as yyyyMMdd; b(0, 1) is yesterday, too
		// young at below 1 year.
		string b(int y, int d = 0) => DateTime.Today.AddYears(-y).AddDays(-d).ToString("yyyyMMdd");
		// Serial numbers 100 to 999 are tried until the check character comes out as 'x'.
		var x = Enumerable.Range(100, 900).Select(n => Id("11010119900307" + n)).First(n => n.EndsWith("x"));
		var v = Id("11010119900307123");
		// Valid: the base ID, ages exactly 1 and 120 with other region codes, and an 'x' check
		// character in either case.
		foreach (var id in new[] { v, Id("650102" + b(1) + "001"), Id("820102" + b(120) + "001"), x, x.ToUpper() })
			Assert.True(ok(id), id);
		// Invalid: two region codes, February 30, month 13, ages 0 and 121, a changed check digit,
		// 17 characters, a letter check digit and the empty string.
		foreach (var id in new[] { Id("99010119900307123"), Id("10010119900307123"), Id("11010119900230123"), Id("11010119901307123"),
			Id("110101" + b(0, 1) + "123"), Id("110101" + b(121) + "123"), v.Remove(17) + (v[17] == '0' ? "1" : "0"), v.Remove(17), v.Remove(17) + "a", "" })
			Assert.False(ok(id), id);
		Assert.Contains("RealName.nameError", p.Do("show"));
		Assert.All(new[] { "张三", "欧阳娜娜", "一二三四五六" }, n => Assert.True(RealNameController.CheckName(n)));
		Assert.All(new[] { "张", "一二三四五六七", "张3", "Tom", "张 三", "" }, n => Assert.False(RealNameController.CheckName(n)));
		Assert.All(new[] { "13812345678", "14012345678", "15912345678", "17012345678", "18812345678" }, n => Assert.True(RealNameController.IsMobilePhone(n)));
		Assert.All(new[] { "12812345678", "16812345678", "1381234567", "138123456789", "23812345678", "1381234567a" }, n => Assert.False(RealNameController.IsMobilePhone(n)));
	}

	[Fact] // the ad panel counts down its 15 seconds and closes; the next video starts afresh at 15
	public void AdPanel()
	{
		using var p = Map();
		// Shows at 0 s, 1.1 s and 14.1 s into the 15-second video.
		var s = p.Do("click UIViewManager.StoreClick 1", "wait 1", "click StoreManager.FreeCoin", "show", "wait 1.1", "show", "wait 13", "show");
		Assert.Matches("还有[12]秒结束\n[^$]*$", s);
		Assert.Contains("TimeText: 广告假装播放中还有15秒结束\n", s);
		Assert.Contains("TimeText: 广告假装播放中还有14秒结束\n", s);
		// The 2 coins come only when the panel closes, so the count is still 15.
		Assert.Equal(15, GlobalValue.coinCount);
		// 15.6 s after the start the panel has closed, and a new video prints a single fresh
		// 15-second text.
		s = p.Do("wait 1.5", "show", "click StoreManager.FreeCoin", "show");
		Assert.Single(Regex.Matches(s, "TimeText"));
		Assert.Contains("TimeText: 广告假装播放中还有15秒结束\n", s);
		Assert.Equal(17, GlobalValue.coinCount);
	}

	[Fact] // daily videos: the 10th leaves 0, disables the button and starts 24 h; once passed, 10 again
	public void VideoCounts()
	{
		using var p = new Play();
		// A count of 1 on each lets one video empty it; the second click on each disabled button
		// starts no video.
		Later(p, ("watchPowerVideoCount", 1), ("watchCoinVideoCount", 1));
		var s = p.Do("click UIViewManager.PowerClick 1", "wait 1", "click PowerManager.FreePower", "wait 16", "click PowerManager.FreePower", "click UIViewManager.StoreClick 1", "wait 1", "click StoreManager.FreeCoin", "wait 16", "click StoreManager.FreeCoin", "wait 1", "show");
		Assert.Matches(@"PowerWatchCount: 0/10\nPowerCDTime: (24:00:00|23:59:\d\d)\n\[PowerManager.FreePower\] \(disabled\)", s);
		Assert.Matches(@"StoreWatchCount: 0/10\nStoreCDTime: (24:00:00|23:59:\d\d)\n\[StoreManager.FreeCoin\] \(disabled\)", s);
		Assert.DoesNotContain("TimeText", s);
		// Both refill deadlines are set about 24 h (86400 s) ahead.
		Assert.All(new[] { "recoverWatchPower_time", "recoverWatchCoin_time" }, k => Assert.InRange(long.Parse(PlayerPrefs.GetString(k)) - Now, 86380, 86400));
		Later(p, ("recoverWatchPower_time", Now - 1), ("recoverWatchCoin_time", Now - 1));
		s = p.Do("click UIViewManager.PowerClick 1", "click UIViewManager.StoreClick 1", "wait 1", "show");
		Assert.Contains("PowerWatchCount: 10/10\nPowerCDTime: Free\n[PowerManager.FreePower]\n", s);
		Assert.Contains("StoreWatchCount: 10/10\nStoreCDTime: Free\n[StoreManager.FreeCoin]\n", s);
		Assert.Equal((10, 10), (PlayerPrefs.GetInt("watchPowerVideoCount"), PlayerPrefs.GetInt("watchCoinVideoCount")));
		// The old deadline was two days and 5 s ago, so it moves ahead by whole days only, to
		// about Now - 5.
		Later(p, ("watchPowerVideoCount", 0), ("recoverWatchPower_time", Now - 2 * 86400 - 5), ("powerCount", 10), ("recoverPowerTime", Now + 300));
		Assert.Equal(10, GlobalValue.watchPowerVideoCount); // two days past its 24 h: full at the start, the next 24 h counted from the last
		Assert.InRange(long.Parse(PlayerPrefs.GetString("recoverWatchPower_time")) - Now, -6, -4);
		Later(p, ("watchCoinVideoCount", 0), ("recoverWatchCoin_time", Now - 2 * 86400 - 5));
		Assert.Equal(10, GlobalValue.watchCoinVideoCount);
		Assert.InRange(long.Parse(PlayerPrefs.GetString("recoverWatchCoin_time")) - Now, -6, -4);
	}

	[Fact] // count downs: power +3 each 10 minutes up to 15, also while away; the gift again after 10 minutes
	public void CountDowns()
	{
		using var p = new Play();
		// Power 6 with its next refill 300 s away: 05:00 left, half of the 10-minute interval.
		Later(p, ("powerCount", 6), ("recoverPowerTime", Now + 300), ("playermaxlevel", 2));
		var s = p.Do("click StartUI.GiftClick", "wait 1", "click GiftManager.chooseClick 2", "click GiftManager.getGiftClick 1", "wait 2", "show");
		Assert.Matches(@"PowerCount: \d+\nPowerRecover: (05:00|04:5\d)\nPowerProcess fill 0.5", s);
		// Claiming the gift turns its light off and starts its count down.
		Assert.False(StartUI.instance.GiftImageLight1.gameObject.activeSelf);
		int w = GlobalValue.i_powerCount;
		// Both deadlines are pushed into the past, so the next second adds 3 power, starts a new
		// 10:00 and makes the gift ready again.
		GlobalValue.i_recoverPower_time = GlobalValue.i_Gift_time = Now - 1;
		s = p.Do("wait 1", "show");
		Assert.Matches($@"PowerCount: {w + 3}\nPowerRecover: (10:00|09:5\d)\n", s);
		Assert.Contains("[StartUI.GiftClick] <GiftBox1>\nGiftCD: \n", s);
		Assert.True(StartUI.instance.GiftImageLight1.gameObject.activeSelf);
		Assert.Equal(w + 3, PlayerPrefs.GetInt("powerCount"));
		// 900 s past the deadline counts two refills: 3 + 3 + 3 = 9.
		Later(p, ("powerCount", 3), ("recoverPowerTime", Now - 900));
		Assert.Contains("PowerCount: 9\n", p.Do("show"));
		// One refill from 12 reaches the cap of 15, and the count down shows Full.
		Later(p, ("powerCount", 12), ("recoverPowerTime", Now - 1));
		Assert.Contains("PowerCount: 15\nPowerRecover: Full\n", p.Do("show"));
	}

	[Fact] // short of coins the power popup opens the store, whose close brings the power popup back; its close ends it
	public void ShortPaths()
	{
		using var p = new Play();
		Later(p, ("coinCount", 12));
		// The first buy spends all 12 coins for 30 power; the second, short of coins, replaces the
		// power popup with the store.
		var s = p.Do("click UIViewManager.PowerClick 1", "wait 1", "click PowerManager.BuyPower", "wait 1", "click PowerManager.BuyPower", "wait 2", "show");
		Assert.Equal((0, 30), (GlobalValue.coinCount, GlobalValue.i_powerCount));
		Assert.Contains("[StoreManager.FreeCoin]", s);
		Assert.DoesNotContain("PowerManager", s);
		s = p.Do("click StoreManager.closeClick", "wait 2", "show");
		Assert.Contains("[PowerManager.BuyPower]", s);
		Assert.DoesNotContain("StoreManager", s);
		s = p.Do("click PowerManager.closeClick", "wait 2", "click UIViewManager.StoreClick 1", "wait 1", "click StoreManager.closeClick", "wait 2", "show");
		Assert.DoesNotMatch(@"\[(Power|Store)Manager\.", s);
		// Closing both popups leaves showType 0 and scrolling on the map enabled again.
		Assert.Equal((0, 0, 30), (GlobalValue.showType, GlobalValue.coinCount, PlayerPrefs.GetInt("powerCount")));
		Assert.True(LevelGameManager.instance.canSlide);
	}
}
