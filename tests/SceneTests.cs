using System;
using System.Collections.Generic;
using System.Linq;
using drabeNia.Common;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Collocation and LightControl work on the one scene and RenderSettings, so their tests share this
/// class and never run in parallel; each leaves the scene as it found it.
/// </summary>
public class SceneTests : IDisposable
{
    /// <summary>
    /// Every GameObject this test made, destroyed together in Dispose.
    /// </summary>
    private readonly List<GameObject> _made = new List<GameObject>();

    private T Make<T>(string name) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        _made.Add(gameObject);
        return gameObject.AddComponent<T>();
    }

    private Light MakeLight(LightType type)
    {
        Light light = Make<Light>(type.ToString());
        light.type = type;
        return light;
    }

    /// <summary>
    /// Resuming first makes hidden lights active again, which FindObjectsOfType needs to see them;
    /// the search also picks up a light rebuilt by a strong resume, which Make never recorded.
    /// </summary>
    public void Dispose()
    {
        LightControl.Instance.ResumeLights();
        _made.AddRange(Object.FindObjectsOfType<Light>().Select(light => light.gameObject));
        _made.ForEach(Object.Destroy);
    }

    [Fact]
    public void CollocationPutsBackTheRenderSettingsAndProbes()
    {
        bool fog = RenderSettings.fog;
        FogMode fogMode = RenderSettings.fogMode;
        AmbientMode ambientMode = RenderSettings.ambientMode;
        ReflectionProbe probe = Make<ReflectionProbe>("probe");

        Collocation.Instance.SaveDefaultData();
        // Saving the defaults disables every reflection probe in the scene.
        Assert.False(probe.enabled);
        RenderSettings.fog = !fog;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.ambientMode = AmbientMode.Custom;
        Collocation.Instance.ReSetData();

        Assert.Equal(fog, RenderSettings.fog);
        Assert.Equal(fogMode, RenderSettings.fogMode);
        Assert.Equal(ambientMode, RenderSettings.ambientMode);
        // Putting the defaults back re-enables the probe that was enabled at the save.
        Assert.True(probe.enabled);
    }

    [Fact]
    public void CollocationKeepsItsFirstSnapshotAndSkipsDestroyedProbes()
    {
        float density = RenderSettings.fogDensity;
        ReflectionProbe disabled = Make<ReflectionProbe>("disabled");
        disabled.enabled = false;
        ReflectionProbe destroyed = Make<ReflectionProbe>("destroyed");

        Collocation.Instance.SaveDefaultData();
        RenderSettings.fogDensity = density + 1;
        // The second save must not replace the first snapshot: density is restored to its value
        // before the +1, not to density + 1.
        Collocation.Instance.SaveDefaultData();
        Object.Destroy(destroyed.gameObject);
        Collocation.Instance.ReSetData();

        Assert.Equal(density, RenderSettings.fogDensity);
        Assert.False(disabled.enabled);
        // A probe disabled before the save stays off, and the destroyed one is not re-enabled,
        // keeping the false the save gave it.
        Assert.False(destroyed.enabled);
    }

    [Fact]
    public void LightControlHidesTheCapturedLightsAndResumesThem()
    {
        Light directional = MakeLight(LightType.Directional);
        Light point = MakeLight(LightType.Point);
        Light spot = MakeLight(LightType.Spot);
        Light weather = MakeLight(LightType.Point);

        // The weather list may hold null and the same light twice; the duplicate is still left on.
        LightControl.Instance.SetWeatherLights(new[] { weather, null, weather });
        LightControl.Instance.CaptureLights(IgnoreLightType.Spot);
        LightControl.Instance.LightHide();
        // Directional and point lights are hidden, the spot is skipped by the ignore flag, and the
        // weather light stays on.
        Assert.Equal(new[] { false, false, true, true },
            new[] { directional, point, spot, weather }.Select(light => light.gameObject.activeSelf));

        LightControl.Instance.ResumeLights();
        Assert.All(new[] { directional, point, spot, weather }, light => Assert.True(light.gameObject.activeSelf));
    }

    [Fact]
    public void LightControlKeepsItsSnapshotOnASecondCapture()
    {
        MakeLight(LightType.Directional);
        Light spot = MakeLight(LightType.Spot);
        LightControl.Instance.SetWeatherLights(new Light[0]);

        LightControl.Instance.CaptureLights(IgnoreLightType.Spot);
        LightControl.Instance.LightHide();
        // A second capture keeps the first snapshot, so the spot ignored the first time stays on
        // even though this flag no longer ignores it.
        LightControl.Instance.CaptureLights(IgnoreLightType.Directional);
        LightControl.Instance.LightHide();

        Assert.True(spot.gameObject.activeSelf);
    }

    [Fact]
    public void LightControlRecreatesADestroyedLightOnlyWhenAsked()
    {
        LightControl.Instance.SetWeatherLights(new Light[0]);
        // Each round destroys the captured area light before resuming: a plain resume leaves none,
        // a strong one builds a new area light, which Dispose later destroys.
        foreach (bool strongResume in new[] { false, true })
        {
            Light light = MakeLight(LightType.Area);
            LightControl.Instance.CaptureLights(IgnoreLightType.Directional);
            Object.Destroy(light.gameObject);
            LightControl.Instance.ResumeLights(strongResume);

            // FindObjectsOfType sees only active GameObjects, so this counts live area lights.
            Light[] areas = Object.FindObjectsOfType<Light>().Where(found => found.type == LightType.Area).ToArray();
            Assert.Equal(strongResume ? 1 : 0, areas.Length);
        }
    }
}
