/*
 * Builds the bundle folder paths under Application.persistentDataPath, and each folder getter
 * creates its directory when it is missing, so callers can read or write there straight away.
 */
using System.IO;
using UnityEngine;

namespace TORVILOR
{
    public class AssetsBundlePathSetting
    {
        #region BundlePath
        public static string AssetsBundleRootPath { get { return EnsurePath(Application.persistentDataPath + "/AssetsBundle"); } }
        /// <summary>
        /// Only the root folder is ensured here; the file itself is not created.
        /// </summary>
        public static string ConfigDataFilePath { get { return AssetsBundleRootPath + "/ConfigData.assetbundle"; } }
        public static string ModelPath { get { return EnsurePath(AssetsBundleRootPath + "/Model"); } }
        public static string ScenePath { get { return EnsurePath(AssetsBundleRootPath + "/Scene"); } }
        public static string UIPath { get { return EnsurePath(AssetsBundleRootPath + "/UI"); } }
        #endregion

        public static string EnsurePath(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public static void EnsureAllPath()
        {
            // Each property is read only for its folder-creating side effect, and the value is
            // discarded.
            string ensure;
            //Model Folder
            ensure = ModelPath;
            //UI Folder
            ensure = UIPath;
            //Scene Folder
            ensure = ScenePath;
        }
    }
}
