/*
 * Drives AssetCacheManager through a loader that records every path it is asked for and answers
 * either at once or later, when a held answer is run. Each test reads the recorded paths to tell a
 * cache hit (no new path) from a fresh load, and reads the collected results to see what each
 * caller was given. The tests cover how a guid becomes a path, how callers waiting on one load
 * share it, what is kept or dropped after success, failure, an empty or null bundle, and the three
 * clear calls.
 */
using System;
using System.Collections.Generic;
using drabeNia.Common;
using drabeNia.Common.AssetPath;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A GameObject joins the one stand-in scene, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AssetCacheManagerTests
{
    /// <summary>
    /// The caller's loader: counts the paths asked for, and answers at once or when Pending runs.
    /// </summary>
    private class CountingLoader : IAssetLoader
    {
        /// <summary>
        /// Every path the manager asks the loader for, in order; a load answered from the cache
        /// adds nothing.
        /// </summary>
        public readonly List<string> Paths = new List<string>();
        /// <summary>
        /// Answers held back while Defer is set; running one completes the load it belongs to.
        /// </summary>
        public readonly List<Action> Pending = new List<Action>();
        public bool Defer;
        /// <summary>
        /// When set, every answer fails with this message instead of succeeding.
        /// </summary>
        public string Error;
        /// <summary>
        /// When set, LoadAssetBundle answers this array instead of a single new asset of the asked
        /// type.
        /// </summary>
        public Object[] Bundle;

        private void Answer<T>(string resId, Action<AsyncResult<T>> completeCb, T value)
        {
            Paths.Add(resId);
            // Error is read only when the answer runs, so with Defer on, a change to Error before
            // a Pending answer runs changes its outcome.
            Action answer = () => completeCb(Error == null ? AsyncResult<T>.GetSuccess(value) : AsyncResult<T>.GetFailed(Error));
            if (Defer) Pending.Add(answer); else answer();
        }

        public void LoadText(string resId, Action<AsyncResult<string>> completeCb, Action<float> progressCb = null)
        {
            Answer(resId, completeCb, "text of " + resId);
        }

        public void LoadTexture(string resId, Action<AsyncResult<Texture2D>> completeCb, Action<float> progressCb = null)
        {
            Answer(resId, completeCb, new Texture2D { name = resId });
        }

        public void LoadAssetBundle<T>(string resId, Action<AsyncResult<T[]>> completeCb, Action<float> progressCb = null)
            where T : Object
        {
            // A Bundle of another type answers a null array.
            Answer(resId, completeCb, Bundle == null ? new[] { Activator.CreateInstance<T>() } : Bundle as T[]);
        }
    }

    private readonly CountingLoader _loader = new CountingLoader();
    /// <summary>
    /// Each result handed to a caller, in arrival order; a null entry means the manager answered
    /// with null instead of a result.
    /// </summary>
    private readonly List<AsyncResult<object>> _results = new List<AsyncResult<object>>();

    private void Load(AssetCacheManager manager, ResType resType, string guid)
    {
        manager.Load(resType, guid, _results.Add);
    }

    [Fact]
    public void LoadsTextThroughThePathFinder()
    {
        var manager = new AssetCacheManager(_loader, new LocalPathFinder("C:\\assets"));
        Load(manager, ResType.TextAsset, "sky.json");

        // The test expects the backslash of the root to come out as a forward slash: "C:\\assets"
        // with "sky.json" is asked for as "C:/assets/sky.json".
        Assert.Equal(new[] { "C:/assets/sky.json" }, _loader.Paths);
        Assert.True(_results[0].IsSuccess);
        Assert.Equal("text of C:/assets/sky.json", _results[0].Object);
    }

    [Fact]
    public void PendingLoadsShareOneCallAndASuccessIsKept()
    {
        var manager = new AssetCacheManager(_loader);
        _loader.Defer = true;
        Load(manager, ResType.TextAsset, "sky.json");
        Load(manager, ResType.TextAsset, "sky.json");
        // With no path finder the loader is asked for "sky" for the guid "sky.json", and the
        // second request, made while the first is still pending, asks for nothing new and gets no
        // answer yet.
        Assert.Equal(new[] { "sky" }, _loader.Paths);
        Assert.Empty(_results);

        // Running the one held answer completes both waiting callers; the third load is then
        // served from the cache, so Paths keeps one entry and all three results hold the same
        // text.
        _loader.Pending[0]();
        Load(manager, ResType.TextAsset, "sky.json");

        Assert.Single(_loader.Paths);
        Assert.Equal(3, _results.Count);
        Assert.All(_results, result => Assert.Equal("text of sky", result.Object));
    }

    [Fact]
    public void AFailureIsNotKept()
    {
        var manager = new AssetCacheManager(_loader);
        _loader.Error = "missing";
        Load(manager, ResType.TextAsset, "sky.json");
        Load(manager, ResType.TextAsset, "sky.json");

        // A failed result is not cached, so each of the two loads reaches the loader and both
        // callers get the error message.
        Assert.Equal(2, _loader.Paths.Count);
        Assert.All(_results, result => Assert.Equal("missing", result.ErrorMsg));
    }

    [Fact]
    public void AnEmptyGuidAnswersNullAndAnUnsupportedTypeNeverAnswers()
    {
        var manager = new AssetCacheManager(_loader);
        Load(manager, ResType.TextAsset, "");
        Load(manager, ResType.Prefab, "tree");

        // The empty guid gives exactly one null result and asks the loader for nothing; the Prefab
        // load adds neither a result nor a path.
        Assert.Equal(new AsyncResult<object>[] { null }, _results);
        Assert.Empty(_loader.Paths);
    }

    [Fact]
    public void ABundleGivesItsFirstAssetAndAnEmptyArrayIsDropped()
    {
        var manager = new AssetCacheManager(_loader);
        var first = new Cubemap();
        _loader.Bundle = new[] { first, new Cubemap() };
        Load(manager, ResType.CubeMap, "cube");
        // Of a two-asset bundle, the caller gets the first asset itself, not a copy.
        Assert.Same(first, _results[0].Object);

        // A success holding no asset has no first one to hand back, but is kept all the same.
        _loader.Bundle = new Cubemap[0];
        // The empty array is a success, but taking its first asset throws inside the load; the
        // entry is still cached.
        Assert.Throws<IndexOutOfRangeException>(() => Load(manager, ResType.CubeMap, "empty"));
        Load(manager, ResType.CubeMap, "empty");
        // The second load of "empty" is answered from the cache without a loader call, failing
        // with this message; the entry is then dropped, so the next load asks the loader again.
        Assert.Equal("AssetBundle丢失：empty", _results[1].ErrorMsg);
        _loader.Bundle = null;
        Load(manager, ResType.CubeMap, "empty");

        // Trace: "cube" once, "empty" at the throwing load, "empty" again only after the failed
        // cache hit dropped it.
        Assert.Equal(new[] { "cube", "empty", "empty" }, _loader.Paths);
    }

    [Fact]
    public void ATextureIsKept()
    {
        var manager = new AssetCacheManager(_loader);
        Load(manager, ResType.Weather_Texture, "hdr");
        Load(manager, ResType.Weather_Texture, "hdr");

        Assert.Single(_loader.Paths);
        // Both callers get the very same texture instance, and the loader is asked once.
        Assert.Same(_results[0].Object, _results[1].Object);
    }

    [Fact]
    public void TheClearCallsDropWhatIsKept()
    {
        var manager = new AssetCacheManager(_loader);
        Action loadAll = () =>
        {
            Load(manager, ResType.TextAsset, "sky");
            Load(manager, ResType.Weather_Texture, "hdr");
            Load(manager, ResType.AudioClip, "rain");
        };
        loadAll();
        // releaseCache drops only "hdr", so the second round asks for "hdr" alone: four paths.
        manager.releaseCache("hdr");
        loadAll();
        Assert.Equal(new[] { "sky", "hdr", "rain", "hdr" }, _loader.Paths);

        manager.ClearCache();
        loadAll();
        manager.ClearCaCheAndUnloadAB();
        loadAll();
        // ClearCache and ClearCaCheAndUnloadAB each drop all three kept guids, so the two later
        // rounds add three paths each: 4 + 3 + 3 = 10.
        Assert.Equal(10, _loader.Paths.Count);
    }

    [Fact]
    public void UnloadingPassesOverGameObjectsAndNullArrays()
    {
        var manager = new AssetCacheManager(_loader);
        var tree = new GameObject("tree");
        _loader.Bundle = new[] { tree };
        Load(manager, ResType.GameObject, "tree");
        _loader.Bundle = new Object[0];
        // The Object[] is not a Cubemap[], so "as" yields null and the manager throws on the null
        // array it was handed; that null is kept.
        Assert.Throws<NullReferenceException>(() => Load(manager, ResType.CubeMap, "lost"));

        // The test expects this clear not to throw, though the kept entries are a GameObject,
        // which the stub's UnloadAsset refuses, and a null array.
        manager.ClearCaCheAndUnloadAB();
        _loader.Bundle = null;
        Load(manager, ResType.CubeMap, "lost");
        // Removes the tree from the shared scene so later scene tests do not find it.
        Object.Destroy(tree);

        Assert.Equal(new[] { "tree", "lost", "lost" }, _loader.Paths);
    }
}
