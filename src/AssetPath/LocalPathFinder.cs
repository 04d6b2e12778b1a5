/*
 * Turns a guid into a file path by joining it under the root folder given at construction, so
 * "sky.json" under "example/Assets" becomes "example/Assets/sky.json".
 */
using System.IO;

namespace drabeNia.Common.AssetPath
{
    public class LocalPathFinder : ILocalPathFinder
    {
        public string rootPath { get; private set; }

        public LocalPathFinder(string rootPath)
        {
            this.rootPath = rootPath;
        }

        public string GetAssetPath(string guid)
        {
            return Path.Combine(rootPath, guid);
        }
    }
}
