/*
 * Holds static game state shared across scenes and scripts. GetSetGameInfo fills the saved fields
 * from PlayerPrefs at startup, and other managers read and change them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalValue{

	public static int i_want_level;

	public static List<int> levelgrade;

	public static List<int> levelbest;

	public static int i_player_max_level; 

	public static float f_soundvalue;


	public static string wantGoScene;

	public static bool isReach = false;

	public static bool isNextLevel = false;
	
	public static int i_current_grade;

	public static int i_powerCount;

	/// <summary>
	/// Timestamps in whole seconds since the epoch, compared with the current time in
	/// GetSetGameInfo.
	/// </summary>
	public static long i_recoverPower_time;
	public static long i_recoverWatchPower_time;
	public static long i_recoverWatchCoin_time;

	/// <summary>
	/// Intervals in seconds: 600 s for each power refill step, and 86400 s before a used-up watch
	/// counter resets.
	/// </summary>
	public static long i_power_CD = 600;
	public static long i_Watch_CD = 86400;
	public static long i_Gift_CD = 600;
	public static long i_Gift_time;


	public static int i_Now_chapter;


	public static bool isGameOver = false;

	public static bool i_start = true;

	public static int coinCount;

	public static int watchPowerVideoCount;
	public static int watchCoinVideoCount;

	public static int showType;

	public static bool canClose;
	public static List<int> skillCount;
	public static List<int> skillLock;

	public static bool isStoneClick;

	public static bool moveToNowLevel;

	public static int isRate;

	public static int newPlayGuide;

	public static int saveNowLevelStep;

	public static int chooseSkillType;
}
