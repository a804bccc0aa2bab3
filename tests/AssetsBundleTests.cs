/*
 * Drives the bundle updater and loader against a temporary folder tree in which a text file
 * starting with AssetBundle stands for a bundle, and its Name=Prefab lines point at prefabs
 * registered on the host. Put writes a source bundle and records its hash and size in a manifest
 * that is rewritten every time, Update or a web-service call then starts a copy, and Wait pumps
 * host frames until the Finish callback arrives, returning the pre, got and finish events in
 * order. Later updates compare the source manifest with the saved local one, so only changed
 * hashes are copied again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Servers;
using TORVILOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AssetsBundleTests : IDisposable
{
    const string Hero = "AssetBundle\nHero=Model/Hero";
    /// <summary>
    /// Every test instance gets its own random root under the temp folder, and Dispose deletes all
    /// of it, so persistent and streaming data never leak between tests.
    /// </summary>
    readonly string mRoot = Path.Combine(Path.GetTempPath(), "bundle-tests", Guid.NewGuid().ToString("N"));
    readonly AssetsBundleManifest mSource = new AssetsBundleManifest();
    readonly List<string> mEvents = new List<string>();
    bool mDone;

    public AssetsBundleTests()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(mRoot, "persistent");
        Application.streamingAssetsPath = Path.Combine(mRoot, "StreamingAssets");
        // These registrations are what the Name=Prefab lines in the bundle texts resolve to; the
        // Icons prefab carries a UIAtlas, so it can be loaded as an atlas.
        Host.RegisterPrefab("Model/Hero", () => new GameObject("Hero"));
        Host.RegisterPrefab("UI/Icons", () => new GameObject("Icons", typeof(UIAtlas)));
    }

    public void Dispose() { Directory.Delete(mRoot, true); }

    static string Source { get { return Application.streamingAssetsPath + "/AssetsBundle"; } }
    static string Local(string path) { return File.ReadAllText(AssetsBundlePathSetting.AssetsBundleRootPath + "/" + path); }

    void Put(string path, string text, string hash)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Source + "/" + path));
        File.WriteAllText(Source + "/" + path, text);
        // The size is the text length, which equals the byte count for these ASCII texts: Hero is
        // 11 + 1 + 15 = 27, Level 11 and Icons 11 + 1 + 14 = 26, which gives the 64 in "pre 3 64".
        mSource.ResHashValues[path] = new AssetsBundleManifest.BundleInfo(hash, text.Length);
        // The whole manifest is written again after every Put, so the source always lists each
        // bundle put so far with its latest hash.
        File.WriteAllText(Source + "/" + AssetsBundleUpdater.ManifestName, mSource.ToJson());
    }

    void Bundles()
    {
        Put("Model/Hero.assetbundle", Hero, "h1");
        Put("Scene/Level.assetbundle", "AssetBundle", "h2");
        Put("UI/Icons.assetbundle", "AssetBundle\nIcons=UI/Icons", "h3");
    }

    void Got(string path, int n, int count) { mEvents.Add("got " + path + " " + n + "/" + count); }
    void Pre(int count, long size) { mEvents.Add("pre " + count + " " + size); }
    void Finish(bool ok) { mEvents.Add("finish " + ok); mDone = true; }

    string[] Wait()
    {
        // This waits at most 1000 frames of a sixtieth of a second, sleeping 2 ms between them so
        // background copies or downloads can progress, then clears both the flag and the event
        // list, so the next Wait starts fresh.
        for (int i = 0; i < 1000 && !mDone; i++) { Host.Step(1f / 60f); Thread.Sleep(2); }
        mDone = false;
        string[] events = mEvents.ToArray();
        mEvents.Clear();
        return events;
    }

    string[] Update()
    {
        AssetsBundleManager.UpdateBundleFromStreamingAssets(Got, Pre, Finish);
        return Wait();
    }

    [Fact]
    public void StreamingAssetsUpdateCopiesBundlesIntoFoldersAndSavesManifestThenCopiesNothing()
    {
        Bundles();
        // The second update finds the local manifest equal to the source, so it reports zero
        // bundles and zero bytes and still finishes true.
        Assert.Equal(new[] { "pre 3 64", "got Model/Hero.assetbundle 1/3", "got Scene/Level.assetbundle 2/3", "got UI/Icons.assetbundle 3/3", "finish True" }, Update());
        Assert.Equal(Hero, File.ReadAllText(AssetsBundlePathSetting.ModelPath + "/Hero.assetbundle"));
        Assert.True(File.Exists(AssetsBundlePathSetting.ScenePath + "/Level.assetbundle"));
        Assert.True(File.Exists(AssetsBundlePathSetting.UIPath + "/Icons.assetbundle"));
        Assert.Equal(mSource.ToJson(), Local(AssetsBundleUpdater.ManifestName));
        Assert.Equal(new[] { "pre 0 0", "finish True" }, Update());
    }

    [Fact]
    public void ChangedHashIsReplacedAndUnchangedHashSkipped()
    {
        Bundles();
        Update();
        // The new text is one byte longer under a new hash, which gives the "pre 1 28" below.
        Put("Model/Hero.assetbundle", Hero + "\n", "h1b");
        // Level's file changes but its hash in the manifest does not, so the updater leaves the
        // local copy alone, as the last assert shows.
        File.WriteAllText(Source + "/Scene/Level.assetbundle", "AssetBundle\nNew=Model/Hero");
        Assert.Equal(new[] { "pre 1 28", "got Model/Hero.assetbundle 1/1", "finish True" }, Update());
        Assert.Equal(Hero + "\n", Local("Model/Hero.assetbundle"));
        Assert.Equal("AssetBundle", Local("Scene/Level.assetbundle"));
    }

    [Fact]
    public void WebServiceUpdateDownloadsWithProgressAndFailsWhenServiceOrBundleIsMissing()
    {
        Bundles();
        string address;
        using (var service = new BundleWebService(Application.streamingAssetsPath))
        {
            address = service.Address;
            // Each bundle's progress stays in 0..1 and rises; it is logged when it first reaches 1.
            var last = new Dictionary<string, float>();
            bool rising = true;
            // The progress callback gets the bundle path and a fraction; rising stays true only if
            // no bundle's fraction ever goes down or above 1.
            AssetsBundleManager.UpdateBundleFromWebService(Got, Pre, Finish, (p, f) =>
            {
                float before = last.TryGetValue(p, out float l) ? l : 0f;
                rising &= before <= f && f <= 1f;
                if (f == 1f && before < 1f) mEvents.Add("loaded " + p);
                last[p] = f;
            }, address);
            Assert.Equal(new[] { "pre 3 64", "loaded Model/Hero.assetbundle", "got Model/Hero.assetbundle 1/3", "loaded Scene/Level.assetbundle",
                "got Scene/Level.assetbundle 2/3", "loaded UI/Icons.assetbundle", "got UI/Icons.assetbundle 3/3", "finish True" }, Wait());
            Assert.True(rising);
            Assert.Equal(Hero, Local("Model/Hero.assetbundle"));

            string saved = Local(AssetsBundleUpdater.ManifestName);
            Put("Model/Hero.assetbundle", Hero, "h1b");
            File.Delete(Source + "/Model/Hero.assetbundle");
            AssetsBundleManager.UpdateBundleFromWebService(Got, Pre, Finish, null, address);
            // Hero now has a new hash but its file is gone from the service, so one bundle of 27
            // bytes is planned and the run finishes false.
            Assert.Equal(new[] { "pre 1 27", "finish False" }, Wait());
            // A failed update keeps the previously saved local manifest, so the changed bundle is
            // tried again next time.
            Assert.Equal(saved, Local(AssetsBundleUpdater.ManifestName));
        }
        // With the service disposed, not even the manifest can be fetched, so no pre event comes
        // before the false finish.
        AssetsBundleManager.UpdateBundleFromWebService(Got, Pre, Finish, null, address);
        Assert.Equal(new[] { "finish False" }, Wait());
    }

    [Fact]
    public void ForceReplaceCopiesEveryBundleAgain()
    {
        Bundles();
        Update();
        File.WriteAllText(AssetsBundlePathSetting.ModelPath + "/Hero.assetbundle", "old");
        File.WriteAllText(AssetsBundlePathSetting.UIPath + "/Icons.assetbundle", "old");
        AssetsBundleManager.ForceReplaceBundleFromStreamingAssets();
        // The forced copy takes effect after one frame and ignores the hashes, so both files
        // changed by hand get their source text back.
        Host.Step(1f / 60f);
        Assert.Equal(Hero, Local("Model/Hero.assetbundle"));
        Assert.Equal("AssetBundle\nIcons=UI/Icons", Local("UI/Icons.assetbundle"));
    }

    [Fact]
    public void LoadModelGivesANewInstanceEachCallOrNull()
    {
        // Before any bundle exists, loading gives null rather than throwing.
        Assert.Null(AssetsBundleManager.LoadModel("Hero", "Hero"));
        Bundles();
        Update();
        GameObject a = AssetsBundleManager.LoadModel("Hero", "Hero"), b = AssetsBundleManager.LoadModel("Hero", "Hero");
        // Each call instantiates the prefab afresh, so the instances get the usual (Clone) suffix
        // and are distinct objects.
        Assert.Equal("Hero(Clone)", a.name);
        Assert.NotSame(a, b);
        // An asset name the bundle does not contain also gives null.
        Assert.Null(AssetsBundleManager.LoadModel("Hero", "Villain"));
    }

    [Fact]
    public void LoadSceneIsTrueOnceTheBundleLoadsAndAFailedLoadIsNotCached()
    {
        string file = AssetsBundlePathSetting.ScenePath + "/Level.assetbundle";
        Assert.False(AssetsBundleManager.LoadScene("Level"));
        File.WriteAllText(file, "damaged");
        // A file that does not start as a bundle fails too; because the failure is not cached,
        // writing a valid file makes the next call succeed.
        Assert.False(AssetsBundleManager.LoadScene("Level"));
        File.WriteAllText(file, "AssetBundle");
        Assert.True(AssetsBundleManager.LoadScene("Level"));
    }

    [Fact]
    public void LoadUIAtlasIsCachedAndKeptAcrossScenesUntilUnloadAndClearCacheDeletesTheRoot()
    {
        Bundles();
        Update();
        UIAtlas atlas = AssetsBundleManager.LoadUIAtlas("Icons");
        Assert.NotNull(atlas);
        Host.RegisterScene("Other", () => new GameObject("Thing"));
        SceneManager.LoadScene("Other");
        // The cached atlas survives a scene load, and the same object is returned again.
        Assert.Same(atlas, AssetsBundleManager.LoadUIAtlas("Icons"));
        Assert.True(atlas);
        // An atlas bundle whose asset has no UIAtlas caches null, which unloading passes over.
        Host.RegisterPrefab("UI/Plain", () => new GameObject("Plain"));
        File.WriteAllText(AssetsBundlePathSetting.UIPath + "/Plain.assetbundle", "AssetBundle\nPlain=UI/Plain");
        // The Plain prefab has no UIAtlas, so the bundle loads but the atlas is null.
        Assert.Null(AssetsBundleManager.LoadUIAtlas("Plain"));

        AssetsBundleManager.UnloadAllBundles();
        Host.Step(1f / 60f);
        // After unloading and one frame, the atlas is destroyed, so it tests false as a Unity
        // object, and the next load builds a new one.
        Assert.False(atlas);
        Assert.NotSame(atlas, AssetsBundleManager.LoadUIAtlas("Icons"));

        AssetsBundleManager.ClearCache();
        Assert.False(Directory.Exists(Application.persistentDataPath + "/AssetsBundle"));
        // ClearCache removes the whole bundle root, so loading fails until the folders are
        // recreated and an update copies all three bundles (64 bytes) again.
        Assert.Null(AssetsBundleManager.LoadModel("Hero", "Hero"));
        AssetsBundlePathSetting.EnsureAllPath();
        foreach (string folder in new[] { "Model", "Scene", "UI" }) Assert.True(Directory.Exists(Application.persistentDataPath + "/AssetsBundle/" + folder));
        Assert.Equal("pre 3 64", Update()[0]);
    }

    [Fact]
    public void ManifestWritesEmptyMapAsEmptyArrayAndRejectsARepeatedPath()
    {
        var manifest = new AssetsBundleManifest();
        Assert.Equal("[]", manifest.ToJson());
        // A size may be written as a JSON string or a number; ToJson writes it back as a string
        // either way.
        manifest.Serialize("[{\"path\":\"a\",\"size\":\"12\",\"hash\":\"h\"},{\"path\":\"b\",\"size\":3,\"hash\":\"g\"}]");
        Assert.Equal("[{\"path\":\"a\",\"size\":\"12\",\"hash\":\"h\"},{\"path\":\"b\",\"size\":\"3\",\"hash\":\"g\"}]", manifest.ToJson());
        manifest.Serialize("[]");
        Assert.Empty(manifest.ResHashValues);

        string repeated = "[{\"path\":\"a\",\"size\":\"1\",\"hash\":\"h\"},{\"path\":\"a\",\"size\":\"2\",\"hash\":\"g\"}]";
        // Two entries with the same path make Serialize throw ArgumentException.
        Assert.Throws<ArgumentException>(() => manifest.Serialize(repeated));
        Directory.CreateDirectory(Source);
        File.WriteAllText(Source + "/" + AssetsBundleUpdater.ManifestName, repeated);
        // An update whose source manifest holds such a repeat only finishes false, and no local
        // manifest is written.
        Assert.Equal(new[] { "finish False" }, Update());
        Assert.False(File.Exists(AssetsBundlePathSetting.AssetsBundleRootPath + "/" + AssetsBundleUpdater.ManifestName));
    }
}
