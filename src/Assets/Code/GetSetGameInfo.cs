/*
 * Loads saved progress, currency, skill data and timers from PlayerPrefs into GlobalValue at
 * startup, and writes first-run defaults when the cookies key is absent. Start builds the key
 * names, then runs SetInfo (first run only) and GetInfo in that order, so the defaults exist
 * before they are read. GetInfo also works out the chapter, restores the power and video-watch
 * counters from the real time that has passed, and applies the saved music and sound mute flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GetSetGameInfo : MonoBehaviour {

	/// <summary>
	/// Key names levelgrade1 to levelgrade120, one per level; the skill lists below hold skillLock1
	/// to skillLock5 and skillCount1 to skillCount5.
	/// </summary>
	private List<string> list_level_grade = new List<string>(); 

	private List<string> list_skill_lock = new List<string>();

	private List<string> list_skill_count = new List<string>();

	void Start () {

		// Fresh lists are created here and filled by GetInfo in key order, so GlobalValue indexes
		// line up with these key lists.
		GlobalValue.levelgrade = new List<int> ();

		for (int i = 0; i < 120; i++) {
			list_level_grade.Add("levelgrade"+(i+1).ToString());
		}

		GlobalValue.skillLock = new List<int> ();

		for (int k = 0; k < 5; k++) {
			list_skill_lock.Add("skillLock"+(k+1).ToString());
		}

		GlobalValue.skillCount = new List<int> ();

		for (int k = 0; k < 5; k++) {
			list_skill_count.Add("skillCount"+(k+1).ToString());
		}

		// The cookies key is written only by SetInfo, so its presence marks a save that has
		// already been set up.
		if (PlayerPrefs.HasKey ("cookies")) {
			GetInfo();
		}else{
			SetInfo();
			GetInfo();
		}
	}

	void SetInfo(){
		for (int i = 0; i < 120; i++) {
			PlayerPrefs.SetInt(list_level_grade[i],0);
		}
		for (int i = 0; i < 5; i++) {
			PlayerPrefs.SetInt(list_skill_lock[i],0);
		}
		for (int i = 0; i < 5; i++) {
			// Each of the five skills starts with one use.
			PlayerPrefs.SetInt(list_skill_count[i],1);
		}
		PlayerPrefs.SetInt ("cookies", 0);
		PlayerPrefs.SetInt ("playermaxlevel", 0);
		PlayerPrefs.SetInt ("infmaxlevel", 0);

		PlayerPrefs.SetInt("powerCount",15);
		// Timestamps are saved as strings because PlayerPrefs has no long type, and GetInfo parses
		// them back with long.Parse.
		PlayerPrefs.SetString("recoverPowerTime","0");

		PlayerPrefs.SetInt("watchPowerVideoCount",10);
		PlayerPrefs.SetInt("watchCoinVideoCount",10);


		PlayerPrefs.SetString("recoverWatchPower_time","0");
		PlayerPrefs.SetString("recoverWatchCoin_time","0");


		PlayerPrefs.SetInt ("coinCount", 15);

		PlayerPrefs.SetString ("GiftTime","0");

		PlayerPrefs.SetInt ("Guide", 0);

		PlayerPrefs.SetInt ("isRate", 0);

		PlayerPrefs.SetInt ("IsMusic", 1);
		PlayerPrefs.SetInt ("IsSound", 1);

		PlayerPrefs.SetInt ("IsSignIn", 0);
	}


	void GetInfo(){
		for (int i = 0; i < list_level_grade.Count; i++) {
			GlobalValue.levelgrade.Add(PlayerPrefs.GetInt(list_level_grade[i]));
		}

		for (int i = 0; i < list_skill_lock.Count; i++) {
			GlobalValue.skillLock.Add(PlayerPrefs.GetInt(list_skill_lock[i]));
		}

		for (int i = 0; i < list_skill_count.Count; i++) {
			GlobalValue.skillCount.Add(PlayerPrefs.GetInt(list_skill_count[i]));
		}

		GlobalValue.i_recoverPower_time = long.Parse (PlayerPrefs.GetString ("recoverPowerTime"));

		GlobalValue.i_powerCount = PlayerPrefs.GetInt ("powerCount");

		GlobalValue.i_player_max_level = PlayerPrefs.GetInt("playermaxlevel");

		GlobalValue.f_soundvalue = PlayerPrefs.GetFloat("bgsound");


		GlobalValue.watchPowerVideoCount = PlayerPrefs.GetInt ("watchPowerVideoCount");
		GlobalValue.watchCoinVideoCount = PlayerPrefs.GetInt ("watchCoinVideoCount");
		GlobalValue.coinCount = PlayerPrefs.GetInt ("coinCount");

		GlobalValue.i_recoverWatchPower_time = long.Parse (PlayerPrefs.GetString ("recoverWatchPower_time"));
		GlobalValue.i_recoverWatchCoin_time = long.Parse (PlayerPrefs.GetString ("recoverWatchCoin_time"));

		GlobalValue.i_Gift_time = long.Parse (PlayerPrefs.GetString ("GiftTime"));

		GlobalValue.newPlayGuide = PlayerPrefs.GetInt ("Guide");

		GlobalValue.isRate = PlayerPrefs.GetInt ("isRate");


		int tempChapter = 1;

		// Each chapter spans 30 levels: a max level of 0 to 30 is chapter 1, 31 to 60 is chapter
		// 2, 61 to 90 is chapter 3, and 91 to 120 is chapter 4. Anything above 120 keeps chapter
		// 1.
		if (GlobalValue.i_player_max_level < 31) {
			tempChapter = 1;
		}else if(GlobalValue.i_player_max_level > 30 && GlobalValue.i_player_max_level < 61){
			tempChapter = 2;
		}else if(GlobalValue.i_player_max_level > 60 && GlobalValue.i_player_max_level < 91){
			tempChapter = 3;
		}else if(GlobalValue.i_player_max_level > 90 && GlobalValue.i_player_max_level < 121){
			tempChapter = 4;
		}

		GlobalValue.i_Now_chapter = tempChapter;


		// Counts the milliseconds from the epoch, taken as local time, to now. Below, this is
		// divided by 1000 with integer division to give whole seconds that can be compared with
		// the stored timestamps.
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0)); 
		DateTime nowTime = DateTime.Now; 
		long nowDateTime = (long)Math.Round((nowTime - startTime).TotalMilliseconds, MidpointRounding.AwayFromZero);



		double recoverPower = nowDateTime / 1000 - GlobalValue.i_recoverPower_time;

		// Power refills by 3 for each full i_power_CD interval, up to 15. With 6 power and 1900 s
		// elapsed, floor(1900/600) = 3 brings power to 15. The timestamp then moves on by 1800 s,
		// so the remaining 100 s counts toward the next refill.
		if(GlobalValue.i_powerCount < 15 && recoverPower > 0){
			int powerRecovers = (int)Math.Floor(recoverPower / GlobalValue.i_power_CD);
			int nowPower = GlobalValue.i_powerCount + powerRecovers * 3;

			if(nowPower > 15 ){
				GlobalValue.i_powerCount = 15;
			}else{
				GlobalValue.i_powerCount = nowPower;
			}

			GlobalValue.i_recoverPower_time += powerRecovers * GlobalValue.i_power_CD;
			PlayerPrefs.SetString("recoverPowerTime",GlobalValue.i_recoverPower_time.ToString());
			PlayerPrefs.SetInt ("powerCount", GlobalValue.i_powerCount);
		}

		// A used-up watch counter returns to 10 once a full i_Watch_CD has passed since its
		// timestamp, and the timestamp then advances by whole intervals only. Because of the
		// else-if, the coin counter is checked only when the power counter is not zero.
		if(GlobalValue.watchPowerVideoCount == 0){
			double recoverWatchPower = nowDateTime / 1000 - GlobalValue.i_recoverWatchPower_time;

			if(recoverWatchPower > 0){

				int powerRecovers = (int)Math.Floor(recoverWatchPower / GlobalValue.i_Watch_CD);
				int nowPower = GlobalValue.watchPowerVideoCount + powerRecovers;
				
				if(nowPower > 0 ){
					GlobalValue.watchPowerVideoCount = 10;
				}

				GlobalValue.i_recoverWatchPower_time += powerRecovers * GlobalValue.i_Watch_CD;
				PlayerPrefs.SetString("recoverWatchPower_time",GlobalValue.i_recoverWatchPower_time.ToString());
				PlayerPrefs.SetInt ("watchPowerVideoCount", GlobalValue.watchPowerVideoCount);
			}
		}else if(GlobalValue.watchCoinVideoCount == 0){
			double recoverWatchCoin = nowDateTime / 1000 - GlobalValue.i_recoverWatchCoin_time;

			if(recoverWatchCoin > 0){
				
				int powerRecovers = (int)Math.Floor(recoverWatchCoin / GlobalValue.i_Watch_CD);
				int nowPower = GlobalValue.watchCoinVideoCount + powerRecovers;
				
				if(nowPower > 0 ){
					GlobalValue.watchCoinVideoCount = 10;
				}
				
				GlobalValue.i_recoverWatchCoin_time += powerRecovers * GlobalValue.i_Watch_CD;
				PlayerPrefs.SetString("recoverWatchCoin_time",GlobalValue.i_recoverWatchCoin_time.ToString());
				PlayerPrefs.SetInt ("watchCoinVideoCount", GlobalValue.watchCoinVideoCount);
			}
		}


		// Values other than 0 or 1 leave SoundController's mute state unchanged.
		if (PlayerPrefs.GetInt ("IsMusic") == 0) {
			SoundController.Instance.MuteBgMusic (true);
		} else if (PlayerPrefs.GetInt ("IsMusic") == 1) {
			SoundController.Instance.MuteBgMusic (false);
		}

		if (PlayerPrefs.GetInt ("IsSound") == 0) {
			SoundController.Instance.MuteAllSound (true);
		} else if (PlayerPrefs.GetInt ("IsSound") == 1) {
			SoundController.Instance.MuteAllSound (false);
		}


	}
}
