/*
 * Loads a resource by type and guid, and exposes the path finder used.
 */
using System;

namespace drabeNia.Common
{
    public interface IAssetManager
    {
        ILocalPathFinder finder { get; }
        void Load(ResType resType, string guid, Action<AsyncResult<object>> completeCallback,
            Action<float> progressCallback = null);
    }
}
