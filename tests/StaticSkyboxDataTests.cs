/*
 * Checks StaticSkyboxData's JSON reading and its dependency list. A full object written to text
 * and read back must write the same JSON again, enums are read as their numbers, a field absent
 * from the JSON keeps its default, and a guid that is empty or repeated is left out of the
 * dependency list.
 */
using System.Collections.Generic;
using drabeNia.Common;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class StaticSkyboxDataTests
{
    [Fact]
    public void JsonReadsBackToTheSameValues()
    {
        var data = new StaticSkyboxData
        {
            name = "dusk",
            skyboxType = StaticSkyboxData.SkyboxType.Cubemap,
            hdr = "hdr",
            fogColor = new Color(0.5f, 0.25f, 1f, 1f),
            fogDensity = 0.02f,
            golobalMode = DefaultReflectionMode.Custom,
            lights = new List<StaicSkyboxLightData>
            {
                new StaicSkyboxLightData { name = "sun", lightType = LightType.Directional, shadowType = LightShadows.Soft }
            },
            effects = new List<StaticSkyEffectData> { new StaticSkyEffectData { guid = "rain", isBindCamera = true } },
            reflectionProbeData = new ReflectionProbeData { customCubmapGuid = "cube" }
        };

        // ToString gives the JSON text that LoadByJson reads; the two ToJson strings are compared
        // so that every field is checked at once.
        StaticSkyboxData read = StaticSkyboxData.LoadByJson(data.ToString());

        Assert.Equal(data.ToJson(), read.ToJson());
        Assert.Equal("sun", read.lights[0].name);
        Assert.Equal(LightShadows.Soft, read.lights[0].shadowType);
        Assert.Equal("rain", read.effects[0].guid);
        Assert.Equal("cube", read.reflectionProbeData.customCubmapGuid);
    }

    [Fact]
    public void ReadsEnumsAsNumbersAndKeepsTheCookieSizeDefault()
    {
        // Enums come in as numbers: lightType 1 is Directional, and shadowResolution -1 is
        // FromQualitySettings.
        StaticSkyboxData read = StaticSkyboxData.LoadByJson(
            "{\"skyboxType\":1,\"fogColor\":{\"r\":0.5,\"g\":0,\"b\":0,\"a\":1},\"lights\":[{\"lightType\":1,\"shadowResolution\":-1}]}");

        Assert.Equal(StaticSkyboxData.SkyboxType.Cubemap, read.skyboxType);
        Assert.Equal(0.5f, read.fogColor.r);
        Assert.Equal(LightType.Directional, read.lights[0].lightType);
        Assert.Equal(LightShadowResolution.FromQualitySettings, read.lights[0].shadowResolution);
        // cookieSize is absent from the JSON, so the light keeps its default of 10.
        Assert.Equal(10, read.lights[0].cookieSize);
    }

    [Fact]
    public void MalformedJsonGivesNull()
    {
        // The stub's FromJson throws on this truncated text, so a null here means LoadByJson turns
        // the failure into null.
        Assert.Null(StaticSkyboxData.LoadByJson("{\"name\":"));
    }

    [Fact]
    public void ResolveDependListsEachIdOnce()
    {
        var data = new StaticSkyboxData { hdr = "hdr", reflectionProbeData = new ReflectionProbeData { customCubmapGuid = "cube" } };
        // The HDR guid comes first, then the cubemap guid.
        Assert.Equal(new[] { "hdr", "cube" }, data.ResolveDepend());

        data.hdr = "";
        // An empty hdr is left out, not listed as "".
        Assert.Equal(new[] { "cube" }, data.ResolveDepend());

        data.hdr = "cube";
        // When hdr equals the cubemap guid, "cube" is listed once.
        Assert.Equal(new[] { "cube" }, data.ResolveDepend());
    }
}
