/*
 * Holds a fixed table of 51 rule rows, keyed "0" to "50", each with a score value, a ball speed, a
 * comma-separated circle list and a rotate speed, kept in a static dictionary that is built on
 * first use. Dic fills msData once, using msIsInit as the guard, and returns it. Lis and Tem both
 * call Dic first, so any of the three can be the first call. Tem joins its arguments with ":" into
 * one exact key and returns the matching row, or null if there is none. Lis returns every row
 * whose key starts with the joined arguments. All callers share the same row instances, so
 * changing a field on a returned row changes what every later lookup sees.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// One row of the table; the static members below hold every row and are shared by all callers.
/// </summary>
public class MapRuleTemplate1Table
{

    /// <summary>
    /// Dictionary key of the row; in Dic it is the row's decimal index, from "0" to "50", and must
    /// be unique because Dictionary.Add throws on a repeated key.
    /// </summary>
    public string key;
	/// <summary>
	/// In every row built by Dic this equals the numeric value of key, from 0 to 50.
	/// </summary>
	public int ScorePer;
	/// <summary>
	/// Mostly rises from 7 at key "0" to 11.5 at key "50", with drops at some keys, for example
	/// from 8.7 at "10" to 8.4 at "11".
	/// </summary>
	public float BallSpeed;
	/// <summary>
	/// Comma-separated integers kept as text and never parsed here; the count grows from 3 values
	/// at key "0" to 10 at keys "1" and "2", and up to 50 in the later rows.
	/// </summary>
	public string Circle;
	/// <summary>
	/// Mostly falls from 9 at key "0" to 1.5 at key "50", with some rises, for example from 2 at
	/// "36" back to 3 at "37".
	/// </summary>
	public float RotateSpeed;

	/// <summary>
	/// Leaves fields at null or 0; rows only get values when Dic assigns them.
	/// </summary>
	public MapRuleTemplate1Table()
	{
	}

    /// <summary>
    /// Returns all rows whose key begins with the joined arguments. Every key here is a single
    /// segment, so one argument gives at most one row and two or more give none. With no arguments
    /// the prefix is empty, so all 51 rows come back, in the dictionary's enumeration order. A null
    /// argument throws on ToString.
    /// </summary>
    public static List<MapRuleTemplate1Table> Lis (params object[] keys)
    {

        // Called only to fill msData if it is still empty; the return value is not needed.
        Dic();

        // Each argument is followed by ":", so Lis(1) builds "1:" and Lis(2, 3) builds "2:3:".
        string prefix = string.Empty;

        foreach (object d in keys)
        {
            prefix += d.ToString() + ":";
        }

        List<MapRuleTemplate1Table> dataListReturn = new List<MapRuleTemplate1Table>();

        foreach (var d in msData)
        {
            // Adding ":" to the key lines the match up on whole segments. For example, prefix "1:"
            // matches key "1" ("1:") but not "10" ("10:"), because '0' differs from ':'.
            if ((d.Key.ToString()+":").StartsWith(prefix))
            {
                dataListReturn.Add(d.Value);
            }
        }

        // A new list on every call; it is empty, never null, when nothing matches.
        return dataListReturn;

    }
	/// <summary>
	/// Builds the table on the first call only and returns the live shared dictionary itself, so
	/// any Add or Remove by a caller changes what Lis and Tem see afterwards.
	/// </summary>
	public static Dictionary<string, MapRuleTemplate1Table> Dic ()
	{



        if(!msIsInit)
        {
            // The flag is set before any row is added, so every later call returns msData as it
            // stands without rebuilding.
            msIsInit = true;

			// One variable is reused, but each row gets a new instance, so no two keys share an
			// object.
			MapRuleTemplate1Table d;

            
	// Every row follows the same pattern: create, set key and fields, then Add under its key.
	d = new MapRuleTemplate1Table();
	d.key = "0";
	d.ScorePer = 0;
	d.BallSpeed = 7F;
	d.Circle = "0,0,0";
	d.RotateSpeed = 9F;
	// Dictionary.Add throws ArgumentException if a key repeats, so each key literal below must
	// stay distinct.
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "1";
	d.ScorePer = 1;
	d.BallSpeed = 7.5F;
	d.Circle = "1,1,3,3,4,4,4,3,3,4";
	d.RotateSpeed = 9F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "2";
	d.ScorePer = 2;
	d.BallSpeed = 7.6F;
	d.Circle = "1,3,2,2,2,4,4,6,6,6";
	d.RotateSpeed = 8.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "3";
	d.ScorePer = 3;
	d.BallSpeed = 7.7F;
	d.Circle = "3,3,19,19,19,4,4,6,6,8,8,5,5,5,7";
	d.RotateSpeed = 8.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "4";
	d.ScorePer = 4;
	d.BallSpeed = 7.8F;
	d.Circle = "4,5,5,8,6,6,8,9,21,21,10,10,7,7,5";
	d.RotateSpeed = 8.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "5";
	d.ScorePer = 5;
	d.BallSpeed = 7.9F;
	d.Circle = "5,10,19,19,19,11,11,23,23,9,9,10,7,10,8";
	d.RotateSpeed = 8.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "6";
	d.ScorePer = 6;
	d.BallSpeed = 8.3F;
	d.Circle = "3,3,4,4,11,11,11,19,19,8,8,23,23,9,9,7,7,10,10,10";
	d.RotateSpeed = 8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "7";
	d.ScorePer = 7;
	d.BallSpeed = 8.4F;
	d.Circle = "8,8,26,26,26,3,11,11,28,8,8,10,12,7,7,7,36,36,36,11";
	d.RotateSpeed = 7.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "8";
	d.ScorePer = 8;
	d.BallSpeed = 8.5F;
	d.Circle = "5,6,6,27,27,10,10,29,11,11,9,9,14,14,11,11,11,4,4,20";
	d.RotateSpeed = 7.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "9";
	d.ScorePer = 9;
	d.BallSpeed = 8.6F;
	d.Circle = "9,21,21,21,10,10,12,12,6,37,37,16,16,25,25,25,9,11,42,10";
	d.RotateSpeed = 7.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "10";
	d.ScorePer = 10;
	d.BallSpeed = 8.7F;
	d.Circle = "11,31,31,19,19,19,17,17,42,42,18,17,17,54,54,10,15,15,27,27";
	d.RotateSpeed = 7.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "11";
	d.ScorePer = 11;
	d.BallSpeed = 8.4F;
	d.Circle = "9,22,22,22,37,37,14,14,41,41,44,20,20,16,16,25,25,18,18,46,14,26,26,27,9";
	d.RotateSpeed = 8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "12";
	d.ScorePer = 12;
	d.BallSpeed = 8.5F;
	d.Circle = "11,20,20,9,9,31,31,16,15,15,35,48,48,9,11,25,25,25,8,58,29,14,18,63,12";
	d.RotateSpeed = 7.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "13";
	d.ScorePer = 13;
	d.BallSpeed = 8.6F;
	d.Circle = "4,10,18,49,49,16,16,25,25,27,10,13,16,56,56,6,10,31,33,17,17,7,7,14,15";
	d.RotateSpeed = 7.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "14";
	d.ScorePer = 14;
	d.BallSpeed = 8.7F;
	d.Circle = "8,13,13,18,18,22,22,24,14,18,44,44,26,26,17,17,59,59,23,23,23,16,16,33,13";
	d.RotateSpeed = 7.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "15";
	d.ScorePer = 15;
	d.BallSpeed = 8.8F;
	d.Circle = "19,19,19,21,21,21,10,10,7,13,15,17,18,28,28,28,12,15,18,40,40,48,48,22,14";
	d.RotateSpeed = 7.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "16";
	d.ScorePer = 16;
	d.BallSpeed = 8.4F;
	d.Circle = "10,14,14,18,18,23,23,22,13,17,45,45,25,25,16,16,60,60,22,22,22,14,14,33,33,34,8,15,38,11";
	d.RotateSpeed = 6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "17";
	d.ScorePer = 17;
	d.BallSpeed = 8.5F;
	d.Circle = "10,13,13,13,24,24,24,11,11,16,46,46,26,26,17,17,59,59,27,27,27,10,10,32,32,35,9,16,39,9";
	d.RotateSpeed = 5.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "18";
	d.ScorePer = 18;
	d.BallSpeed = 8.6F;
	d.Circle = "25,25,26,13,18,10,10,61,61,23,23,26,26,14,14,11,35,35,35,15,14,13,48,49,27,27,16,13,12,11";
	d.RotateSpeed = 5.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "19";
	d.ScorePer = 19;
	d.BallSpeed = 8.7F;
	d.Circle = "12,21,21,40,40,15,15,15,28,28,27,27,10,10,13,15,15,50,50,51,68,53,11,18,53,24,12,11,71,71";
	d.RotateSpeed = 5.4F;
	msData.Add(d.key,d);
	d = new MapRuleTemplate1Table();
	d.key = "20";
	d.ScorePer = 20;
	d.BallSpeed = 8.8F;
	d.Circle = "12,22,22,41,41,10,10,14,26,29,29,29,15,10,11,11,11,52,52,33,33,11,40,25,54,24,10,13,69,14";
	d.RotateSpeed = 6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "21";
	d.ScorePer = 21;
	d.BallSpeed = 8.9F;
	d.Circle = "4,10,18,51,51,14,14,26,26,27,10,13,16,56,56,6,10,31,33,17,17,7,7,30,14,15,67,67,23,13,11,52,52,57,26";
	d.RotateSpeed = 5.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "22";
	d.ScorePer = 22;
	d.BallSpeed = 8.5F;
	d.Circle = "8,13,12,15,18,22,25,24,14,18,47,44,26,26,14,17,66,59,23,23,23,16,16,33,13,15,18,13,17,55,46,26,26,17,17";
	d.RotateSpeed = 5.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "23";
	d.ScorePer = 23;
	d.BallSpeed = 8.6F;
	d.Circle = "7,11,18,10,10,61,22,25,24,14,18,49,28,28,12,15,18,40,40,48,14,14,33,33,34,8,15,38,11,64,64,11,18,53,24";
	d.RotateSpeed = 5.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "24";
	d.ScorePer = 24;
	d.BallSpeed = 8.7F;
	d.Circle = "9,36,54,53,13,18,10,10,61,27,27,10,33,17,17,33,13,15,18,13,43,43,11,10,16,18,47,47,11,63,62,16,13,12,11";
	d.RotateSpeed = 5F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "25";
	d.ScorePer = 25;
	d.BallSpeed = 8.8F;
	d.Circle = "2,19,19,21,21,16,46,46,10,13,11,11,51,52,58,67,13,15,18,13,17,47,47,11,63,15,28,28,27,27,10,18,53,24,12";
	d.RotateSpeed = 4.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "26";
	d.ScorePer = 26;
	d.BallSpeed = 9F;
	d.Circle = "6,37,37,39,55,12,13,14,26,29,29,29,15,10,40,40,48,14,14,33,13,43,43,11,10,56,57,23,24,26,9,14,18,40,42,48,14,14,33,33";
	d.RotateSpeed = 4.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "27";
	d.ScorePer = 27;
	d.BallSpeed = 9.2F;
	d.Circle = "8,12,18,18,22,22,24,14,18,44,44,26,26,17,17,10,65,27,27,10,33,40,40,48,14,14,33,14,15,67,67,23,13,11,46,49,11,10,16,18";
	d.RotateSpeed = 4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "28";
	d.ScorePer = 28;
	d.BallSpeed = 9.5F;
	d.Circle = "9,13,12,18,51,51,14,14,26,26,27,10,13,16,56,56,27,27,10,33,17,17,33,13,15,18,10,56,57,23,24,33,40,40,48,13,11,46,49,15";
	d.RotateSpeed = 3.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "29";
	d.ScorePer = 29;
	d.BallSpeed = 9.8F;
	d.Circle = "13,16,22,41,41,15,10,40,40,48,14,14,65,27,27,10,33,40,40,6,10,31,33,17,11,10,56,57,23,24,13,11,46,49,11,10,39,39,14,18";
	d.RotateSpeed = 3.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "30";
	d.ScorePer = 30;
	d.BallSpeed = 10F;
	d.Circle = "16,18,18,33,50,35,46,18,15,66,48,69,18,33,26,28,60,66,56,15,23,18,46,32,32,64,62,32,32,22,50,52,66,46,64,33,11,33,18,16";
	d.RotateSpeed = 3.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "31";
	d.ScorePer = 31;
	d.BallSpeed = 10.1F;
	d.Circle = "14,72,72,72,50,35,46,73,73,73,48,69,18,33,72,73,72,66,56,15,23,18,73,72,72,64,72,72,72,22,13,11,46,46,64,72,72,73,72,73,72,73,72,73,72";
	d.RotateSpeed = 3F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "32";
	d.ScorePer = 32;
	d.BallSpeed = 10.2F;
	d.Circle = "72,72,7,11,18,10,73,73,73,19,19,19,21,21,21,72,73,73,73,73,73,72,72,16,16,60,60,22,22,73,72,72,72,16,16,60,60,22,22,73,73,14,14,33,33";
	d.RotateSpeed = 2.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "33";
	d.ScorePer = 33;
	d.BallSpeed = 10.3F;
	d.Circle = "36,54,53,13,72,73,73,73,18,47,44,26,26,72,72,10,13,16,56,56,73,72,72,72,72,73,73,73,33,40,40,48,13,72,72,72,56,57,23,73,73,10,16,18,72";
	d.RotateSpeed = 2.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "34";
	d.ScorePer = 34;
	d.BallSpeed = 10.4F;
	d.Circle = "72,72,29,29,29,15,10,40,73,73,72,72,60,66,56,15,23,18,73,73,73,72,19,19,19,21,21,21,73,73,72,72,22,41,41,15,72,73,73,67,67,23,13,72,72";
	d.RotateSpeed = 2.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "35";
	d.ScorePer = 35;
	d.BallSpeed = 10.5F;
	d.Circle = "72,61,27,27,10,73,73,73,17,17,10,65,72,72,33,40,40,6,73,73,73,72,72,31,33,17,11,73,73,73,72,72,72,65,27,27,10,73,73,73,11,18,53,24,72";
	d.RotateSpeed = 2.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "36";
	d.ScorePer = 36;
	d.BallSpeed = 10.6F;
	d.Circle = "72,72,11,11,11,52,52,33,33,73,72,72,72,14,26,29,29,29,73,73,73,72,72,8,13,12,15,18,73,73,72,72,18,53,24,12,11,71,73,73,73,73,16,13,12";
	d.RotateSpeed = 2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "37";
	d.ScorePer = 37;
	d.BallSpeed = 10.7F;
	d.Circle = "40,40,48,14,14,73,73,73,37,37,39,55,12,12,12,72,73,73,73,11,20,20,9,9,31,31,73,73,73,13,17,47,47,72,72,72,72,73,73,73,44,44,26,26,72";
	d.RotateSpeed = 3F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "38";
	d.ScorePer = 38;
	d.BallSpeed = 10.8F;
	d.Circle = "24,24,24,11,11,16,73,73,73,17,66,59,23,23,23,72,73,73,73,73,73,72,72,14,14,33,33,34,73,73,72,72,57,23,24,33,40,40,73,73,73,73,72,72,72";
	d.RotateSpeed = 2.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "39";
	d.ScorePer = 39;
	d.BallSpeed = 10.9F;
	d.Circle = "72,72,51,51,14,14,26,26,73,73,72,72,72,21,21,16,46,46,73,73,73,72,72,72,52,52,33,33,11,40,72,72,33,40,40,48,13,11,46,73,73,73,72,49,15";
	d.RotateSpeed = 2.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "40";
	d.ScorePer = 40;
	d.BallSpeed = 11F;
	d.Circle = "19,19,19,11,11,73,73,73,73,12,18,51,51,14,14,72,73,73,73,27,27,27,10,10,72,73,73,73,73,15,18,10,56,57,72,72,72,73,73,71,72,73,13,12,11";
	d.RotateSpeed = 2.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "41";
	d.ScorePer = 41;
	d.BallSpeed = 10.5F;
	d.Circle = "72,72,19,21,21,16,46,73,73,73,13,15,18,13,17,72,73,73,73,28,28,27,27,10,72,73,73,73,73,73,72,72,72,47,47,11,63,15,73,73,73,73,72,72,72,73,18,53,24,12";
	d.RotateSpeed = 2.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "42";
	d.ScorePer = 42;
	d.BallSpeed = 10.6F;
	d.Circle = "6,37,37,39,55,12,73,19,19,19,21,21,21,72,15,66,48,73,73,73,10,40,40,48,72,73,73,73,73,14,14,33,33,72,24,26,9,14,73,73,13,43,43,11,72,73,73,73,73,24";
	d.RotateSpeed = 2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "43";
	d.ScorePer = 43;
	d.BallSpeed = 10.7F;
	d.Circle = "51,51,14,14,26,26,73,73,73,73,72,44,44,26,26,17,17,73,73,10,33,40,40,72,72,73,73,56,57,23,24,72,72,72,63,15,28,28,73,73,48,14,14,33,72,17,11,10,73,11";
	d.RotateSpeed = 3F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "44";
	d.ScorePer = 44;
	d.BallSpeed = 10.8F;
	d.Circle = "72,18,18,22,72,73,14,18,44,44,72,72,72,72,33,40,40,6,10,73,73,72,72,72,72,73,73,13,15,18,72,72,41,72,43,72,72,73,73,62,62,73,72,42,42,73,73,33,33,71";
	d.RotateSpeed = 2.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "45";
	d.ScorePer = 45;
	d.BallSpeed = 10.9F;
	d.Circle = "32,12,18,51,51,73,73,23,35,73,72,72,55,72,58,58,73,73,73,34,34,72,72,72,43,43,73,73,57,57,17,72,72,72,36,36,72,73,73,27,27,73,19,19,19,21,21,21,73,62";
	d.RotateSpeed = 2.6F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "46";
	d.ScorePer = 46;
	d.BallSpeed = 11F;
	d.Circle = "11,11,11,52,52,73,73,73,28,28,72,72,73,71,70,70,13,13,13,73,73,72,72,40,40,73,10,73,73,73,24,24,72,72,73,72,14,14,73,73,73,46,46,72,72,73,73,16,16,16";
	d.RotateSpeed = 2.4F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "47";
	d.ScorePer = 47;
	d.BallSpeed = 11.1F;
	d.Circle = "29,29,29,72,72,73,73,73,37,37,72,72,48,48,72,72,73,66,66,73,73,72,22,22,72,73,18,18,73,73,72,47,72,49,72,72,49,73,73,33,73,73,42,42,72,73,53,53,73,9";
	d.RotateSpeed = 2.2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "48";
	d.ScorePer = 48;
	d.BallSpeed = 11.2F;
	d.Circle = "72,72,72,40,40,73,73,73,23,23,72,72,16,16,16,72,73,49,49,73,73,72,72,72,61,61,73,73,73,59,59,72,72,46,46,72,72,73,73,71,71,73,72,72,35,35,73,73,14,14";
	d.RotateSpeed = 2F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "49";
	d.ScorePer = 49;
	d.BallSpeed = 11.3F;
	d.Circle = "66,48,69,18,73,73,73,66,66,66,65,65,65,72,72,73,73,72,72,72,72,73,73,73,73,73,72,72,72,72,72,39,39,71,71,71,73,16,16,16,72,73,73,73,73,73,28,28,27,27";
	d.RotateSpeed = 1.8F;
	msData.Add(d.key,d);

	d = new MapRuleTemplate1Table();
	d.key = "50";
	d.ScorePer = 50;
	d.BallSpeed = 11.5F;
	d.Circle = "71,71,71,72,72,73,73,14,18,73,72,70,70,72,72,49,49,73,73,60,60,72,72,72,43,43,73,73,73,56,56,72,72,72,72,72,72,73,73,66,66,66,72,72,16,16,73,65,65,65";
	d.RotateSpeed = 1.5F;
	msData.Add(d.key,d);


		}
		// Returns the same dictionary instance on every call, including the first.
		return msData;
	}


	/// <summary>
	/// Looks up one row by exact key. Tem(5) and Tem("5") both build "5" and return row 5. Tem(5,
	/// 1) builds "5:1", which no key matches, so it returns null. With no arguments, keys[0] throws
	/// IndexOutOfRangeException, and a null first argument throws on ToString.
	/// </summary>
	public static MapRuleTemplate1Table Tem (params object[] keys)
	{
        Dic();
        // The first argument starts the key; each later argument is added with a ":" before it,
        // giving "a:b:c".
        System.Text.StringBuilder keysb = new System.Text.StringBuilder(keys[0].ToString());
        if (keys.Length>1)
        {
            for (var i = 1; i < keys.Length; i++)
            {
                keysb.Append(":").Append(keys[i].ToString());
            }
        }
        MapRuleTemplate1Table temScript;
        // Uses the dictionary's default string comparison, which is exact and case-sensitive, so
        // "05" does not match key "5".
        if (msData.TryGetValue(keysb.ToString(),out temScript))
        {
            return temScript;
        }
        // A missing key gives null rather than an exception, so callers must check the result.
        return null;
	}


	/// <summary>
	/// All rows, keyed by their key field, shared by every caller; it stays empty until Dic runs.
	/// </summary>
	protected static Dictionary<string, MapRuleTemplate1Table> msData = new Dictionary<string, MapRuleTemplate1Table>();
	/// <summary>
	/// Becomes true on the first Dic call and is never reset here, so the rows are added only once.
	/// </summary>
	protected static bool msIsInit = false;

}
