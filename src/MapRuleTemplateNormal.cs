/*
 * Holds a fixed, in-memory table of level rule entries keyed by string and answers lookups against
 * it. Dic fills the shared static dictionary once, guarded by msIsInit, with 31 entries keyed "0"
 * to "30". Lis and Tem both call Dic first, so the table is ready whichever of the three is called
 * first. Lis joins its arguments into a colon-terminated prefix and returns every entry whose key
 * matches that prefix. Tem joins its arguments with colons and does one exact lookup, returning
 * null when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class  MapRuleTemplateNormal {
	/// <summary>
	/// //：章节-》难度-》小关卡-》特定关卡
	/// </summary>
	public string key;
	/// <summary>
	/// //当前关卡基础的得分
	/// </summary>
	public int ScorePer;
	/// <summary>
	/// //小球的速度/s
	/// </summary>
	public float BallSpeed;
	/// <summary>
	/// 路程块大小波形，线性表格式
	/// </summary>
	public string Circle;
	/// <summary>
	/// 轮盘的转速
	/// </summary>
	public float RotateSpeed;
	
	#region API
	/// <summary>
	/// //自行确定结构与数量，数量至少只有一个
	/// </summary>
	public static List<MapRuleTemplateNormal> Lis(params object[] keys)
	{
		// Ensures msData is filled before it is searched.
		Dic();
		// Builds the prefix with a colon after each argument, e.g. Lis(1) gives "1:" and Lis(1, 2)
		// gives "1:2:"; a null argument throws on ToString.
		string myPK=string.Empty;
		foreach(var item in keys)
		{
			myPK+=item.ToString()+":";
		}
		List<MapRuleTemplateNormal> myRes=new List<MapRuleTemplateNormal>();
		// Walks the whole dictionary, so results come out in the dictionary's enumeration order.
		foreach(var elm in msData)
		{
			// The colon appended to the entry key makes the test match whole key segments only:
			// for Lis(1), key "1" becomes "1:" and matches, but "10:" does not start with "1:", so
			// key "10" is left out.
			if((elm.Key+":").StartsWith(myPK))
			{
					myRes.Add(elm.Value);
			}
		}
		// No arguments give an empty prefix that every key starts with, so all entries are
		// returned; an unmatched prefix gives an empty list, never null.
		return myRes;
	}
     /// <summary>
     /// Lazily builds the shared table on the first call and returns that same dictionary on every
     /// call.
     /// </summary>
     public static Dictionary<string, MapRuleTemplateNormal> Dic()
    {
        if(!msIsInit)
        {
                // The flag is set before the entries are added, so later calls skip this block and
                // the Add calls with their fixed, distinct keys run only once.
                msIsInit=true;
                // A single variable is reused: each block allocates a new instance, fills all five
                // fields, then adds it under its own key before the next new.
                var currElm=new MapRuleTemplateNormal();
                currElm.key="0";
                currElm.ScorePer=0;
				currElm.BallSpeed=7;
				currElm.Circle="0,0,0";
				currElm.RotateSpeed=9f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="1";
                currElm.ScorePer=1;
				currElm.BallSpeed=7.5f;
				currElm.Circle="1,1,3,3,4,4,4,3,3,4";
				currElm.RotateSpeed=9f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="2";
                currElm.ScorePer=2;
				currElm.BallSpeed=7.6f;
				currElm.Circle="1,3,2,2,2,4,4,6,6,6";
				currElm.RotateSpeed=8.8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="3";
                currElm.ScorePer=3;
				currElm.BallSpeed=7.7f;
				currElm.Circle="3,3,19,19,19,4,4,6,6,8,8,5,5,5,7";
				currElm.RotateSpeed=8.6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="4";
                currElm.ScorePer=4;
				currElm.BallSpeed=7.8f;
				currElm.Circle="4,5,5,8,6,6,8,9,21,21,10,10,7,7,5";
				currElm.RotateSpeed=8.4f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="5";
                currElm.ScorePer=5;
				currElm.BallSpeed=7.9f;
				currElm.Circle="5,10,19,19,19,11,11,23,23,9,9,10,7,10,8";
				currElm.RotateSpeed=8.2f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="6";
                currElm.ScorePer=6;
				currElm.BallSpeed=8.3f;
				currElm.Circle="3,3,4,4,11,11,11,19,19,8,8,23,23,9,9,7,7,10,10,10";
				currElm.RotateSpeed=8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="7";
                currElm.ScorePer=7;
				currElm.BallSpeed=8.4f;
				currElm.Circle="8,8,26,26,26,3,11,11,28,8,8,10,12,7,7,7,36,36,36,11";
				currElm.RotateSpeed=7.8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="8";
                currElm.ScorePer=8;
				currElm.BallSpeed=8.5f;
				currElm.Circle="5,6,6,27,27,10,10,29,11,11,9,9,14,14,11,11,11,4,4,20";
				currElm.RotateSpeed=7.6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="9";
                currElm.ScorePer=9;
				currElm.BallSpeed=8.6f;
				currElm.Circle="9,21,21,21,10,10,12,12,6,37,37,16,16,25,25,25,9,11,42,10";
				currElm.RotateSpeed=7.4f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="10";
                currElm.ScorePer=10;
				currElm.BallSpeed=8.7f;
				currElm.Circle="11,31,31,19,19,19,17,17,42,42,18,17,17,54,54,10,15,15,27,27";
				currElm.RotateSpeed=7.2f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="11";
                currElm.ScorePer=11;
				currElm.BallSpeed=8.4f;
				currElm.Circle="9,22,22,22,37,37,14,14,41,41,44,20,20,16,16,25,25,18,18,46,14,26,26,27,9";
				currElm.RotateSpeed=8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="12";
                currElm.ScorePer=12;
				currElm.BallSpeed=8.5f;
				currElm.Circle="11,20,20,9,9,31,31,16,15,15,35,48,48,9,11,25,25,25,8,58,29,14,18,63,12";
				currElm.RotateSpeed=7.8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="13";
                currElm.ScorePer=13;
				currElm.BallSpeed=8.6f;
				currElm.Circle="4,10,18,49,49,16,16,25,25,27,10,13,16,56,56,6,10,31,33,17,17,7,7,14,15";
				currElm.RotateSpeed=7.6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="14";
                currElm.ScorePer=14;
				currElm.BallSpeed=8.7f;
				currElm.Circle="8,13,13,18,18,22,22,24,14,18,44,44,26,26,17,17,59,59,23,23,23,16,16,33,13";
				currElm.RotateSpeed=7.4f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="15";
                currElm.ScorePer=15;
				currElm.BallSpeed=8.8f;
				currElm.Circle="19,19,19,21,21,21,10,10,7,13,15,17,18,28,28,28,12,15,18,40,40,48,48,22,14";
				currElm.RotateSpeed=7.2f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="16";
                currElm.ScorePer=16;
				currElm.BallSpeed=8.4f;
				currElm.Circle="10,14,14,18,18,23,23,22,13,17,45,45,25,25,16,16,60,60,22,22,22,14,14,33,33,34,8,15,38,11";
				currElm.RotateSpeed=6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="17";
                currElm.ScorePer=17;
				currElm.BallSpeed=8.5f;
				currElm.Circle="10,13,13,13,24,24,24,11,11,16,46,46,26,26,17,17,59,59,27,27,27,10,10,32,32,35,9,16,39,9";
				currElm.RotateSpeed=5.8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="18";
                currElm.ScorePer=18;
				currElm.BallSpeed=8.6f;
				currElm.Circle="25,25,26,13,18,10,10,61,61,23,23,26,26,14,14,11,35,35,35,15,14,13,48,49,27,27,16,13,12,11";
				currElm.RotateSpeed=5.6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="19";
                currElm.ScorePer=19;
				currElm.BallSpeed=8.7f;
				currElm.Circle="12,21,21,40,40,15,15,15,28,28,27,27,10,10,13,15,15,50,50,51,68,53,11,18,53,24,12,11,71,71";
				currElm.RotateSpeed=5.4f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="20";
                currElm.ScorePer=20;
				currElm.BallSpeed=8.8f;
				currElm.Circle="12,22,22,41,41,10,10,14,26,29,29,29,15,10,11,11,11,52,52,33,33,11,40,25,54,24,10,13,69,14";
				currElm.RotateSpeed=6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="21";
                currElm.ScorePer=21;
				currElm.BallSpeed=8.9f;
				currElm.Circle="4,10,18,51,51,14,14,26,26,27,10,13,16,56,56,6,10,31,33,17,17,7,7,30,14,15,67,67,23,13,11,52,52,57,26";
				currElm.RotateSpeed=5.8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="22";
                currElm.ScorePer=22;
				currElm.BallSpeed=8.5f;
				currElm.Circle="8,13,12,15,18,22,25,24,14,18,47,44,26,26,14,17,66,59,23,23,23,16,16,33,13,15,18,13,17,55,46,26,26,17,17";
				currElm.RotateSpeed=5.6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="23";
                currElm.ScorePer=23;
				currElm.BallSpeed=8.6f;
				currElm.Circle="7,11,18,10,10,61,22,25,24,14,18,49,28,28,12,15,18,40,40,48,14,14,33,33,34,8,15,38,11,64,64,11,18,53,24";
				currElm.RotateSpeed=5.4f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="24";
                currElm.ScorePer=24;
				currElm.BallSpeed=8.7f;
				currElm.Circle="9,36,54,53,13,18,10,10,61,27,27,10,33,17,17,33,13,15,18,13,43,43,11,10,16,18,47,47,11,63,62,16,13,12,11";
				currElm.RotateSpeed=5f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="25";
                currElm.ScorePer=25;
				currElm.BallSpeed=8.8f;
				currElm.Circle="2,19,19,21,21,16,46,46,10,13,11,11,51,52,58,67,13,15,18,13,17,47,47,11,63,15,28,28,27,27,10,18,53,24,12";
				currElm.RotateSpeed=4.6f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="26";
                currElm.ScorePer=26;
				currElm.BallSpeed=9f;
				currElm.Circle="6,37,37,39,55,12,13,14,26,29,29,29,15,10,40,40,48,14,14,33,13,43,43,11,10,56,57,23,24,26,9,14,18,40,42,48,14,14,33,33";
				currElm.RotateSpeed=4.2f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="27";
                currElm.ScorePer=27;
				currElm.BallSpeed=9.2f;
				currElm.Circle="8,12,18,18,22,22,24,14,18,44,44,26,26,17,17,10,65,27,27,10,33,40,40,48,14,14,33,14,15,67,67,23,13,11,46,49,11,10,16,18";
				currElm.RotateSpeed=4f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="28";
                currElm.ScorePer=28;
				currElm.BallSpeed=9.5f;
				currElm.Circle="9,13,12,18,51,51,14,14,26,26,27,10,13,16,56,56,27,27,10,33,17,17,33,13,15,18,10,56,57,23,24,33,40,40,48,13,11,46,49,15";
				currElm.RotateSpeed=3.8f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="29";
                currElm.ScorePer=29;
				currElm.BallSpeed=9.8f;
				currElm.Circle="13,16,22,41,41,15,10,40,40,48,14,14,65,27,27,10,33,40,40,6,10,31,33,17,11,10,56,57,23,24,13,11,46,49,11,10,39,39,14,18";
				currElm.RotateSpeed=3.4f;
                msData.Add(currElm.key,currElm);
				
                 currElm=new MapRuleTemplateNormal();
                currElm.key="30";
                currElm.ScorePer=30;
				currElm.BallSpeed=10f;
				currElm.Circle="16,18,18,33,50,35,46,18,15,66,48,69,18,33,26,28,60,66,56,15,23,18,46,32,32,64,62,32,32,22,50,52,66,46,64,33,11,33,18,16";
				currElm.RotateSpeed=3.2f;
                msData.Add(currElm.key,currElm);
				
        }
        // Returns the live static dictionary rather than a copy, so a caller that adds or removes
        // entries changes what Lis and Tem see.
        return msData;
    }
	/// <summary>
	/// //自行确定结构与数量，数量只有一个
	/// </summary>
	public static MapRuleTemplateNormal Tem(params object[] keys)
	{
		// Ensures msData is filled before the lookup.
		Dic();
		// keys[0] is read without a length check, so calling Tem with no arguments throws instead
		// of returning null.
		System.Text.StringBuilder myPK=new System.Text.StringBuilder(
			keys[0].ToString());
		// Joins the remaining arguments with ':' and no trailing colon, e.g. Tem(5) gives "5" and
		// Tem(1, 2) gives "1:2".
		if(keys.Length>1)
		{
			for(int i=1;i<keys.Length;i++)
				myPK.Append(":").Append(keys[i].ToString());
		}
		MapRuleTemplateNormal outputTem;
		// Exact key match only; Tem(1, 2) finds nothing in the table Dic builds and returns null.
		if(msData.TryGetValue(myPK.ToString(),out outputTem))
			return outputTem;
		return null;
	}
	#endregion
	#region 字段定义
	/// <summary>
	/// Shared by all callers and subclasses; filled only by Dic.
	/// </summary>
	protected static Dictionary<string, MapRuleTemplateNormal>
		msData=new Dictionary<string, MapRuleTemplateNormal>();
	/// <summary>
	/// Stays true once Dic has run, which stops a second fill.
	/// </summary>
	protected static bool msIsInit=false;
	#endregion
}
