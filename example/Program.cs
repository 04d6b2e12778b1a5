using System;
using System.IO;
using System.Linq;
using drabeNia.Common;
using drabeNia.Common.AssetPath;
using UnityEngine;
using UnityEngine.Rendering;

namespace drabeNia.Example
{
    /// <summary>
    /// Plays the game that calls the library: loads a static skybox and what it depends on, then
    /// applies it as a weather effect to a small scene of the engine stand-in and puts it back.
    /// Run as: dotnet run --project example [-- FOLDER], FOLDER being example/Assets unless given.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : "example/Assets";
            var manager = new AssetCacheManager(new FileAssetLoader(), new LocalPathFinder(folder));

            // 1. The skybox data, read as text and then as JSON.
            StaticSkyboxData sky = null;
            manager.Load(ResType.TextAsset, "sky.json", result =>
            {
                if (result.IsSuccess)
                {
                    sky = StaticSkyboxData.LoadByJson((string)result.Object);
                }
                else
                {
                    Console.WriteLine("1. " + result.ErrorMsg);
                }
            });
            if (sky == null)
            {
                Console.WriteLine("1. sky.json: the data could not be read");
                return;
            }
            Console.WriteLine("1. sky " + sky.name + " depends on: " + string.Join(", ", sky.ResolveDepend()));

            // 2. What it depends on, and the category codes of each type used. 3. A guid with no file.
            Show(manager, ResType.Weather_Texture, sky.hdr);
            Show(manager, ResType.CubeMap, sky.reflectionProbeData.customCubmapGuid);
            foreach (ResType resType in new[] { ResType.TextAsset, ResType.Weather_Texture, ResType.CubeMap })
            {
                Console.WriteLine("2. " + resType + " codes: " + CategoryCtrl.Instance.ResLibBeltaVik(resType) + ", " +
                                  CategoryCtrl.Instance.FormatBeltaVik(resType));
            }
            Show(manager, ResType.Weather_Texture, "no_such.exr");

            // 4. A weather effect overrides the render settings, and Collocation puts them back.
            Light[] lights =
            {
                AddLight("sun", LightType.Directional), AddLight("lamp", LightType.Point),
                AddLight("torch", LightType.Spot)
            };
            ReflectionProbe probe = new GameObject("probe").AddComponent<ReflectionProbe>();
            Collocation.Instance.SaveDefaultData();
            RenderSettings.ambientMode = (AmbientMode)sky.ambientSource;
            RenderSettings.ambientIntensity = sky.ambientIntensity;
            RenderSettings.ambientSkyColor = sky.skyColor;
            RenderSettings.ambientEquatorColor = sky.equatorColor;
            RenderSettings.ambientGroundColor = sky.groundColor;
            RenderSettings.fog = sky.enableFog;
            RenderSettings.fogColor = sky.fogColor;
            RenderSettings.fogMode = (FogMode)sky.fogMode;
            RenderSettings.fogDensity = sky.fogDensity;
            ShowRenderSettings("weather", probe);
            Collocation.Instance.ReSetData();
            ShowRenderSettings("reset", probe);

            // 5. LightControl hides the scene's lights but the weather's own and the ignored spot.
            Light lightning = AddLight("lightning", LightType.Point);
            lights = lights.Append(lightning).ToArray();
            LightControl.Instance.SetWeatherLights(new[] { lightning });
            LightControl.Instance.CaptureLights(IgnoreLightType.Spot);
            LightControl.Instance.LightHide();
            ShowLights("hidden", lights);
            LightControl.Instance.ResumeLights();
            ShowLights("resumed", lights);

            // 6.
            manager.ClearCaCheAndUnloadAB();
            Console.WriteLine("6. cache cleared and bundles unloaded");
        }

        private static void Show(AssetCacheManager manager, ResType resType, string guid)
        {
            manager.Load(resType, guid, result =>
            {
                Console.WriteLine((result.IsSuccess ? "2. " : "3. ") + resType + " " + guid + ": " +
                                  (result.IsSuccess ? "loaded " + ((UnityEngine.Object)result.Object).name : "failed, " + result.ErrorMsg));
            });
        }

        private static Light AddLight(string name, LightType type)
        {
            Light light = new GameObject(name).AddComponent<Light>();
            light.type = type;
            return light;
        }

        private static void ShowRenderSettings(string step, ReflectionProbe probe)
        {
            Console.WriteLine("4. " + step + ": ambient " + RenderSettings.ambientMode + " " + RenderSettings.ambientIntensity +
                              " " + RenderSettings.ambientSkyColor + ", fog " + RenderSettings.fog + " " +
                              RenderSettings.fogMode + " " + RenderSettings.fogDensity + " " + RenderSettings.fogColor +
                              ", probe enabled " + probe.enabled);
        }

        private static void ShowLights(string step, Light[] lights)
        {
            Console.WriteLine("5. " + step + ": " +
                              string.Join(", ", lights.Select(light => light.name + (light.gameObject.activeSelf ? " on" : " off"))));
        }
    }

    /// <summary>
    /// The game's loader: text is read from the file at the path; a texture or bundle is a new
    /// engine object named after the file. A missing file gives a failed result naming the path.
    /// </summary>
    public class FileAssetLoader : IAssetLoader
    {
        public void LoadText(string resId, Action<AsyncResult<string>> completeCb, Action<float> progressCb = null)
        {
            Answer(resId, completeCb, () => File.ReadAllText(resId));
        }

        public void LoadTexture(string resId, Action<AsyncResult<Texture2D>> completeCb, Action<float> progressCb = null)
        {
            Answer(resId, completeCb, () => new Texture2D { name = Path.GetFileName(resId) });
        }

        public void LoadAssetBundle<T>(string resId, Action<AsyncResult<T[]>> completeCb, Action<float> progressCb = null)
            where T : UnityEngine.Object
        {
            Answer(resId, completeCb, () =>
            {
                T asset = Activator.CreateInstance<T>();
                asset.name = Path.GetFileName(resId);
                return new[] { asset };
            });
        }

        private static void Answer<T>(string path, Action<AsyncResult<T>> completeCb, Func<T> read)
        {
            completeCb(File.Exists(path) ? AsyncResult<T>.GetSuccess(read()) : AsyncResult<T>.GetFailed("no file at " + path));
        }
    }
}
