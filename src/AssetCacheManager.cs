/*
 * Caches loaded text, textures and asset-bundle objects in front of an IAssetLoader and merges
 * concurrent requests for the same path. Load turns a guid into a path, either through the
 * optional path finder or by cutting the guid at its first dot. It then sends the request to
 * LoadText, LoadTexture or LoadAssetBundle<T> according to the resource type. Each of those
 * answers from its cache, appends the callback to a pending entry, or starts one loader call whose
 * reply is cached on success and passed to every waiting callback. ClearCache and releaseCache
 * only drop cached results, while ClearCaCheAndUnloadAB also unloads the cached bundle objects
 * first.
 */
using drabeNia.Common.AssetPath;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace drabeNia.Common
{
    public class AssetCacheManager : IAssetManager
    {
        /// <summary>
        /// Set once in the constructor from the runtime platform; every platform not matched there,
        /// editors included, maps to "windows".
        /// </summary>
        private string _platform;

        #region 初始化

        private IAssetLoader _loader;

        private ILocalPathFinder _pathFinder;

        /// <summary>
        /// Returns the path finder given to the constructor, which may be null.
        /// </summary>
        public ILocalPathFinder finder => _pathFinder;

        /// <summary>
        /// pathFinder is optional; when it is null, Load derives paths from the guid itself.
        /// </summary>
        public AssetCacheManager(IAssetLoader loader, ILocalPathFinder pathFinder = null)
        {
            _loader = loader;
            _pathFinder = pathFinder;

            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    _platform = "IOS";
                    break;
                case RuntimePlatform.Android:
                    _platform = "android";
                    break;
                case RuntimePlatform.WebGLPlayer:
                    _platform = "web";
                    break;
                default:
                    _platform = "windows";
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Successfully loaded texts keyed by load path; failures are never stored, so a failed
        /// path is fetched again on the next request.
        /// </summary>
        private readonly Dictionary<string, string> _textCacheDict = new Dictionary<string, string>();

        /// <summary>
        /// Combined callbacks of text loads in flight, keyed by path. An entry lives from the first
        /// request until the loader replies, and later requests append to it instead of starting a
        /// second load.
        /// </summary>
        private readonly Dictionary<string, Action<AsyncResult<string>>> _textCompleteDict =
            new Dictionary<string, Action<AsyncResult<string>>>();

        /// <summary>
        /// Texture counterparts of the two text dictionaries, used the same way by LoadTexture.
        /// </summary>
        private readonly Dictionary<string, Texture2D> _assetTextureCacheDict = new Dictionary<string, Texture2D>();

        private readonly Dictionary<string, Action<AsyncResult<Texture2D>>> _textureCompleteDict =
            new Dictionary<string, Action<AsyncResult<Texture2D>>>();

        /// <summary>
        /// Bundle results by path, stored as Object[] so that one dictionary holds arrays of any
        /// element type.
        /// </summary>
        private readonly Dictionary<string, Object[]> _assetCacheDict = new Dictionary<string, Object[]>();

        /// <summary>
        /// Pending bundle callbacks already adapted to Object[] results, so waiters with different
        /// T share one load.
        /// </summary>
        private readonly Dictionary<string, Action<AsyncResult<Object[]>>> _assetBundleCompleteDict =
            new Dictionary<string, Action<AsyncResult<Object[]>>>();

        /// <summary>
        /// A null or empty guid gets a null result rather than a failed AsyncResult, so callbacks
        /// must handle null.
        /// </summary>
        public void Load(ResType resType, string guid, Action<AsyncResult<object>> completeCallback,
            Action<float> progressCallback = null)
        {
            if (string.IsNullOrEmpty(guid))
            {
                completeCallback?.Invoke(null);
                return;
            }

            // The ?. guards only a missing path finder. With a finder, its path has backslashes
            // turned into forward slashes. Without one, the guid is cut at its first dot, so
            // "sky/day.png" becomes "sky/day".
            string path = _pathFinder?.GetAssetPath(guid).Replace('\\', '/') ??
                          guid.Split('.')[0];

            Debug.Log("path:" + path);
            switch (resType)
            {
                case ResType.TextAsset:
                    LoadText(path,
                        result =>
                        {
                            // Each branch rewraps the typed result as AsyncResult<object> so that
                            // the public callback has a single signature.
                            completeCallback?.Invoke(result.IsSuccess
                                ? AsyncResult<object>.GetSuccess(result.Object)
                                : AsyncResult<object>.GetFailed(result.ErrorMsg));
                        }, progressCallback);
                    break;
                case ResType.Weather_Texture:
                    LoadTexture(path,
                        result =>
                        {
                            completeCallback?.Invoke(result.IsSuccess
                                ? AsyncResult<object>.GetSuccess(result.Object)
                                : AsyncResult<object>.GetFailed(result.ErrorMsg));
                        }, progressCallback);
                    break;
                case ResType.GameObject:
                    LoadAssetBundle<GameObject>(path,
                        result =>
                        {
                            // Bundle branches pass on only element 0 of the loaded array.
                            completeCallback?.Invoke(result.IsSuccess
                                ? AsyncResult<object>.GetSuccess(result.Object[0])
                                : AsyncResult<object>.GetFailed(result.ErrorMsg));
                        }, progressCallback);
                    break;
                case ResType.AudioClip:
                    LoadAssetBundle<AudioClip>(path,
                        result =>
                        {
                            completeCallback?.Invoke(result.IsSuccess
                                ? AsyncResult<object>.GetSuccess(result.Object[0])
                                : AsyncResult<object>.GetFailed(result.ErrorMsg));
                        }, progressCallback);
                    break;
                case ResType.Weather_Shader:
                    LoadAssetBundle<Shader>(path,
                        result =>
                        {
                            completeCallback?.Invoke(result.IsSuccess
                                ? AsyncResult<object>.GetSuccess(result.Object[0])
                                : AsyncResult<object>.GetFailed(result.ErrorMsg));
                        }, progressCallback);
                    break;
                case ResType.CubeMap:
                    LoadAssetBundle<Cubemap>(path,
                        result =>
                        {
                            completeCallback?.Invoke(result.IsSuccess
                                ? AsyncResult<object>.GetSuccess(result.Object[0])
                                : AsyncResult<object>.GetFailed(result.ErrorMsg));
                        }, progressCallback);
                    break;
                case ResType.Flare:
                case ResType.StaticFlare:
                    LoadAssetBundle<Flare>(path,
                        result =>
                        {
                            completeCallback?.Invoke(result.IsSuccess
                                ? AsyncResult<object>.GetSuccess(result.Object[0])
                                : AsyncResult<object>.GetFailed(result.ErrorMsg));
                        }, progressCallback);
                    break;
                default:
                    // Unsupported types are only logged; completeCallback is not called for them.
                    Debug.Log(resType + " is not support");
                    break;
            }
        }


        /// <summary>
        /// Answers in one of three ways: synchronously from the cache, by joining a load already in
        /// flight, or by starting a new loader call.
        /// </summary>
        private void LoadText(string resId, Action<AsyncResult<string>> completeCb, Action<float> progressCb = null)
        {
            if (string.IsNullOrEmpty(resId))
            {
                completeCb?.Invoke(AsyncResult<string>.GetFailed("resId为空"));
                return;
            }

            if (_textCacheDict.ContainsKey(resId))
            {
                completeCb?.Invoke(AsyncResult<string>.GetSuccess(_textCacheDict[resId]));
                return;
            }

            if (_textCompleteDict.ContainsKey(resId))
            {
                // += builds a multicast delegate, so joined callbacks run in request order when
                // the load finishes; only the first request's progress callback reaches the
                // loader.
                _textCompleteDict[resId] += completeCb;
                return;
            }

            // The entry is registered before the loader is called, so a reply that arrives
            // synchronously still finds it.
            _textCompleteDict.Add(resId, completeCb);

            _loader.LoadText(resId, res =>
            {
                // The entry is removed before the callbacks run. A callback that requests the same
                // path again then hits the cache on success, or starts a fresh load on failure,
                // instead of appending to a delegate that has already fired.
                var action = _textCompleteDict[resId];
                _textCompleteDict.Remove(resId);
                if (res.IsSuccess)
                {
                    _textCacheDict.Add(resId, res.Object);
                }

                action?.Invoke(res);
            }, progressCb);
        }

        /// <summary>
        /// Uses the same cache, join and load steps as LoadText, with the texture dictionaries.
        /// </summary>
        private void LoadTexture(string resId, Action<AsyncResult<Texture2D>> completeCb,
            Action<float> progressCb = null)
        {
            if (string.IsNullOrEmpty(resId))
            {
                completeCb?.Invoke(AsyncResult<Texture2D>.GetFailed("resId为空"));
                return;
            }

            if (_assetTextureCacheDict.ContainsKey(resId))
            {
                completeCb.Invoke(AsyncResult<Texture2D>.GetSuccess(_assetTextureCacheDict[resId]));
            }
            else if (_textureCompleteDict.ContainsKey(resId))
            {
                _textureCompleteDict[resId] += completeCb;
            }
            else
            {
                _textureCompleteDict.Add(resId, completeCb);

                _loader.LoadTexture(resId, res =>
                {
                    var action = _textureCompleteDict[resId];
                    _textureCompleteDict.Remove(resId);
                    if (res.IsSuccess)
                    {
                        _assetTextureCacheDict.Add(resId, res.Object);
                    }

                    action?.Invoke(res);
                }, progressCb);
            }
        }

        /// <summary>
        /// Follows the same flow as LoadText, but cached and pending entries are typed Object[] and
        /// converted back to T[] for each caller.
        /// </summary>
        private void LoadAssetBundle<T>(string resId, Action<AsyncResult<T[]>> completeCb,
            Action<float> progressCb = null) where T : UnityEngine.Object
        {
            if (string.IsNullOrEmpty(resId))
            {
                completeCb?.Invoke(AsyncResult<T[]>.GetFailed("resId为空"));
                return;
            }

            if (_assetCacheDict.ContainsKey(resId))
            {
                // A null or empty cached array counts as a lost bundle. The entry is removed so
                // the next request reloads, and this request fails.
                if (_assetCacheDict[resId] == null || _assetCacheDict[resId].Length == 0)
                {
                    _assetCacheDict.Remove(resId);
                    completeCb.Invoke(AsyncResult<T[]>.GetFailed("AssetBundle丢失：" + resId));
                }
                else
                {
                    // as T[] returns null if the cached array's element type is neither T nor a
                    // subtype of T, for example when the path was cached under another type.
                    completeCb.Invoke(AsyncResult<T[]>.GetSuccess(_assetCacheDict[resId] as T[]));
                }

                return;
            }

            Action<AsyncResult<Object[]>> innerCallback = result =>
            {
                completeCb?.Invoke(result.IsSuccess
                    ? AsyncResult<T[]>.GetSuccess(result.Object as T[])
                    : AsyncResult<T[]>.GetFailed(result.ErrorMsg));
            };

            if (_assetBundleCompleteDict.ContainsKey(resId))
            {
                _assetBundleCompleteDict[resId] += innerCallback;
            }
            else
            {
                _assetBundleCompleteDict.Add(resId, innerCallback);

                _loader.LoadAssetBundle<T>(resId, res =>
                {
                    var action = _assetBundleCompleteDict[resId];
                    _assetBundleCompleteDict.Remove(resId);
                    if (res.IsSuccess)
                    {
                        // Arrays of reference types are covariant, so the loader's T[] is stored
                        // as Object[] without copying.
                        _assetCacheDict.Add(resId, res.Object);
                    }

                    action?.Invoke(res.IsSuccess
                        ? AsyncResult<Object[]>.GetSuccess(res.Object)
                        : AsyncResult<Object[]>.GetFailed(res.ErrorMsg));
                }, progressCb);
            }
        }


        /// <summary>
        /// Calls Resources.UnloadAsset on every cached object but leaves the dictionary intact.
        /// ClearCaCheAndUnloadAB clears it afterwards. Unity refuses to unload a GameObject, so a
        /// GameObject, like a null array, is only dropped with the cache.
        /// </summary>
        private void UnloadAssetBundle()
        {
            foreach (var objs in _assetCacheDict.Values)
            {
                if (objs == null)
                {
                    continue;
                }

                foreach (var obj in objs)
                {
                    if (!(obj is GameObject))
                    {
                        Resources.UnloadAsset(obj);
                    }
                }
            }
        }

        public void ClearCaCheAndUnloadAB()
        {
            // Unloading must come first because it walks the cache that ClearCache empties.
            UnloadAssetBundle();
            ClearCache();
        }

        /// <summary>
        /// Pending callback entries stay, so loads in flight still complete and put their results
        /// into the emptied caches. Nothing is unloaded here.
        /// </summary>
        public void ClearCache()
        {
            _assetCacheDict.Clear();
            _assetTextureCacheDict.Clear();
            _textCacheDict.Clear();
        }

        /// <summary>
        /// Drops resId from all three caches without unloading its objects. An absent id is
        /// ignored.
        /// </summary>
        public void releaseCache(string resId)
        {
            _assetCacheDict.Remove(resId);
            _assetTextureCacheDict.Remove(resId);
            _textCacheDict.Remove(resId);
        }
    }
}
