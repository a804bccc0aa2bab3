using App;
using System;
using System.Collections.Generic;

// key 关卡
// level 关卡级别
// redstart redend 红色开始-结束机会
// greenstart greenend 绿色开始-结束机会
// yellowstart yellowend 黄色开始-结束机会
// bluestart blueend 蓝色开始-结束机会
// voidnumber 空点数量
// MotionBool 是否动画 false 点赞为关卡表中普通瓶子数量 true 点赞为关卡表中闪动瓶子数量

public partial class MissionConfigTemplate
{
    public string key;
    public int level;
    public float redstart;
    public float redend;
    public float greenstart;
    public float greenend;
    public float yellowstart;
    public float yellowend;
    public float bluestart;
    public float blueend;
    public int voidnumber;
    public bool MotionBool;


    /// <summary>
    /// 按照主键前缀查询
    /// </summary>
    /// <param name="keys">复合主键查询条件</param>
    /// <returns>数据列表</returns>
    public static List<MissionConfigTemplate> Lis(params object[] keys)
    {
        // Fills msData before the scan; its shape comes from Dic, so this method only reads it.
        Dic();
        var prefix = string.Empty;
        foreach (var item in keys)
        {
            // Each key part ends with ":", so Lis(3) gives "3:" and cannot match an entry "31",
            // which is tested as "31:".
            prefix += item.ToString() + ":";
        }
        var vals = new List<MissionConfigTemplate>();
        foreach (var kv in msData)
        {
            // Appending ":" lets a full key match its own prefix exactly; with no keys the prefix
            // is empty and every entry is returned.
            var key = kv.Key.ToString() + ":";
            if (key.StartsWith(prefix))
            {
                vals.Add(kv.Value);
            }
        }
        return vals;
    }

    /// <summary>
    /// 按照主键查询
    /// </summary>
    /// <param name="keys">复合主键, joined with ":"</param>
    /// <returns>the row, or null for a key that is missing</returns>
    public static MissionConfigTemplate Tem(params object[] keys)
    {
        Dic();
        var key = new System.Text.StringBuilder(keys[0].ToString());
        for (int i = 1; i < keys.Length; i++)
        {
            key.Append(":").Append(keys[i].ToString());
        }
        MissionConfigTemplate tem;
        if (msData.TryGetValue(key.ToString(), out tem))
        {
            return tem;
        }
        return null;
    }

    protected static Dictionary<string, MissionConfigTemplate> msData = new Dictionary<string, MissionConfigTemplate>();
    protected static bool msIsInit = false;
}
