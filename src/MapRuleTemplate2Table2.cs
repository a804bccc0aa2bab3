/*
 * A lazily filled, process-wide table of rule rows keyed by string, with per-row speeds, a score
 * value and a comma-separated integer list. Dic fills the shared static dictionary on its first
 * call with 31 hardcoded rows, keyed "0" through "30", and returns that same dictionary on every
 * call. Lis and Tem each call Dic first, so neither ever searches an unfilled table. Tem needs an
 * exact match on the keys joined with ":". Lis returns every row whose key starts with the keys
 * given, matching whole colon-separated segments.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class MapRuleTemplate2Table2
{

	/// <summary>
	/// Holds every row under its key field. It is filled only inside Dic, and Dic hands out this
	/// same instance, so any change a caller makes to the returned dictionary is seen by later Lis
	/// and Tem calls.
	/// </summary>
	protected static Dictionary<string, MapRuleTemplate2Table2> msData = new Dictionary<string, MapRuleTemplate2Table2>();
	/// <summary>
	/// Guards the one-time fill. It is set to true before any row is added, so if an Add threw
	/// partway through, later calls would not retry and the table would keep only the rows added
	/// before the throw.
	/// </summary>
	protected static bool msIsInit = false;

	/// <summary>
	/// Dic uses this same value as the dictionary key, so the two always agree for the built-in
	/// rows.
	/// </summary>
	public string key;
	/// <summary>
	/// In every built-in row this equals the numeric value of key, from 0 to 30.
	/// </summary>
	public int ScorePer;
	/// <summary>
	/// Ranges from 8 in row "0" to 11 in row "30". It mostly rises, but drops back at some rows,
	/// for example 9.7 in row "10" and 9.4 in row "11".
	/// </summary>
	public float BallSpeed;
	/// <summary>
	/// Comma-separated integers held as one unparsed string. Row "0" has three entries ("0,0,0"),
	/// row "1" has ten, and later rows carry longer lists.
	/// </summary>
	public string Circle;
	/// <summary>
	/// Mostly falls as the key grows, from 8 down to 2.2, with occasional rises such as 6.2 in row
	/// "10" and 7 in row "11".
	/// </summary>
	public float RotateSpeed;

	/// <summary>
	/// Leaves strings null and numbers zero. Every row built in Dic sets all five fields
	/// afterwards.
	/// </summary>
	public MapRuleTemplate2Table2()
	{
	}

	/// <summary>
	/// Prefix search over colon-joined keys. With no arguments the condition is empty, so every row
	/// is returned. A null element in keys throws when ToString is called on it. Results come back
	/// in the dictionary's enumeration order.
	/// </summary>
	public static List<MapRuleTemplate2Table2> Lis(params object[] keys)
	{
		Dic();
		string tKeyCond = string.Empty;
		foreach (object key in keys)
		{
			// Each key gets a trailing ":". For example, Lis(1) builds "1:", and Lis(1, 2) builds
			// "1:2:". No built-in key contains ":", so two or more keys match nothing here.
			tKeyCond += key.ToString() + ":";
		}
		List<MapRuleTemplate2Table2> tList = new List<MapRuleTemplate2Table2>();
		foreach (KeyValuePair<string, MapRuleTemplate2Table2> kvp in msData)
		{
			// Appending ":" to the stored key makes the test match whole segments. For example,
			// "10:" does not start with "1:", so Lis(1) returns only row "1" and not rows "10" to
			// "19".
			if ((kvp.Key.ToString() + ":").StartsWith(tKeyCond))
			{
				tList.Add(kvp.Value);
			}
		}
		return tList;
	}

	/// <summary>
	/// Returns the live shared dictionary, not a copy, filling it first if this is the first call.
	/// </summary>
	public static Dictionary<string, MapRuleTemplate2Table2> Dic()
	{
		if (!msIsInit)
		{
			// The flag is set before filling so that the fill happens once, even though this
			// method is the entry point for every lookup.
			msIsInit = true;
			// Each row follows the same pattern: construct it, set all fields, then Add it under
			// its key. Reusing a key would make Add throw ArgumentException.
			MapRuleTemplate2Table2 tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "0";
			tTemplate.ScorePer = 0;
			tTemplate.BallSpeed = 8f;
			tTemplate.Circle = "0,0,0";
			tTemplate.RotateSpeed = 8f;
			msData.Add(tTemplate.key, tTemplate);

			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "1";
			tTemplate.ScorePer = 1;
			tTemplate.BallSpeed = 8.5f;
			tTemplate.Circle =
				"1,3,3,3,4,4,4,8,8,5";
			tTemplate.RotateSpeed = 8f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "2";
			tTemplate.ScorePer = 2;
			tTemplate.BallSpeed = 8.6f;
			tTemplate.Circle =
				"1,3,8,8,5,5,5,4,4,19,19,19,6,6,6";
			tTemplate.RotateSpeed = 7.8f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "3";
			tTemplate.ScorePer = 3;
			tTemplate.BallSpeed = 8.7f;
			tTemplate.Circle =
				"3,3,19,19,19,4,4,6,6,8,9,21,21,10,8,8,5,5,5,7";
			tTemplate.RotateSpeed = 7.6f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "4";
			tTemplate.ScorePer = 4;
			tTemplate.BallSpeed = 8.8f;
			tTemplate.Circle =
				"4,5,5,8,11,11,23,23,9,6,6,8,9,21,21,10,10,7,7,5";
			tTemplate.RotateSpeed = 7.4f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "5";
			tTemplate.ScorePer = 5;
			tTemplate.BallSpeed = 8.9f;
			tTemplate.Circle =
				"5,8,8,26,26,26,10,19,19,19,11,11,23,23,9,9,10,7,10,8";
			tTemplate.RotateSpeed = 7.2f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "6";
			tTemplate.ScorePer = 6;
			tTemplate.BallSpeed = 9.3f;
			tTemplate.Circle =
				"3,3,12,12,6,37,37,4,4,11,11,11,19,19,8,8,23,23,9,9,7,7,10,10,10";
			tTemplate.RotateSpeed = 7f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "7";
			tTemplate.ScorePer = 7;
			tTemplate.BallSpeed = 9.4f;
			tTemplate.Circle =
				"8,8,26,26,26,17,17,42,42,18,3,11,11,28,8,8,10,12,7,7,7,36,36,36,11";
			tTemplate.RotateSpeed = 6.8f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "8";
			tTemplate.ScorePer = 8;
			tTemplate.BallSpeed = 9.5f;
			tTemplate.Circle =
				"5,6,6,27,27,10,10,29,11,11,14,41,41,44,20,9,9,14,14,11,11,11,4,4,20";
			tTemplate.RotateSpeed = 6.6f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "9";
			tTemplate.ScorePer = 9;
			tTemplate.BallSpeed = 9.6f;
			tTemplate.Circle =
				"9,21,21,21,10,10,12,12,6,18,49,49,16,16,37,37,16,16,25,25,25,9,11,42,10";
			tTemplate.RotateSpeed = 6.4f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			// From here on the keys have two digits. Tem(10) still finds this row because the int
			// 10 becomes the string "10" through ToString.
			tTemplate.key = "10";
			tTemplate.ScorePer = 10;
			tTemplate.BallSpeed = 9.7f;
			tTemplate.Circle =
				"11,31,31,19,19,19,14,13,48,49,27,17,17,42,42,18,17,17,54,54,10,15,15,27,27";
			tTemplate.RotateSpeed = 6.2f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "11";
			tTemplate.ScorePer = 11;
			// Here the speeds step back: BallSpeed falls from 9.7 to 9.4 and RotateSpeed rises
			// from 6.2 to 7. This row starts a new band whose Circle lists have 30 entries instead
			// of 25.
			tTemplate.BallSpeed = 9.4f;
			tTemplate.Circle =
				"9,22,22,22,37,37,14,14,41,41,44,20,20,16,16,10,10,61,61,23,25,25,18,18,46,14,26,26,27,9";
			tTemplate.RotateSpeed = 7f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "12";
			tTemplate.ScorePer = 12;
			tTemplate.BallSpeed = 9.5f;
			tTemplate.Circle =
				"11,20,20,9,9,31,31,16,15,15,35,48,48,9,16,46,46,10,13,11,25,25,25,8,58,29,14,18,63,12";
			tTemplate.RotateSpeed = 6.8f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "13";
			tTemplate.ScorePer = 13;
			tTemplate.BallSpeed = 9.6f;
			tTemplate.Circle =
				"4,10,18,17,55,46,26,26,49,49,16,16,25,25,27,10,13,16,56,56,6,10,31,33,17,17,7,7,14,15";
			tTemplate.RotateSpeed = 6.6f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "14";
			tTemplate.ScorePer = 14;
			tTemplate.BallSpeed = 9.7f;
			tTemplate.Circle =
				"8,13,13,18,18,22,22,24,14,18,10,61,61,23,23,44,44,26,26,17,17,59,59,23,23,23,16,16,33,13";
			tTemplate.RotateSpeed = 6.4f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "15";
			tTemplate.ScorePer = 15;
			tTemplate.BallSpeed = 9.8f;
			tTemplate.Circle =
				"19,19,19,21,21,21,10,10,7,13,13,16,56,56,6,15,17,18,28,28,28,12,15,18,40,40,48,48,22,14";
			tTemplate.RotateSpeed = 6.2f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "16";
			tTemplate.ScorePer = 16;
			tTemplate.BallSpeed = 9.4f;
			tTemplate.Circle =
				"10,14,14,70,18,18,23,23,22,70,13,17,45,45,25,25,16,73,16,60,60,22,22,22,73,14,14,33,33,34,8,15,38,11,72";
			tTemplate.RotateSpeed = 5f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "17";
			tTemplate.ScorePer = 17;
			tTemplate.BallSpeed = 9.5f;
			tTemplate.Circle =
				"10,13,13,13,24,24,24,11,11,37,37,39,55,12,16,46,46,26,26,17,17,59,59,27,27,27,10,10,32,32,35,9,16,39,9";
			tTemplate.RotateSpeed = 4.8f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "18";
			tTemplate.ScorePer = 18;
			tTemplate.BallSpeed = 9.6f;
			tTemplate.Circle =
				"25,25,26,13,18,10,10,61,61,23,23,70,26,26,14,14,11,33,14,15,67,35,35,35,15,14,13,48,49,27,27,16,13,12,11";
			tTemplate.RotateSpeed = 4.6f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "19";
			tTemplate.ScorePer = 19;
			tTemplate.BallSpeed = 9.7f;
			tTemplate.Circle =
				"12,21,21,40,40,15,15,15,28,28,27,27,10,10,72,55,72,58,58,13,15,15,50,50,51,68,53,11,18,53,24,12,11,71,71";
			tTemplate.RotateSpeed = 4.4f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "20";
			tTemplate.ScorePer = 20;
			tTemplate.BallSpeed = 9.8f;
			tTemplate.Circle =
				"12,22,22,41,41,66,48,73,73,73,10,10,14,26,29,29,29,15,10,11,11,11,52,52,33,33,11,40,25,54,24,10,13,69,14";
			tTemplate.RotateSpeed = 5f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "21";
			tTemplate.ScorePer = 21;
			tTemplate.BallSpeed = 9.9f;
			tTemplate.Circle =
				"4,10,18,51,51,14,14,26,26,27,10,13,16,56,56,6,10,31,33,17,17,7,7,30,14,15,67,67,23,13,11,73,73,46,46,72,52,52,57,26";
			tTemplate.RotateSpeed = 4.8f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "22";
			tTemplate.ScorePer = 22;
			tTemplate.BallSpeed = 9.5f;
			tTemplate.Circle =
				"8,13,12,15,18,22,25,24,14,18,73,72,44,44,26,47,44,26,26,14,17,66,59,23,23,23,16,16,33,13,15,18,13,17,55,46,26,26,17,17";
			tTemplate.RotateSpeed = 4.6f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "23";
			tTemplate.ScorePer = 23;
			tTemplate.BallSpeed = 9.6f;
			tTemplate.Circle =
				"7,11,18,10,10,61,22,25,24,14,18,49,28,28,12,15,18,33,40,40,73,73,40,40,48,14,14,33,33,34,8,15,38,11,64,64,11,18,53,24";
			tTemplate.RotateSpeed = 4.4f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "24";
			tTemplate.ScorePer = 24;
			tTemplate.BallSpeed = 9.7f;
			tTemplate.Circle =
				"9,36,54,53,12,18,51,51,73,13,18,10,10,61,27,27,10,33,17,17,33,13,15,18,13,43,43,11,10,16,18,47,47,11,63,62,16,13,12,11";
			tTemplate.RotateSpeed = 4f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "25";
			tTemplate.ScorePer = 25;
			tTemplate.BallSpeed = 9.8f;
			tTemplate.Circle =
				"2,19,19,21,21,16,46,46,10,13,11,11,51,52,58,67,13,15,18,13,73,73,28,28,72,17,47,47,11,63,15,28,28,27,27,10,18,53,24,12";
			tTemplate.RotateSpeed = 3.6f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "26";
			tTemplate.ScorePer = 26;
			tTemplate.BallSpeed = 10f;
			tTemplate.Circle =
				"6,37,37,39,55,12,13,14,26,29,29,29,15,10,40,40,48,14,14,33,13,43,43,11,10,56,57,23,24,26,9,73,73,66,66,66,72,72,16,16,73,14,18,40,42,48,14,14,33,33";
			tTemplate.RotateSpeed = 3.2f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "27";
			tTemplate.ScorePer = 27;
			tTemplate.BallSpeed = 10.2f;
			tTemplate.Circle =
				"8,12,18,18,22,22,24,14,18,44,44,26,26,55,72,58,58,73,73,73,34,34,72,17,17,10,65,27,27,10,33,40,40,48,14,14,33,14,15,67,67,23,13,11,46,49,11,10,16,18";
			tTemplate.RotateSpeed = 3f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "28";
			tTemplate.ScorePer = 28;
			tTemplate.BallSpeed = 10.5f;
			tTemplate.Circle =
				"9,13,12,18,51,51,14,14,26,26,27,10,13,16,56,56,27,27,10,33,17,17,33,13,15,18,10,56,57,23,24,33,40,40,48,73,13,43,43,11,72,73,73,73,73,13,11,46,49,15";
			tTemplate.RotateSpeed = 2.8f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "29";
			tTemplate.ScorePer = 29;
			tTemplate.BallSpeed = 10.8f;
			tTemplate.Circle =
				"13,73,71,70,70,13,13,13,73,73,72,16,22,41,41,15,10,40,40,48,14,14,65,27,27,10,33,40,40,6,10,31,33,17,11,10,56,57,23,24,13,11,46,49,11,10,39,39,14,18";
			tTemplate.RotateSpeed = 2.4f;
			msData.Add(tTemplate.key, tTemplate);
			tTemplate = new MapRuleTemplate2Table2();
			tTemplate.key = "30";
			tTemplate.ScorePer = 30;
			// This is the last row. It has the highest BallSpeed (11) and the lowest RotateSpeed
			// (2.2) in the table.
			tTemplate.BallSpeed = 11f;
			tTemplate.Circle =
				"16,18,18,33,50,35,46,18,15,66,48,69,18,33,26,28,60,66,56,15,23,18,46,32,32,64,62,32,32,22,50,52,66,46,64,33,11,33,18,60,60,72,72,72,43,43,73,73,73,16";
			tTemplate.RotateSpeed = 2.2f;
			msData.Add(tTemplate.key, tTemplate);

		}
		// After the first call this returns at once with the already filled dictionary.
		return msData;
	}

	/// <summary>
	/// Exact lookup. The keys are joined with ":" and no trailing colon, so Tem(5) and Tem("5")
	/// both build "5" and return row "5", while Tem(1, 2) builds "1:2" and gets null. Passing no
	/// keys throws IndexOutOfRangeException at keys[0]. A null element throws when ToString is
	/// called on it.
	/// </summary>
	public static MapRuleTemplate2Table2 Tem(params object[] keys)
	{
		Dic();
		StringBuilder tKey = new StringBuilder(keys[0].ToString());
		if (keys.Length > 1)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				// Separators go only between keys. This is unlike Lis, which ends its condition
				// with ":".
				tKey.Append(":").Append(keys[i].ToString());
			}
		}
		MapRuleTemplate2Table2 tResult;
		// A missing key gives null rather than an exception, so callers must check the result
		// before reading its fields.
		if (msData.TryGetValue(tKey.ToString(), out tResult))
		{
			return tResult;
		}
		return null;
	}

}
