/*
 * A lazily built, read-only style table of 51 rule rows keyed "0" through "50", each holding an
 * integer score value, a ball speed, a comma-separated integer list and a rotate speed. Every
 * public entry point calls Dic first, so the static dictionary is filled on first use no matter
 * which method is called. Tem joins its arguments with ":" and does one exact key lookup. Lis
 * appends ":" after each argument and returns every row whose key plus ":" starts with that text.
 * Both lookups read the same static msData, so rows are shared across all callers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one row of the table as public fields, while the static members own and serve the full set
/// of rows.
/// </summary>
public class MapRuleTemplateEndless   {
	/// <summary>
	/// The single shared store for all rows, keyed by each row's key string. It stays empty until
	/// Dic runs its fill block once.
	/// </summary>
	protected static Dictionary<string,MapRuleTemplateEndless> msData = new Dictionary<string,MapRuleTemplateEndless>();
	/// <summary>
	/// Guards the fill block in Dic so rows are added only on the first call. A second fill would
	/// make Dictionary.Add throw on the repeated keys.
	/// </summary>
	protected static bool msIsInit = false;

	/// <summary>
	/// Equals the row's decimal index as text, from "0" to "50". Tem and Lis match against it.
	/// </summary>
	public string key;
	/// <summary>
	/// Set to 0 in row "0" and to 1 in every other row.
	/// </summary>
	public int ScorePer;
	/// <summary>
	/// Ranges from 7 in row "0" to 11.5 in row "50". It does not rise at every step; for example,
	/// row "5" has 7.9, which is below row "4" at 8.4.
	/// </summary>
	public float BallSpeed;
	/// <summary>
	/// Stored as text and never parsed in this class, so a consumer must split it on commas. The
	/// list grows from three entries in row "0" to fifty in row "50".
	/// </summary>
	public string Circle;
	/// <summary>
	/// Ranges from 9 in row "0" down to 1.5 in row "50". It also rises in places, such as row "11"
	/// at 8 after row "10" at 7.2.
	/// </summary>
	public float RotateSpeed;


	/// <summary>
	/// Returns the rows whose key matches the arguments as a ":"-separated prefix, in the
	/// dictionary's enumeration order. The result is a new list, so changing it leaves msData as it
	/// is, but the row objects inside are the shared ones.
	/// </summary>
	public static List<MapRuleTemplateEndless> Lis(params object[] keys) {
		Dic();
		// With no arguments this stays empty, and every key then passes the StartsWith test, so
		// Lis() returns all 51 rows.
		string goalkey = string.Empty;
		foreach(var key in keys) {
			// Each part, the last one included, gets a trailing ":" so that a match must end on a
			// whole segment. A null argument throws here through ToString.
			goalkey += key.ToString() + ":";
		}
		List<MapRuleTemplateEndless> listTemp= new List<MapRuleTemplateEndless>();
		foreach(var di in msData){
          // Adding ":" to the stored key lines it up with goalkey's trailing colon. For example,
          // Lis(1) builds "1:". Key "1" becomes "1:" and matches, while key "10" becomes "10:" and
          // fails at the second character. With the current single-segment keys, any non-empty
          // call therefore returns at most one row.
          if((di.Key.ToString() + ":").StartsWith(goalkey)) {
			listTemp.Add(di.Value);
			}
		}
		// An unmatched prefix gives an empty list, not null.
		return listTemp;
	}

	/// <summary>
	/// Builds the table on its first call and returns the same dictionary on every call. Tem and
	/// Lis call it before reading msData.
	/// </summary>
	public static Dictionary<string, MapRuleTemplateEndless> Dic() {
		if (!msIsInit) {
			// The flag is set before any row is added, so the block cannot run again even if a
			// later call reaches Dic while rows are still being added.
			msIsInit = true;
// Each row below follows the same pattern: create an instance, set the key to its index, fill the
// four values, then add it under that key.
MapRuleTemplateEndless item0 = new MapRuleTemplateEndless();
item0.key = "0";
item0.ScorePer = 0;
item0.BallSpeed = 7f;
item0.Circle = "0,0,0";
item0.RotateSpeed = 9f;
// Dictionary.Add throws on a repeated key, so each new row needs a key not used by any earlier
// row.
msData.Add(item0.key, item0);
MapRuleTemplateEndless item1 = new MapRuleTemplateEndless();
item1.key = "1";
item1.ScorePer = 1;
item1.BallSpeed = 7.5f;
item1.Circle = "1,3,4";
item1.RotateSpeed = 9f;
msData.Add(item1.key, item1);
MapRuleTemplateEndless item2 = new MapRuleTemplateEndless();
item2.key = "2";
item2.ScorePer = 1;
item2.BallSpeed = 7.6f;
item2.Circle = "2,6,6";
item2.RotateSpeed = 8.8f;
msData.Add(item2.key, item2);
MapRuleTemplateEndless item3 = new MapRuleTemplateEndless();
item3.key = "3";
item3.ScorePer = 1;
item3.BallSpeed = 8.3f;
item3.Circle = "19,19,4,6,8,5,7";
item3.RotateSpeed = 8.6f;
msData.Add(item3.key, item3);
MapRuleTemplateEndless item4 = new MapRuleTemplateEndless();
item4.key = "4";
item4.ScorePer = 1;
item4.BallSpeed = 8.4f;
item4.Circle = "8,6,8,9,21,21,10,10,7";
item4.RotateSpeed = 8.4f;
msData.Add(item4.key, item4);
MapRuleTemplateEndless item5 = new MapRuleTemplateEndless();
item5.key = "5";
item5.ScorePer = 1;
item5.BallSpeed = 7.9f;
item5.Circle = "10,19,19,11,11,23,23,9,9,10,7,10,8";
item5.RotateSpeed = 8.2f;
msData.Add(item5.key, item5);
MapRuleTemplateEndless item6 = new MapRuleTemplateEndless();
item6.key = "6";
item6.ScorePer = 1;
item6.BallSpeed = 8.3f;
item6.Circle = "11,11,23,23,9,7,10,10";
item6.RotateSpeed = 8f;
msData.Add(item6.key, item6);
MapRuleTemplateEndless item7 = new MapRuleTemplateEndless();
item7.key = "7";
item7.ScorePer = 1;
item7.BallSpeed = 8.4f;
item7.Circle = "8,26,26,3,11,28,10,12,7,36,36";
item7.RotateSpeed = 7.8f;
msData.Add(item7.key, item7);
MapRuleTemplateEndless item8 = new MapRuleTemplateEndless();
item8.key = "8";
item8.ScorePer = 1;
item8.BallSpeed = 8.5f;
item8.Circle = "27,27,29,11,11,9,9,14,14,11,20";
item8.RotateSpeed = 7.6f;
msData.Add(item8.key, item8);
MapRuleTemplateEndless item9 = new MapRuleTemplateEndless();
item9.key = "9";
item9.ScorePer = 1;
item9.BallSpeed = 8.6f;
item9.Circle = "20,21,21,10,10,12,12,6,37,37,16,16,25,25,9,42,11";
item9.RotateSpeed = 7.4f;
msData.Add(item9.key, item9);
MapRuleTemplateEndless item10 = new MapRuleTemplateEndless();
item10.key = "10";
item10.ScorePer = 1;
item10.BallSpeed = 8.7f;
item10.Circle = "11,31,31,19,19,19,17,17,42,42,18,17,17,54,54,10,15,15,27,27";
item10.RotateSpeed = 7.2f;
msData.Add(item10.key, item10);
MapRuleTemplateEndless item11 = new MapRuleTemplateEndless();
item11.key = "11";
item11.ScorePer = 1;
item11.BallSpeed = 8.4f;
item11.Circle = "22,22,37,37,14,14,41,41,44,20,20,16,16,25,25,18,18,46,14,26,26,27";
item11.RotateSpeed = 8f;
msData.Add(item11.key, item11);
MapRuleTemplateEndless item12 = new MapRuleTemplateEndless();
item12.key = "12";
item12.ScorePer = 1;
item12.BallSpeed = 8.5f;
item12.Circle = "11,20,20,9,9,31,31,16,15,15,35,48,48,9,11,25,25,25,8,58,29,14,18,63,12";
item12.RotateSpeed = 7.8f;
msData.Add(item12.key, item12);
MapRuleTemplateEndless item13 = new MapRuleTemplateEndless();
item13.key = "13";
item13.ScorePer = 1;
item13.BallSpeed = 8.6f;
item13.Circle = "10,18,49,49,16,16,25,25,27,10,13,16,56,56,6,10,31,33,17,17,7,7,14,15";
item13.RotateSpeed = 7.6f;
msData.Add(item13.key, item13);
MapRuleTemplateEndless item14 = new MapRuleTemplateEndless();
item14.key = "14";
item14.ScorePer = 1;
item14.BallSpeed = 8.7f;
item14.Circle = "8,13,13,18,18,22,22,24,14,18,44,44,26,26,17,17,59,59,23,23,23,16,16,33,13";
item14.RotateSpeed = 7.4f;
msData.Add(item14.key, item14);
MapRuleTemplateEndless item15 = new MapRuleTemplateEndless();
item15.key = "15";
item15.ScorePer = 1;
item15.BallSpeed = 8.8f;
item15.Circle = "19,19,19,21,21,21,10,10,7,13,15,17,18,28,28,28,12,15,18,40,40,48,48,22,14";
item15.RotateSpeed = 7.2f;
msData.Add(item15.key, item15);
MapRuleTemplateEndless item16 = new MapRuleTemplateEndless();
item16.key = "16";
item16.ScorePer = 1;
item16.BallSpeed = 8.4f;
item16.Circle = "10,10,14,18,18,23,23,22,13,17,45,45,25,25,16,16,60,60,22,22,22,14,14,33,33,34,8,15,38,11";
item16.RotateSpeed = 6f;
msData.Add(item16.key, item16);
MapRuleTemplateEndless item17 = new MapRuleTemplateEndless();
item17.key = "17";
item17.ScorePer = 1;
item17.BallSpeed = 8.5f;
item17.Circle = "11,13,13,13,24,24,24,11,11,16,46,46,26,26,17,17,59,59,27,27,27,10,10,32,32,35,9,16,39,25";
item17.RotateSpeed = 5.8f;
msData.Add(item17.key, item17);
MapRuleTemplateEndless item18 = new MapRuleTemplateEndless();
item18.key = "18";
item18.ScorePer = 1;
item18.BallSpeed = 8.6f;
item18.Circle = "25,26,26,13,18,10,10,61,61,23,23,26,26,14,14,11,35,35,35,15,14,13,48,49,27,27,16,13,12,11";
item18.RotateSpeed = 5.6f;
msData.Add(item18.key, item18);
MapRuleTemplateEndless item19 = new MapRuleTemplateEndless();
item19.key = "19";
item19.ScorePer = 1;
item19.BallSpeed = 8.7f;
item19.Circle = "11,21,21,40,40,15,15,15,28,28,27,27,10,10,13,15,15,50,50,51,68,53,11,18,53,24,12,11,71,71";
item19.RotateSpeed = 5.4f;
msData.Add(item19.key, item19);
MapRuleTemplateEndless item20 = new MapRuleTemplateEndless();
item20.key = "20";
item20.ScorePer = 1;
item20.BallSpeed = 8.8f;
item20.Circle = "12,22,22,41,41,10,10,14,26,29,29,29,15,10,11,11,11,52,52,33,33,11,40,25,54,24,10,13,69,14";
item20.RotateSpeed = 6f;
msData.Add(item20.key, item20);
MapRuleTemplateEndless item21 = new MapRuleTemplateEndless();
item21.key = "21";
item21.ScorePer = 1;
item21.BallSpeed = 8.9f;
item21.Circle = "4,10,18,51,51,14,14,26,26,27,10,13,16,56,56,6,10,31,33,17,17,7,7,30,14,15,67,67,23,13,11,52,52,57,26";
item21.RotateSpeed = 5.8f;
msData.Add(item21.key, item21);
MapRuleTemplateEndless item22 = new MapRuleTemplateEndless();
item22.key = "22";
item22.ScorePer = 1;
item22.BallSpeed = 8.5f;
item22.Circle = "8,13,12,15,18,22,25,24,14,18,47,44,26,26,14,17,66,59,23,23,23,16,16,33,13,15,18,13,17,55,46,26,26,17,17";
item22.RotateSpeed = 5.6f;
msData.Add(item22.key, item22);
MapRuleTemplateEndless item23 = new MapRuleTemplateEndless();
item23.key = "23";
item23.ScorePer = 1;
item23.BallSpeed = 8.6f;
item23.Circle = "7,11,18,10,10,61,22,25,24,14,18,49,28,28,12,15,18,40,40,48,14,14,33,33,34,8,15,38,11,64,64,11,18,53,24";
item23.RotateSpeed = 5.4f;
msData.Add(item23.key, item23);
MapRuleTemplateEndless item24 = new MapRuleTemplateEndless();
item24.key = "24";
item24.ScorePer = 1;
item24.BallSpeed = 8.7f;
item24.Circle = "9,36,54,53,13,18,10,10,61,27,27,10,33,17,17,33,13,15,18,13,43,43,11,10,16,18,47,47,11,63,62,16,12,12,8";
item24.RotateSpeed = 5f;
msData.Add(item24.key, item24);
MapRuleTemplateEndless item25 = new MapRuleTemplateEndless();
item25.key = "25";
item25.ScorePer = 1;
item25.BallSpeed = 8.8f;
item25.Circle = "8,19,19,21,21,16,46,46,10,13,11,11,51,52,58,67,13,15,18,13,17,47,47,11,63,15,28,28,27,27,10,18,53,24,28";
item25.RotateSpeed = 4.6f;
msData.Add(item25.key, item25);
MapRuleTemplateEndless item26 = new MapRuleTemplateEndless();
item26.key = "26";
item26.ScorePer = 1;
item26.BallSpeed = 9f;
item26.Circle = "28,37,37,39,55,12,13,14,26,29,29,29,15,10,40,40,48,14,14,33,13,43,43,11,10,56,57,23,24,26,9,14,18,40,42,48,14,14,33,33";
item26.RotateSpeed = 4.2f;
msData.Add(item26.key, item26);
MapRuleTemplateEndless item27 = new MapRuleTemplateEndless();
item27.key = "27";
item27.ScorePer = 1;
item27.BallSpeed = 9.2f;
item27.Circle = "12,12,18,18,22,22,24,14,18,44,44,26,26,17,17,10,65,27,27,10,33,40,40,48,14,14,33,14,15,67,67,23,13,11,46,49,11,10,16,26";
item27.RotateSpeed = 4f;
msData.Add(item27.key, item27);
MapRuleTemplateEndless item28 = new MapRuleTemplateEndless();
item28.key = "28";
item28.ScorePer = 1;
item28.BallSpeed = 9.5f;
item28.Circle = "26,13,12,18,51,51,14,14,26,26,27,10,13,16,56,56,27,27,10,33,17,17,33,13,15,18,10,56,57,23,24,33,40,40,48,13,11,46,49,15";
item28.RotateSpeed = 3.8f;
msData.Add(item28.key, item28);
MapRuleTemplateEndless item29 = new MapRuleTemplateEndless();
item29.key = "29";
item29.ScorePer = 1;
item29.BallSpeed = 9.8f;
item29.Circle = "13,16,22,41,41,15,10,40,40,48,14,14,65,27,27,10,33,40,40,6,10,31,33,17,11,10,56,57,23,24,13,11,46,49,11,10,39,39,14,18";
item29.RotateSpeed = 3.4f;
msData.Add(item29.key, item29);
MapRuleTemplateEndless item30 = new MapRuleTemplateEndless();
item30.key = "30";
item30.ScorePer = 1;
item30.BallSpeed = 10f;
item30.Circle = "16,18,18,33,50,35,46,18,15,66,48,69,18,33,26,28,60,66,56,15,23,18,46,32,32,64,62,32,32,22,50,52,66,46,64,33,11,33,18,16";
item30.RotateSpeed = 3.2f;
msData.Add(item30.key, item30);
MapRuleTemplateEndless item31 = new MapRuleTemplateEndless();
item31.key = "31";
item31.ScorePer = 1;
item31.BallSpeed = 10.1f;
item31.Circle = "14,72,72,72,50,35,46,73,73,73,48,69,18,33,72,73,72,66,56,15,23,18,73,72,72,64,72,72,72,22,13,11,46,46,64,72,72,73,72,73,72,73,72,73,72";
item31.RotateSpeed = 3f;
msData.Add(item31.key, item31);
MapRuleTemplateEndless item32 = new MapRuleTemplateEndless();
item32.key = "32";
item32.ScorePer = 1;
item32.BallSpeed = 10.2f;
item32.Circle = "72,72,7,11,18,10,73,73,73,19,19,19,21,21,21,72,73,73,73,73,73,72,72,16,16,60,60,22,22,73,72,72,72,16,16,60,60,22,22,73,73,14,14,33,33";
item32.RotateSpeed = 2.8f;
msData.Add(item32.key, item32);
MapRuleTemplateEndless item33 = new MapRuleTemplateEndless();
item33.key = "33";
item33.ScorePer = 1;
item33.BallSpeed = 10.3f;
item33.Circle = "36,54,53,13,72,73,73,73,18,47,44,26,26,72,72,10,13,16,56,56,73,72,72,72,72,73,73,73,33,40,40,48,13,72,72,72,56,57,23,73,73,10,16,18,72";
item33.RotateSpeed = 2.6f;
msData.Add(item33.key, item33);
MapRuleTemplateEndless item34 = new MapRuleTemplateEndless();
item34.key = "34";
item34.ScorePer = 1;
item34.BallSpeed = 10.4f;
item34.Circle = "72,72,29,29,29,15,10,40,73,73,72,72,60,66,56,15,23,18,73,73,73,72,19,19,19,21,21,21,73,73,72,72,22,41,41,15,72,73,73,67,67,23,13,72,72";
item34.RotateSpeed = 2.4f;
msData.Add(item34.key, item34);
MapRuleTemplateEndless item35 = new MapRuleTemplateEndless();
item35.key = "35";
item35.ScorePer = 1;
item35.BallSpeed = 10.5f;
item35.Circle = "72,61,27,27,10,73,73,73,17,17,10,65,72,72,33,40,40,6,73,73,73,72,72,31,33,17,11,73,73,73,72,72,72,65,27,27,10,73,73,73,11,18,53,24,72";
item35.RotateSpeed = 2.2f;
msData.Add(item35.key, item35);
MapRuleTemplateEndless item36 = new MapRuleTemplateEndless();
item36.key = "36";
item36.ScorePer = 1;
item36.BallSpeed = 10.6f;
item36.Circle = "72,72,11,11,11,52,52,33,33,73,72,72,72,14,26,29,29,29,73,73,73,72,72,8,13,12,15,18,73,73,72,72,18,53,24,12,11,71,73,73,73,73,16,13,12";
item36.RotateSpeed = 2f;
msData.Add(item36.key, item36);
MapRuleTemplateEndless item37 = new MapRuleTemplateEndless();
item37.key = "37";
item37.ScorePer = 1;
item37.BallSpeed = 10.7f;
item37.Circle = "40,40,48,14,14,73,73,73,37,37,39,55,12,12,12,72,73,73,73,11,20,20,9,9,31,31,73,73,73,13,17,47,47,72,72,72,72,73,73,73,44,44,26,26,72";
item37.RotateSpeed = 3f;
msData.Add(item37.key, item37);
MapRuleTemplateEndless item38 = new MapRuleTemplateEndless();
item38.key = "38";
item38.ScorePer = 1;
item38.BallSpeed = 10.8f;
item38.Circle = "24,24,24,11,11,16,73,73,73,17,66,59,23,23,23,72,73,73,73,73,73,72,72,14,14,33,33,34,73,73,72,72,57,23,24,33,40,40,73,73,73,73,72,72,72";
item38.RotateSpeed = 2.8f;
msData.Add(item38.key, item38);
MapRuleTemplateEndless item39 = new MapRuleTemplateEndless();
item39.key = "39";
item39.ScorePer = 1;
item39.BallSpeed = 10.9f;
item39.Circle = "72,72,51,51,14,14,26,26,73,73,72,72,72,21,21,16,46,46,73,73,73,72,72,72,52,52,33,33,11,40,72,72,33,40,40,48,13,11,46,73,73,73,72,49,15";
item39.RotateSpeed = 2.6f;
msData.Add(item39.key, item39);
MapRuleTemplateEndless item40 = new MapRuleTemplateEndless();
item40.key = "40";
item40.ScorePer = 1;
item40.BallSpeed = 11f;
item40.Circle = "19,19,19,11,11,73,73,73,73,12,18,51,51,14,14,72,73,73,73,27,27,27,10,10,72,73,73,73,73,15,18,10,56,57,72,72,72,73,73,71,72,73,13,12,11";
item40.RotateSpeed = 2.4f;
msData.Add(item40.key, item40);
MapRuleTemplateEndless item41 = new MapRuleTemplateEndless();
item41.key = "41";
item41.ScorePer = 1;
item41.BallSpeed = 10.5f;
item41.Circle = "72,72,19,21,21,16,46,73,73,73,13,15,18,13,17,72,73,73,73,28,28,27,27,10,72,73,73,73,73,73,72,72,72,47,47,11,63,15,73,73,73,73,72,72,72,73,18,53,24,12";
item41.RotateSpeed = 2.2f;
msData.Add(item41.key, item41);
MapRuleTemplateEndless item42 = new MapRuleTemplateEndless();
item42.key = "42";
item42.ScorePer = 1;
item42.BallSpeed = 10.6f;
item42.Circle = "6,37,37,39,55,12,73,19,19,19,21,21,21,72,15,66,48,73,73,73,10,40,40,48,72,73,73,73,73,14,14,33,33,72,24,26,9,14,73,73,13,43,43,11,72,73,73,73,73,24";
item42.RotateSpeed = 2f;
msData.Add(item42.key, item42);
MapRuleTemplateEndless item43 = new MapRuleTemplateEndless();
item43.key = "43";
item43.ScorePer = 1;
item43.BallSpeed = 10.7f;
item43.Circle = "51,51,14,14,26,26,73,73,73,73,72,44,44,26,26,17,17,73,73,10,33,40,40,72,72,73,73,56,57,23,24,72,72,72,63,15,28,28,73,73,48,14,14,33,72,17,11,10,73,11";
item43.RotateSpeed = 3f;
msData.Add(item43.key, item43);
MapRuleTemplateEndless item44 = new MapRuleTemplateEndless();
item44.key = "44";
item44.ScorePer = 1;
item44.BallSpeed = 10.8f;
item44.Circle = "72,18,18,22,72,73,14,18,44,44,72,72,72,72,33,40,40,6,10,73,73,72,72,72,72,73,73,13,15,18,72,72,41,72,43,72,72,73,73,62,62,73,72,42,42,73,73,33,33,71";
item44.RotateSpeed = 2.8f;
msData.Add(item44.key, item44);
MapRuleTemplateEndless item45 = new MapRuleTemplateEndless();
item45.key = "45";
item45.ScorePer = 1;
item45.BallSpeed = 10.9f;
item45.Circle = "32,12,18,51,51,73,73,23,35,73,72,72,55,72,58,58,73,73,73,34,34,72,72,72,43,43,73,73,57,57,17,72,72,72,36,36,72,73,73,27,27,73,19,19,19,21,21,21,73,62";
item45.RotateSpeed = 2.6f;
msData.Add(item45.key, item45);
MapRuleTemplateEndless item46 = new MapRuleTemplateEndless();
item46.key = "46";
item46.ScorePer = 1;
item46.BallSpeed = 11f;
item46.Circle = "11,11,11,52,52,73,73,73,28,28,72,72,73,71,70,70,13,13,13,73,73,72,72,40,40,73,10,73,73,73,24,24,72,72,73,72,14,14,73,73,73,46,46,72,72,73,73,16,16,16";
item46.RotateSpeed = 2.4f;
msData.Add(item46.key, item46);
MapRuleTemplateEndless item47 = new MapRuleTemplateEndless();
item47.key = "47";
item47.ScorePer = 1;
item47.BallSpeed = 11.1f;
item47.Circle = "29,29,29,72,72,73,73,73,37,37,72,72,48,48,72,72,73,66,66,73,73,72,22,22,72,73,18,18,73,73,72,47,72,49,72,72,49,73,73,33,73,73,42,42,72,73,53,53,73,9";
item47.RotateSpeed = 2.2f;
msData.Add(item47.key, item47);
MapRuleTemplateEndless item48 = new MapRuleTemplateEndless();
item48.key = "48";
item48.ScorePer = 1;
item48.BallSpeed = 11.2f;
item48.Circle = "72,72,72,40,40,73,73,73,23,23,72,72,16,16,16,72,73,49,49,73,73,72,72,72,61,61,73,73,73,59,59,72,72,46,46,72,72,73,73,71,71,73,72,72,35,35,73,73,14,14";
item48.RotateSpeed = 2f;
msData.Add(item48.key, item48);
MapRuleTemplateEndless item49 = new MapRuleTemplateEndless();
item49.key = "49";
item49.ScorePer = 1;
item49.BallSpeed = 11.3f;
item49.Circle = "66,48,69,18,73,73,73,66,66,66,65,65,65,72,72,73,73,72,72,72,72,73,73,73,73,73,72,72,72,72,72,39,39,71,71,71,73,16,16,16,72,73,73,73,73,73,28,28,27,27";
item49.RotateSpeed = 1.8f;
msData.Add(item49.key, item49);
// The last row, "50", has the highest ball speed (11.5), the lowest rotate speed (1.5) and a
// fifty-entry Circle list.
MapRuleTemplateEndless item50 = new MapRuleTemplateEndless();
item50.key = "50";
item50.ScorePer = 1;
item50.BallSpeed = 11.5f;
item50.Circle = "71,71,71,72,72,73,73,14,18,73,72,70,70,72,72,49,49,73,73,60,60,72,72,72,43,43,73,73,73,56,56,72,72,72,72,72,72,73,73,66,66,66,72,72,16,16,73,65,65,65";
item50.RotateSpeed = 1.5f;
msData.Add(item50.key, item50);
		}
		// Returns the live shared dictionary, not a copy, so any change a caller makes to it is
		// seen by Tem, Lis and every other caller.
		return msData;
	}

	/// <summary>
	/// Returns the single row whose key exactly equals the arguments joined with ":", or null if
	/// there is none. For example, Tem(5) and Tem("5") both build "5" and return row "5".
	/// </summary>
	public static MapRuleTemplateEndless Tem(params object[] keys) {
		Dic();
		// The first argument is read without a check. Calling Tem() with no arguments throws
		// IndexOutOfRangeException, and a null first argument throws through ToString.
		var goalKey = new StringBuilder(keys[0].ToString());
      if (keys.Length > 1) {
			for (int i = 1; i < keys.Length; i++) {
				// Unlike Lis, the separator only goes between parts, with no trailing ":". Tem(5,
				// 1) builds "5:1", which matches no current key, so the call returns null.
				goalKey.Append(":").Append(keys[i].ToString());
			}
		}
		MapRuleTemplateEndless temp;
		// TryGetValue uses the dictionary's default string comparer, which is exact and
		// case-sensitive, so "05" or " 5" will not find row "5".
		if (msData.TryGetValue(goalKey.ToString(), out temp)) {
			return temp;
		}
		// Callers must check for null before reading fields, because any key outside "0" to "50"
		// lands here.
		return null;
	}
}
