/*
 * Resolves an asset guid to a local path and exposes a root path.
 */
namespace drabeNia.Common
{
    public interface ILocalPathFinder
    {
        string rootPath { get; }
        string GetAssetPath(string guid);
    }
}
