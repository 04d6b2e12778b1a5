/*
 * Raw loader contract wrapped by AssetCacheManager: each method loads by resource id and reports
 * through a completion callback and an optional progress callback.
 */
using System;
using UnityEngine;

namespace drabeNia.Common
{
    public interface IAssetLoader
    {
        void LoadText(string resId, Action<AsyncResult<string>> completeCb, Action<float> progressCb = null);

        void LoadTexture(string resId, Action<AsyncResult<Texture2D>> completeCb, Action<float> progressCb = null);

        void LoadAssetBundle<T>(string resId, Action<AsyncResult<T[]>> completeCb, Action<float> progressCb = null)
            where T : UnityEngine.Object;
    }
}
