// Stand-in for the Unity engine's static services, not the engine: the platform and paths of a
// Linux player, console logging, render settings as plain values, and JSON through System.Text.Json.
using System;
using System.Text.Json;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// The folder StreamingAssets beside the running program, with forward slashes.
        /// </summary>
        public static string streamingAssetsPath
        {
            get { return AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/') + "/StreamingAssets"; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The stand-in keeps no asset memory, so there is nothing to free. As in Unity, a
        /// GameObject is refused.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject)
            {
                throw new ArgumentException("UnloadAsset can only be used on individual assets, not on GameObjects");
            }
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static AmbientMode ambientMode { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
    }

    /// <summary>
    /// Reads and writes public fields, with enums as numbers; malformed JSON throws.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }
    }
}
