/*
 * Holds a map from bundle path to hash and size, and converts it to and from a JSON array of
 * objects with path, size and hash fields. ToJson builds the text by string concatenation and
 * writes size as a quoted string. Serialize clears the map and reloads it from such an array,
 * parsing size back with long.Parse.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class  AssetsBundleManifest
{
    public Dictionary<string, BundleInfo> ResHashValues = new Dictionary<string, BundleInfo>();
    /// <summary>
    /// 生成服务器所用的hash文件 json
    /// </summary>
    /// <returns></returns>
    public string ToJson()
    {
        string returnjson = "[";
        if (ResHashValues.Count > 0)
        {
            foreach (var item in ResHashValues)
            {
                returnjson += "{\"path\"" + ":" + "\""+item.Key+ "\""+ ","; 
              
                returnjson +=  "\"size\"" + ":" + "\"" + item.Value.size + "\"" + ",";
           
                returnjson +=   "\"hash\"" + ":" + "\"" + item.Value.hash + "\"" + "},";   //--- " ， "结尾
            }                                          //我们将path作为key， 是为了避免重复
            // Drops the comma left after the last object. For example, path a, size 10 and hash h
            // give [{"path":"a","size":"10","hash":"h"}]. An empty map yields just [].
            returnjson = returnjson.Remove(returnjson.Length - 1);
        }
        returnjson += "]";
        return returnjson;
    }

    public void Serialize(string json)
    {
        ResHashValues.Clear();
        JsonData fileData = JsonMapper.ToObject(json);
        for (int i = 0; i <fileData.Count; i++)
        {
           // Dictionary.Add throws on a repeated key, so the array must not list the same path
           // twice.
           ResHashValues.Add(fileData[i]["path"].ToString(), new BundleInfo(fileData[i]["hash"].ToString(),
               long.Parse(fileData[i]["size"].ToString())));
        }
    }
    public class BundleInfo
    {
        /// <summary>
        /// 冗余性
        /// </summary>
        public string hash;
        public long size;

        public BundleInfo(string _hash,long _size)
        {
            hash = _hash;
            size = _size;
        }
    }
}
