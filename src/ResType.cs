namespace drabeNia.Common
{
    /// <summary>
    /// The kinds of resource that are loaded and categorised by guid.
    /// </summary>
    public enum ResType
    {
        AssetBundle,
        TextAsset,
        GameObject,
        Prefab,
        AudioClip,
        CubeMap,
        Flare,
        StaticFlare,
        Weather_Texture,
        Weather_Shader,
        WeatherModuleConfig,
        SkyboxModuleConfig,
        ResConfig,
        StaticSkyConfig,
        DynamicSkyConfig
    }
}
