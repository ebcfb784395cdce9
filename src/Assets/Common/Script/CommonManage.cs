/*
 * Static helpers shared across the game: weighted random picks, parsing of config strings,
 * localization lookups with placeholder filling, name validation, screen-ratio math against a
 * 1334×750 design size, date conversion and loading-screen transitions. The static constructor
 * fills lookup tables from ConfigManage.Data and fixed values on first use of any member, so
 * config data must be loaded before then. Most visible text passes through getLanguageByID. The
 * three name checks share one lazily loaded word list held in static fields. Delayed actions and
 * transitions run as coroutines on UIController.singleton in unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using I2.Loc;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Globalization;

public static class CommonManage
{
	public static string quantifier = "K";
	public static string quantifierWeek = "K/WEEK";
	public static string levelPrefix = "Lv.";
	public static string expLang = "EXP";
	public static string levelUpLang = "LEVEL UP";
	/// <summary>
	/// Filled once in the static constructor, so getStaffTypeConfig throws KeyNotFoundException for
	/// any type missing from the staff_type table.
	/// </summary>
	static Dictionary< RoleStaffType, StaffTypeConfig > staffTypeList = new Dictionary<RoleStaffType, StaffTypeConfig> ();
	public static Vector2 UIDesignSize = new Vector2 ( 1334, 750 );
	public static Vector3 playerStandPos = new Vector3 ();
	public static List<string> battlePosList = new List<string> ();
	public static Dictionary<int, List<int>> upgradeTalentConfig = new Dictionary<int, List<int>> ();
	public static Dictionary<int, string> talentShowCinfig = new Dictionary<int, string> ();
	public static readonly string no_breaking_space = "\u00A0";
	private const string patternNumber = "^[0-9]*$";
	private const string patternLetter = "^[A-Za-z]+$";
	private const string patternNumberOrLetter = "(?i)^[0-9a-z]+$";
	/// <summary>
	/// Lines of the Config/pingbi text resource. They are loaded on the first name check made while
	/// the language is Chinese, then reused by all three check methods.
	/// </summary>
	private static string pingbi_str = null;
	private static string[] pingbi_strs = null;

	/// <summary>
	/// A duplicate staff_type_id makes Add throw here, and the whole class then fails to
	/// initialize.
	/// </summary>
	static CommonManage ()
	{
		for ( int i = 0 ; i < ConfigManage.Data ["staff_type"].Count ; i++ )
		{
			JSONNode config = ConfigManage.Data ["staff_type"] [i];
			StaffTypeConfig type = new StaffTypeConfig ();
			type.typeNameId = config ["L_staff_type"];
			type.workTime = config ["work_points_time"].AsFloat;
			staffTypeList.Add ( ( RoleStaffType ) ( config ["staff_type_id"].AsInt ), type );
		}

		battlePosList.Add ( "TOP" );
		battlePosList.Add ( "JUN" );
		battlePosList.Add ( "MID" );
		battlePosList.Add ( "ADC" );
		battlePosList.Add ( "SUP" );

		// Keys 1–8 each map to a fixed list of higher talent levels; level 9 has no entry.
		upgradeTalentConfig.Add ( 1, new List<int> () { 2 } );
		upgradeTalentConfig.Add ( 2, new List<int> () { 3, 4 } );
		upgradeTalentConfig.Add ( 3, new List<int> () { 4, 5, 6 } );
		upgradeTalentConfig.Add ( 4, new List<int> () { 5, 6 } );
		upgradeTalentConfig.Add ( 5, new List<int> () { 6, 7, 8 } );
		upgradeTalentConfig.Add ( 6, new List<int> () { 7, 8 } );
		upgradeTalentConfig.Add ( 7, new List<int> () { 8, 9 } );
		upgradeTalentConfig.Add ( 8, new List<int> () { 9 } );

		talentShowCinfig.Add ( 1, "D" );
		talentShowCinfig.Add ( 2, "C" );
		talentShowCinfig.Add ( 3, "B" );
		talentShowCinfig.Add ( 4, "B+" );
		talentShowCinfig.Add ( 5, "A" );
		talentShowCinfig.Add ( 6, "A+" );
		talentShowCinfig.Add ( 7, "S" );
		talentShowCinfig.Add ( 8, "S+" );
		talentShowCinfig.Add ( 9, "SS" );
	}

	/// <summary>
	/// 根据传入的类型配置返回概率对应的随机数
	/// </summary>
	/// <returns>The random type.</returns>
	/// <param name="weight_list">Weight list.</param>
	public static int getRandomId ( List< id_weight > weight_list )
	{
		int resultId = 0;
		//总权重
		float all_weight = 0;
		//概率区间
		List< id_weightInterval > resultList = new List<id_weightInterval> ();
		//从配置文档中读取权重
		foreach ( id_weight item in weight_list )
		{
			// Running sums give back-to-back intervals: weights 2, 3 and 5 become [0,2], [2,5] and
			// [5,10], for a total of 10.
			id_weightInterval interval = new id_weightInterval ();
			interval.id = item.id;
			interval.weight_left = all_weight;
			all_weight += item.weight;
			interval.weight_right = all_weight;
			resultList.Add ( interval );
		}
		//在【0～总权重】之间取随机数
		float rate = UnityEngine.Random.Range ( 0, all_weight );
		foreach ( id_weightInterval item in resultList )
		{
			// The first match wins, so a shared bound such as 2 goes to the earlier id, and rate
			// 4.1 picks the second id. An empty list leaves the total at 0 and returns 0.
			if ( rate >= item.weight_left && rate <= item.weight_right )
			{
				resultId = item.id;
				break;
			}
		}
		return resultId;
	}

	public static string getLevelString ( int level )
	{
		// A prefix of "Lv." goes before the number ("Lv.5"); any other prefix is appended after
		// it, so prefix "X" gives "5X".
		if ( levelPrefix == "Lv." )
		{
			return "Lv." + level;
		}
		else
		{
			return level + levelPrefix;
		}
	}

	public static string getDayString ( int day )
	{
		return getLanguageByIDAndReplace ( "UI_words_164", day.ToString () );
	}

	public static string getWeekString ( int week )
	{
		return getLanguageByIDAndReplace ( "UI_words_163", week.ToString () );
	}

	public static StaffTypeConfig getStaffTypeConfig ( RoleStaffType type )
	{
		return staffTypeList [type];
	}

	/// <summary>
	/// 分割字符串得到列表
	/// </summary>
	/// <returns>The list by split string.</returns>
	/// <param name="str">String.</param>
	public static List<int> splitStringToList ( string str )
	{
		List<int> li = new List<int> ();
		// Expects integers joined by '_', so "3_7_12" gives [3, 7, 12]. An empty segment makes
		// int.Parse throw FormatException.
		string[] strs = str.Split ( '_' );
		foreach ( string s in strs )
		{
			li.Add ( int.Parse ( s ) );
		}
		return li;
	}

	/// <summary>
	/// 专门用于
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="str">String.</param>
	public static Dictionary< int, int > splitString ( string str )
	{
		Dictionary< int, int > dic = new Dictionary<int, int> ();
		string[] strs = str.Split ( '_' );
		foreach ( string s in strs )
		{
			// Each entry is "key-value", so "1-10_2-20" gives {1:10, 2:20}. A repeated key makes
			// Add throw.
			string[] res = s.Split ( '-' );
			dic.Add ( int.Parse ( res [ 0] ), int.Parse ( res [ 1] ) );
		}
		return dic;
	}

	public static Dictionary<int, float> splitStringToIntFloat ( string str )
	{
		Dictionary<int, float> dic = new Dictionary<int, float> ();
		string[] strs = str.Split ( '_' );
		foreach ( string s in strs )
		{
			string[] res = s.Split ( '-' );
			// Entries without '-' are skipped, so "3-0.5_4" yields only {3:0.5}. The invariant
			// culture keeps '.' as the decimal mark whatever the device locale.
			if ( res.Length > 1 )
			{
				dic.Add ( int.Parse ( res [0] ), float.Parse ( res [1], CultureInfo.InvariantCulture ) );
			}
		}
		return dic;
	}

	/// <summary>
	/// 把一个int值转成00：00的格式
	/// </summary>
	/// <returns>The format.</returns>
	/// <param name="s">S.</param>
	public static string timeFormat ( int s )
	{
		// Splits s into s / 60 and s % 60, each padded to two digits: 125 gives "02:05". The first
		// part is not capped, so 6000 gives "100:00".
		string result = string.Format ( "{0:D2}", s / 60 );
		s = s % 60;
		result += ":" + string.Format ( "{0:D2}", s );
		return result;
	}

	/// <summary>
	/// 把一个int值转成00：00的格式
	/// </summary>
	/// <returns>The format.</returns>
	/// <param name="s">S.</param>
	public static string timeFormatHMS ( int s )
	{
		// Uses the same split as timeFormat, with a localized label after each part: 125 gives
		// "02", the first label, " 05", then the second label.
		string result = string.Format ( "{0:D2}", s / 60 );
		s = s % 60;
		result = result + getLanguage ( "小时" ) + " " + string.Format ( "{0:D2}", s );
		result += getLanguage ( "分钟" );
		return result;
	}

	public static string getAddEffectByLevel ( int level )
	{
		if ( level == 1 )
		{
			return "+";
		}
		else if ( level == 2 )
		{
			return "++";
		}
		else if ( level == 3 )
		{
			return "+++";
		}
		else if ( level == 4 )
		{
			return "++++";
		}
		else
		{
			return string.Empty;
		}
	}

	public static Sprite getIconSpriteByPointsType ( int type )
	{
		return UIController.singleton.workPointIconSprites [ type - 1];
	}

	#region 战斗属性相关
	public static BattleAttributeConfig getBattleAttributeConfig ( int battleAttributeId )
	{
		BattleAttributeConfig config = new BattleAttributeConfig ();
		// Ids 1–4 get a one-letter firstName; other ids leave it unset. The sprite index is
		// 1-based, so an id outside the array throws.
		switch ( battleAttributeId )
		{
		case 1:
			config.firstName = "A";
			break;
		case 2:
			config.firstName = "R";
			break;
		case 3:
			config.firstName = "S";
			break;
		case 4:
			config.firstName = "C";
			break;
		default:
			break;
		}
		config.sprite = UIController.singleton.attributeIconSprites [ battleAttributeId - 1];
		return config;
	}
	#endregion

	/// <summary>
	/// 顺序删除所有子节点
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void removeAllChild ( GameObject obj )
	{
		// Forward indexing works because GameObject.Destroy defers removal to the end of the
		// frame, so childCount and child indices stay fixed during the loop.
		for ( int i = 0 ; i < obj.transform.childCount ; i++ )
		{
			GameObject.Destroy ( obj.transform.GetChild ( i ).gameObject );
		}
	}

	#region 颜色相关
	/// <summary>
	/// 传入一个颜色，转文本
	/// </summary>
	/// <returns>The to hex.</returns>
	/// <param name="color">Color.</param>
	public static string colorToHex ( Color32 color )
	{
		// Uppercase hex, two digits per channel, alpha dropped: (255, 128, 0) gives "FF8000".
		string colorString = color.r.ToString ( "X2" ) + color.g.ToString ( "X2" ) + color.b.ToString ( "X2" );
		return colorString;
	}

	/// <summary>
	/// 传入一个文本，转颜色
	/// </summary>
	/// <returns>The to color.</returns>
	/// <param name="hex">Hex.</param>
	public static Color hexToColor ( string hex )
	{
		// "#FF8000" gives opaque (255, 128, 0). Alpha stays 255 unless exactly eight hex digits
		// remain, and fewer than six digits throws.
		hex = hex.Replace ( "0x", "" );
		hex = hex.Replace ( "#", "" );
		byte a = 255;
		byte r = byte.Parse ( hex.Substring ( 0, 2 ), System.Globalization.NumberStyles.HexNumber );
		byte g = byte.Parse ( hex.Substring ( 2, 2 ), System.Globalization.NumberStyles.HexNumber );
		byte b = byte.Parse ( hex.Substring ( 4, 2 ), System.Globalization.NumberStyles.HexNumber );
		if ( hex.Length == 8 )
		{
			a = byte.Parse ( hex.Substring ( 6, 2 ), System.Globalization.NumberStyles.HexNumber );
		}

		return new Color32 ( r, g, b, a );
	}
	#endregion

	/// <summary>
	/// 获取当前屏幕上方宽度
	/// </summary>
	/// <returns>The screen height offset.</returns>
	public static float getScreenHeightOffset ()
	{
		// At 4:3, the design width needs a height of 1334 / 1.333 ≈ 1000.5, so each edge gets
		// (1000.5 − 750) / 2 ≈ 125. Screens wider than the design ratio give a negative value.
		float screenHeight = UIDesignSize.x / Camera.main.aspect;
		float offsetHeight = ( screenHeight - UIDesignSize.y ) / 2;
		return offsetHeight;
	}

	/// <summary>
	/// 获取当前屏幕侧面宽度
	/// </summary>
	/// <returns>The screen width offset.</returns>
	public static float getScreenWidthOffset ()
	{
		// At aspect 2.0, 750 × 2 = 1500, so each side gets (1500 − 1334) / 2 = 83.
		float screenWidth = UIDesignSize.y * Camera.main.aspect;
		float offsetWidth = ( screenWidth - UIDesignSize.x ) / 2;
		return offsetWidth;
	}

	/// <summary>
	/// 得到当前屏幕在横版基础上长出来的宽度/高度
	/// </summary>
	/// <returns>The screen adaptive length.</returns>
	public static float getScreenAdaptiveLength ()
	{
		float screenWidth = UIDesignSize.y * Camera.main.aspect;
		return screenWidth;
	}

	/// <summary>
	/// 判断屏幕比原比例更长
	/// </summary>
	/// <returns><c>true</c>, if screen longer was ised, <c>false</c> otherwise.</returns>
	public static bool isScreenLonger ()
	{
		return Camera.main.aspect >= UIDesignSize.x / UIDesignSize.y;
	}

	/// <summary>
	/// 获取一个屏幕宽变窄的比例
	/// </summary>
	/// <returns>The narrow screen scale percent.</returns>
	public static float getNarrowScreenScalePercent ()
	{
		// Below 1 on screens narrower than the design: 4:3 gives 1.333 / 1.779 ≈ 0.75.
		return Camera.main.aspect / ( UIDesignSize.x / UIDesignSize.y );
	}

	public static IEnumerator DelayToInvokeDo ( Action action, float delaySeconds )
	{
		// Waits in scaled time, so the action is held back while Time.timeScale is 0. Like the
		// realtime version, it only runs when passed to StartCoroutine.
		yield return new WaitForSeconds ( delaySeconds );
		action.Invoke ();
	}

	public static IEnumerator DelayToInvokeDoUnscaleTime ( Action action, float delaySeconds )
	{
		// Keeps counting while Time.timeScale is 0; the loading transitions rely on this.
		yield return new WaitForSecondsRealtime ( delaySeconds );
		action.Invoke ();
	}

	/// <summary>
	/// 获取翻译文本（ 参数为文本 ）
	/// </summary>
	/// <returns>The language.</returns>
	/// <param name="str">String.</param>
	public  static string getLanguage ( string str, string language_sheet = "" )
	{
		// With no translation found, the key text itself is returned.
		string resultStr = ScriptLocalization.Get ( str );

		if ( resultStr == string.Empty || resultStr == null )
		{
			return str;
		}
		return resultStr;
	}

	/// <summary>
	/// 获取翻译文本（ 参数为ConfigManage里面得到的ID ）
	/// </summary>
	/// <returns>The language by I.</returns>
	/// <param name="IDstr">I dstr.</param>
	public  static string getLanguageByID ( string IDstr, string language_sheet = "" )
	{
		// A null or empty id returns the literal "IDstr Is Empty" instead of throwing.
		if ( IDstr == null || IDstr.ToString () == string.Empty )
		{
			return "IDstr Is Empty";
		}
		string result = ConfigManage.getLanguageByID ( IDstr, language_sheet );
		if ( ArchiveController.globalData.language != ( int ) LanguageType.Cn_Ch && result.Contains ( " " ) )
		{
			result = result.Replace ( " ", no_breaking_space );
		}
		return result;
	}

	/// <summary>
	///  获取翻译文本（ 参数为ConfigManage里面得到的ID ，然后把{[s1]}替换成第一个字符串）
	/// </summary>
	/// <returns>The language by I.</returns>
	/// <param name="IDstr">I dstr.</param>
	public static string getLanguageByIDAndReplace ( string IDstr, string s1 = "", string s2 = "" )
	{
		string str = getLanguageByID ( IDstr, string.Empty );
		// An empty argument skips its replacement, so that placeholder stays in the text
		// literally.
		if ( s1 != string.Empty )
		{
			str = str.Replace ( "{[s1]}", s1 );
		}
		if ( s2 != string.Empty )
		{
			str = str.Replace ( "{[s2]}", s2 );
		}
		return str;
	}

	public static string getDayAbbreviation ( int day )
	{
		string abbreviation = "th";
		int v = day % 100;
		int value = day % 10;
		// Values 5–20 of day % 100 take "th", so 11, 12 and 13 never get st, nd or rd. Otherwise
		// the last digit decides: 1 gives "st", 2 "nd", 3 "rd", and 0 or 4–9 keep "th". So 21
		// gives "21st" and 112 gives "112th".
		if ( v % 100 > 4 && v % 100 < 21 )
		{
			abbreviation = "th";
		}
		else if ( value < 1 )
		{
			abbreviation = "th";
		}
		else if ( value < 2 )
		{ 
			abbreviation = "st";
		}
		else if ( value < 3 )
		{
			abbreviation = "nd";
		}
		else if ( value < 4 )
		{
			abbreviation = "rd";
		}
		return day + abbreviation;
	}

	/// <summary>
	/// 这个方法得出下一级经验表的数值一定要比前一级的数值大，策划请注意
	/// 假设经验值一共有五级，1，2，3，4，5级，那么levelnew就得传进来5，
	/// exp_new得传进来多少经验升一级，然后和levl_old和exp_old对比，如果在
	/// （4，6000）这经验之间，得出的结果应该应该是1800+3000+6000，即最开始升一级
	/// 需要1800，然后是3000，最后到5级经验为6000，策划不能把经验配置反过来
	/// </summary>
	/// <returns>The exp add.</returns>
	/// <param name="level_old">Level old.</param>
	/// <param name="exp_old">Exp old.</param>
	/// <param name="level_new">Level new.</param>
	/// <param name="exp_new">Exp new.</param>
	public static int getExpAdd ( int level_old, int exp_old, int level_new, int exp_new )
	{
		// Starts from the gain within the new level, then adds each full level crossed; row i − 2
		// holds the amount needed to leave level i − 1. If row 0 held 1800, going from level 1
		// with 1000 to level 2 with 200 gives 200 − 1000 + 1800 = 1000. With equal levels only the
		// difference remains, and it can be negative.
		int resultAdd = exp_new - exp_old;
		for ( int i = level_new ; i > level_old ; i-- )
		{
			resultAdd += ConfigManage.Data ["player_exp"] [i - 2] ["player_exp"].AsInt;
		}
		return resultAdd;
	}

	/// <summary>
	/// 判断是否能执行此工作类型
	/// </summary>
	/// <returns><c>true</c>, if worktype is enought was ised, <c>false</c> otherwise.</returns>
	/// <param name="time">Time.</param>
	public static bool isWorkTimeEnough ( float time )
	{
		float restTime = ClubController.singleton.getTimeToNight ();
		if ( time <= restTime )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 概率随机，传入一个值，最大为1，当传入的值小于等于0的时候，始终返回false，大于1的时候始终返回true
	/// </summary>
	/// <returns><c>true</c>, if random hit was ised, <c>false</c> otherwise.</returns>
	/// <param name="probability">Probability.</param>
	public static bool isRandomHit ( float probability )
	{
		// The draw happens before the zero check, so random state advances on every call. Because
		// a never exceeds 1, a probability of exactly 1 also always hits.
		float a = UnityEngine.Random.Range ( 0f, 1f );
		if ( probability <= 0 )
		{
			return false;
		}
		if ( a >= 0 && a <= probability )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 将DateTime类的变量（默认是东八区）转化为时间戳
	/// </summary>
	/// <returns>The time stamp.</returns>
	/// <param name="dt">Dt.</param>
	public static int GetTimeStamp ( DateTime dt )
	{
		DateTime start = new DateTime ( 1970, 1, 1, 8, 0, 0 );
		// Convert.ToInt32 rounds to whole seconds and throws OverflowException outside the int
		// range.
		int timeStamp = Convert.ToInt32 (( dt - start ).TotalSeconds );
		return timeStamp;
	}

	/// <summary>
	/// 将时间戳转化为DateTime类的变量
	/// </summary>
	/// <returns>The date time.</returns>
	/// <param name="timeStamp">Time stamp.</param>
	public static DateTime GetDateTime ( int timeStamp )
	{
		DateTime dtStart = new DateTime ( 1970, 1, 1, 8, 0, 0 );
		// One second is 10,000,000 ticks; the long literal makes the product 64-bit so it cannot
		// overflow int.
		long lTime = timeStamp * 10000000L;
		TimeSpan toNow = new TimeSpan ( lTime );
		DateTime targetDt = dtStart.Add ( toNow );
		return targetDt;
	}

	public static Color32 getWorkDifficultyColor ( int difficultyLevel )
	{
		// Levels other than 1–3 return the default Color32, with every channel 0, which is fully
		// transparent.
		Color32 c = new Color32 ();
		switch ( difficultyLevel )
		{
		case 1:
			c = new Color32 ( 119, 255, 92, 255 );
			break;
		case 2:
			c = new Color32 ( 92, 194, 252, 255 );
			break;
		case 3:
			c = new Color32 ( 255, 101, 252, 255 );
			break;
		default:
			break;
		}
		return c;
	}

	public static string getBattleAttributeName ( int attributeId )
	{
		string name = string.Empty;
		switch ( attributeId )
		{
		case 1:
			name = getLanguage ( "操作" );
			break;
		case 2:
			name = getLanguage ( "反应" );
			break;
		case 3:
			name = getLanguage ( "细节" );
			break;
		case 4:
			name = getLanguage ( "意识" );
			break;
		default:
			break;
		}
		return name;
	}

	public static string checkNickName ( string ss )
	{
		// Returns an empty string when the name passes, otherwise the message for the first failed
		// check: empty; then not only ASCII letters and digits, or over 10 characters; then
		// containing a listed entry.
		if ( ss == string.Empty )
		{
			return getLanguageByID ( "UI_words_486" );
		}
		// (?i) makes the class case-insensitive, so "Ab12" passes, while spaces, underscores and
		// non-ASCII letters fail.
		if ( !Regex.IsMatch ( ss, patternNumberOrLetter ) || ss.Length > 10 )
		{
			return getLanguageByID ( "UI_words_487" );
		}
		if ( ConfigManage.isChineseLanguage () )
		{
			if ( pingbi_str == null )
			{
				// The split is on "\r\n" only. Trim below removes leftover whitespace, and blank
				// lines are skipped.
				pingbi_str = Resources.Load<TextAsset> ( "Config/pingbi" ).text;
				pingbi_strs = pingbi_str.Split ( new string[] { "\r\n" }, StringSplitOptions.None );
			}

			for ( int i = 0 ; i < pingbi_strs.Length ; i++ )
			{
				string pingbiStr = pingbi_strs [ i].Trim ();
				// Substring match: the name fails if any non-empty entry appears anywhere inside
				// it.
				if ( pingbiStr != string.Empty && ss.Contains ( pingbiStr ) )
				{
					return getLanguageByID ( "UI_words_488" );
				}
			}
		}
		return string.Empty;
	}

	public static string checkStaffName ( string ss )
	{
		if ( ss == string.Empty )
		{
			return getLanguageByID ( "UI_words_486" );
		}
		// Weighted length: codes below 255 count 1 and others count 2, so five CJK characters
		// reach the limit of 10 and a sixth fails.
		char[] chars = ss.ToCharArray ();
		int length = 0;
		for ( int i = 0 ; i < ss.Length ; i++ )
		{
			int charNumber = chars [ i];
			if ( charNumber < 255 )
			{
				length++;
			}
			else
			{
				length += 2;
			}
		}
		if ( length > 10 )
		{
			return getLanguageByID ( "UI_words_487" );
		}
		if ( ConfigManage.isChineseLanguage () )
		{
			if ( pingbi_str == null )
			{
				pingbi_str = Resources.Load<TextAsset> ( "Config/pingbi" ).text;
				pingbi_strs = pingbi_str.Split ( new string[] { "\r\n" }, StringSplitOptions.None );
			}

			for ( int i = 0 ; i < pingbi_strs.Length ; i++ )
			{
				string pingbiStr = pingbi_strs [ i].Trim ();
				if ( pingbiStr != string.Empty && ss.Contains ( pingbiStr ) )
				{
					return getLanguageByID ( "UI_words_488" );
				}
			}
		}
		return string.Empty;
	}

	public static int checkTeamName ( string ss )
	{
		// Returns 0 when valid, 1 when the weighted length exceeds 8, and 2 when the name contains
		// a listed entry. There is no empty check, so "" returns 0.
		char[] chars = ss.ToCharArray ();
		int length = 0;
		for ( int i = 0 ; i < ss.Length ; i++ )
		{
			int charNumber = chars [ i];
			if ( charNumber < 255 )
			{
				length++;
			}
			else
			{
				length += 2;
			}
		}
		if ( length > 8 )
		{
			return 1;
		}
		if ( ConfigManage.isChineseLanguage () )
		{
			if ( pingbi_str == null )
			{
				pingbi_str = Resources.Load<TextAsset> ( "Config/pingbi" ).text;
				pingbi_strs = pingbi_str.Split ( new string[] { "\r\n" }, StringSplitOptions.None );
			}

			for ( int i = 0 ; i < pingbi_strs.Length ; i++ )
			{
				string pingbiStr = pingbi_strs [ i].Trim ();
				if ( pingbiStr != string.Empty && ss.Contains ( pingbiStr ) )
				{
					return 2;
				}
			}
		}
		return 0;
	}

	public static string getWorkTypeString ( workType type )
	{
		string resultStr = string.Empty;
		// A workType outside these seven leaves the id empty, so the lookup returns "IDstr Is
		// Empty".
		switch ( type )
		{
		case workType.BusinessActivity:
			resultStr = "UI_words_145";
			break;
		case workType.Sponsor:
			resultStr = "UI_words_150";
			break;
		case workType.SpecialTraining:
			resultStr = "UI_words_114";
			break;
		case workType.TacticalResearch:
			resultStr = "UI_words_124";
			break;
		case workType.LifeGuidance:
			resultStr = "UI_words_129";
			break;
		case workType.TeamContact:
			resultStr = "UI_words_136";
			break;
		case workType.UpgradeTalent:
			resultStr = "UI_words_563";
			break;
		}
		return getLanguageByID ( resultStr );
	}

	public static string getTalentLevelShow ( int level )
	{
		if ( talentShowCinfig.ContainsKey ( level ) )
		{
			return talentShowCinfig [ level];
		}
		return string.Empty;
	}

	public static string warpEnglishString ( string str, int lineCount )
	{
		string resultStr = string.Empty;
		while ( true )
		{
			// Greedy wrap at the last space in each lineCount-wide window: "hello big world" with
			// 10 gives "hello big\nworld".
			if ( str.Length <= lineCount )
			{
				resultStr += str;
				break;
			}
			string currentLineStr = str.Substring ( 0, lineCount );
			int spaceIndex = currentLineStr.LastIndexOf ( " " );
			// A window with no space stops the loop and returns only the lines already built.
			if ( spaceIndex == -1 )
			{
				return resultStr;
			}
			resultStr += currentLineStr.Substring ( 0, spaceIndex ) + "\n";
			str = str.Substring ( spaceIndex + 1, str.Length - spaceIndex - 1 );
		}
		return resultStr;
	}

	/// <summary>
	/// 返回战队位置翻译文本
	/// </summary>
	/// <returns>The batle position translation string.</returns>
	/// <param name="battlePos">Battle position.</param>
	public static string getBattlePosText ( string battlePos )
	{
		string resultStr = string.Empty;
		switch ( battlePos )
		{
		case "TOP":
			resultStr = getLanguageByID ( "UI_words_304" );
			break;
		case "JUN":
			resultStr = getLanguageByID ( "UI_words_305" );
			break;
		case "MID":
			resultStr = getLanguageByID ( "UI_words_303" );
			break;
		case "ADC":
			resultStr = getLanguageByID ( "UI_words_301" );
			break;
		case "SUP":
			resultStr = getLanguageByID ( "UI_words_302" );
			break;
		default:
			break;
		}
		return resultStr;
	}

	public static void backToMainMenu ()
	{
		showLoadingTransition ( "Start" );
	}

	public static void showLoadingTransition ( string sceneName )
	{
		GameObject CanvasPermanent = GameObject.Find ( "CanvasPermanent" );
		// With no CanvasPermanent present, the method returns before scheduling anything, so no
		// scene loads.
		if ( !CanvasPermanent )
		{
			return;
		}
		GameObject node_Loading = CanvasPermanent.transform.Find ( "UI_Loading" ).gameObject;
		// Alpha is reset first so every call fades in from transparent; SetUpdate(true) makes the
		// tween ignore timeScale.
		node_Loading.GetComponent<CanvasGroup> () .alpha = 0;
		node_Loading.gameObject.SetActive ( true );
		node_Loading.GetComponent<CanvasGroup> () .DOFade ( 1, 0.5f ).SetUpdate ( true );
		//这个当别人的度条都没加载到的时候等一下，所以数值大一点，最小也要比0.5大
		float waitTime = 2f;

		// root stays hidden until the 0.5 s fade ends. It then reappears with Game_Loading
		// restarted from normalized time 0 on layer 0.
		node_Loading.transform.Find ( "root" ).gameObject.SetActive ( false );
		UIController.singleton.StartCoroutine ( DelayToInvokeDoUnscaleTime ( delegate
		{
			node_Loading.transform.Find ( "root" ).gameObject.SetActive ( true );
			node_Loading.transform.Find ( "root" ).GetComponent<Animator> ().Play ( "Game_Loading" ,0 , 0 );
		}, 0.5f ) );

		// The scene loads at 2 s real time, after both earlier steps. These coroutines run on
		// UIController.singleton and stop if its GameObject is deactivated or destroyed.
		UIController.singleton.StartCoroutine ( DelayToInvokeDoUnscaleTime ( delegate
		{
			SceneManager.LoadScene ( sceneName );
		}, waitTime ) );
	}

	public static void unShowLoadingTransition ()
	{
		GameObject CanvasPermanent = GameObject.Find ( "CanvasPermanent" );
		if ( !CanvasPermanent )
		{
			return;
		}
		GameObject node_Loading = CanvasPermanent.transform.Find ( "UI_Loading" ).gameObject;
		// The fade-out runs from 0.2 s to 0.5 s, and the panel is deactivated at 0.5 s. Alpha is
		// left at 0, which showLoadingTransition resets anyway.
		UIController.singleton.StartCoroutine ( DelayToInvokeDoUnscaleTime ( delegate
		{
			node_Loading.GetComponent<CanvasGroup> () .DOFade ( 0, 0.3f ).SetUpdate ( true );
		}, 0.2f ) );
		UIController.singleton.StartCoroutine ( DelayToInvokeDoUnscaleTime ( delegate
		{
			node_Loading.gameObject.SetActive ( false );
		}, 0.5f ) );
	}

	public static void FreeUnusedAssets ()
	{
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	/// <summary>
	/// Unscaled time of a pending first back press; 0 means no press is pending.
	/// </summary>
	static float clickAndroidReturnTime = 0.0f;
	/// <summary>
	/// 点击安卓返回键，第一次点击退出游戏，别的界面也在这里写
	/// </summary>
	public static void ClickAndroidReturn ()
	{
		// The first press records the time and shows a 1.5 s tip, and a second press within 1.5 s
		// quits. A later press only clears the state, so presses at 10 s and 12 s show the tip
		// once and quit nothing.
		if ( clickAndroidReturnTime == 0.0f )
		{
			clickAndroidReturnTime = Time.unscaledTime;
			TipsManage.showDisappearTips ( getLanguageByID ( "UI_words_694" ), 1.5f );
		}
		else if ( Time.unscaledTime - clickAndroidReturnTime > 1.5f )
		{
			clickAndroidReturnTime = 0.0f;
		}
		else
		{
			Application.Quit ();
		}
	}
}
