/*
 * Loads and caches Unity asset bundles from per-type folders under the persistent data path,
 * through a singleton component that is created on first use and survives scene loads. The public
 * static methods forward to private instance methods. Every load goes through LoadBundle, which
 * caches bundles by type and name, and UI atlases are also cached as instantiated objects. The
 * update, cache clear and force replace calls first unload every cached bundle and atlas, then
 * hand the work to an AssetsBundleUpdater added to the same GameObject in Awake. Awake must fill
 * the per-type dictionaries before any load, and it does, because AddComponent runs it at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace TORVILOR
{
    public sealed class AssetsBundleManager : MonoBehaviour
    {
        /// <summary>
        /// Set lazily by Instance and cleared again in OnDestroy.
        /// </summary>
        private static AssetsBundleManager sInstance;
        private AssetsBundleUpdater mAssetsBundleUpdater;
        /// <summary>
        /// Holds one inner dictionary per AssetBundleType below Quantity, keyed by bundle name.
        /// Awake adds the inner dictionaries and UnloadBundles only empties them, so the type
        /// lookup in LoadBundle keeps finding its key.
        /// </summary>
        private Dictionary<AssetBundleType, Dictionary<string, AssetBundle>> mAssetBundles
                                = new Dictionary<AssetBundleType, Dictionary<string, AssetBundle>>();

        /// <summary>
        /// Holds instantiated atlas objects keyed by atlas name; a key stays even when its value is
        /// null.
        /// </summary>
        private Dictionary<string, UIAtlas> mAtlasDic
                                = new Dictionary<string, UIAtlas>()   ;

        /// <summary>
        /// Instances come only through AddComponent in Instance.
        /// </summary>
        private AssetsBundleManager()  {  }

        private static AssetsBundleManager Instance
        {
            get
            {
                // Creates a new hidden GameObject on first use, or after the manager was
                // destroyed. AddComponent runs Awake before it returns, so the instance is ready
                // at once.
                if(sInstance == null)
                {
                    GameObject obj = new GameObject();
                    sInstance = obj.AddComponent<AssetsBundleManager>();
                }
                return sInstance;
            }
        }

        public static void ClearCache()
        {
            Instance._ClearCache();
        }

        public static void UnloadAllBundles()
        {
            Instance.UnloadBundles();
        }

        public static void UpdateBundleFromStreamingAssets(EventAssetsBundleDownload processCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish onFinishCallback)
        {
            Instance._UpdateBundleFromStreamingAssets(processCallback, predownloadCallback, onFinishCallback);
        }

        public static void UpdateBundleFromWebService(EventAssetsBundleDownload processCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish onFinishCallback, EventAssetsBundleDownloadProgress onDownloadProgressCallback, string ipAddress = "127.0.0.1")
        {
            Instance._UpdateBundleFromWebService(processCallback, predownloadCallback, ipAddress, onFinishCallback, onDownloadProgressCallback);
        }

        public static void ForceReplaceBundleFromStreamingAssets()
        {
            Instance._ForceReplaceBundleFromStreamingAssets();
        }

        public static bool LoadScene(string sceneBundleName)
        {
            return Instance._LoadScene(sceneBundleName);
        }

        public static GameObject LoadModel(string modelBundleName, string objectName)
        {
            return Instance._LoadModel(modelBundleName, objectName);
        }

        public static UIAtlas LoadUIAtlas(string atlasName)
        {
            return Instance._LoadUIAtlas(atlasName);
        }

        private void _ClearCache()
        {
            UnloadBundles();
            // Deletes the whole bundle root with its subfolders; the path getters recreate empty
            // folders on their next access.
            Directory.Delete(AssetsBundlePathSetting.AssetsBundleRootPath, true);
        }

        private void _UpdateBundleFromStreamingAssets(EventAssetsBundleDownload processCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish onFinishCallback)
        {
            // Unloading first means no bundle or atlas from before the update stays cached, so
            // later loads read the files again.
            UnloadBundles();
            mAssetsBundleUpdater.UpdateBundleFromStreamingAssets(processCallback, predownloadCallback, onFinishCallback);
        }

        private void _UpdateBundleFromWebService(EventAssetsBundleDownload processCallback, EventAssetsBundlePredownload predownloadCallback, string ipAddress, EventAssetsBundleUpdateFinish onFinishCallback, EventAssetsBundleDownloadProgress onDownloadProgressCallback)
        {
            UnloadBundles();
            mAssetsBundleUpdater.UpdateBundleFromWebService(ipAddress, processCallback, predownloadCallback, onFinishCallback, onDownloadProgressCallback);
        }

        private void _ForceReplaceBundleFromStreamingAssets()
        {
            UnloadBundles();
            mAssetsBundleUpdater.ForceReplaceBundleFromStreamingAssets();
        }

        private bool _LoadScene(string bundleName)
        {
            // Only loads and caches the scene bundle; no scene is loaded here. Returns true for a
            // cached or newly loaded bundle, and false if the file is missing or fails to load.
            AssetBundle bundle = LoadBundle(AssetBundleType.Scene, bundleName);
            return bundle!=null;
        }

        private GameObject _LoadModel(string bundleName, string objectName)
        {
            AssetBundle bundle = LoadBundle(AssetBundleType.Model, bundleName);
            if (bundle)
            {
                Object assetObject = bundle.LoadAsset(objectName, typeof(GameObject));
                if (assetObject != null) 
                {
                    // Each call returns a new copy, while the bundle itself stays cached.
                    return (GameObject)Object.Instantiate(assetObject);
                }
            }
            return null;
        }

        private UIAtlas _LoadUIAtlas(string atlasName)
        {
            if(mAtlasDic.ContainsKey(atlasName))
            {
                return mAtlasDic[atlasName];
            }
            else
            {
                // The atlas name is used as both the bundle name and the asset name inside that
                // bundle.
                AssetBundle bundle = LoadBundle(AssetBundleType.UI, atlasName);
                if (bundle)
                {
                    Object assetObject = bundle.LoadAsset(atlasName, typeof(GameObject));
                    if (assetObject != null)
                    {
                        GameObject obj = (GameObject)Object.Instantiate(assetObject);
                        if(obj)
                        {
                            // Keeps the atlas instance across scene loads until UnloadBundles
                            // destroys it.
                            DontDestroyOnLoad(obj);
                            // If the instance has no UIAtlas, null is stored, and every later call
                            // for this name returns null without loading again.
                            mAtlasDic.Add(atlasName, obj.GetComponent<UIAtlas>());
                            return mAtlasDic[atlasName];
                        }
                    }
                }
            }
            return null;
        }

        private void UnloadBundles()
        {
            foreach (var assets in mAssetBundles) 
            {
                foreach(var bundle in assets.Value)
                {
                    // Unload(true) also destroys the objects already loaded from each bundle, so
                    // models instantiated from them lose those assets.
                    bundle.Value.Unload(true);
                }
                assets.Value.Clear();
            }
            foreach (var atlas in mAtlasDic)
            {
                // A cached null (an instance without UIAtlas) has nothing to destroy.
                if (atlas.Value)
                {
                    Destroy(atlas.Value.gameObject);
                }
            }
            mAtlasDic.Clear();
        }

        private AssetBundle LoadBundle(AssetBundleType type, string bundleName)
        {
            Dictionary<string, AssetBundle> assets = mAssetBundles[type];
            if (assets.ContainsKey(bundleName))
            {
                return assets[bundleName];
            }
            else
            {
                //获取路径
                string path = string.Empty;
                // Example: type Model with the name hero gives
                // persistentDataPath/AssetsBundle/Model/hero.assetbundle.
                switch (type)
                {
                    case AssetBundleType.Model:
                        path = AssetsBundlePathSetting.ModelPath + "/" + bundleName + ".assetbundle";
                        break;
                    case AssetBundleType.Scene:
                        path = AssetsBundlePathSetting.ScenePath + "/" + bundleName + ".assetbundle";
                        break;
                    case AssetBundleType.UI:
                        path = AssetsBundlePathSetting.UIPath + "/" + bundleName + ".assetbundle";
                        break;
                }
                //如果路径存在，加载assetbundle
                if(File.Exists(path))
                {
                    // A missing or failed bundle is not cached, so the next call tries the file
                    // again.
                    AssetBundle bundle = AssetBundle.LoadFromFile(path);
                    if(bundle)
                    {
                        assets.Add(bundleName, bundle);
                        return bundle;
                    }
                }
            }
            return null;
        }

        void Awake()
        {
            this.gameObject.name = "_Assets_Bundle_Manager";
            this.gameObject.hideFlags = HideFlags.HideInHierarchy;
            // The updater shares this GameObject, so it lives and dies with the manager.
            mAssetsBundleUpdater = this.gameObject.AddComponent<AssetsBundleUpdater>();
            DontDestroyOnLoad(this.gameObject);
            // Quantity counts the types, so this adds Model, Scene and UI in that order.
            for (int i = 0; i < (int)AssetBundleType.Quantity; i++)
            {
                mAssetBundles.Add((AssetBundleType)i, new Dictionary<string, AssetBundle>());
            }

        }

        void OnDestroy()
        {
            // Lets the next Instance access create a fresh manager instead of returning a
            // destroyed one.
            sInstance = null;
        }

        /// <summary>
        /// Quantity is a count used to size the cache, not a real bundle type.
        /// </summary>
        public enum AssetBundleType
        {
            Model,
            Scene,
            UI,
            Quantity
        }
    }
}
