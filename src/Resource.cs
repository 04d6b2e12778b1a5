using UnityEngine;

namespace drabeNia.Common
{
    /// <summary>
    /// Holds the loaded assets used by the sky and weather renderer: textures, audio, materials and
    /// shaders.
    /// </summary>
    public struct Resource
    {
        /// <summary>
        /// 天空盒
        /// </summary>
        public GameObject tenkoku;

        /// <summary>
        /// 动态扭曲贴图
        /// </summary>
        public Texture2D distortTex;

        /// <summary>
        /// 颜色渐变贴图
        /// </summary>
        public Texture2D masterRamp;

        /// <summary>
        /// 星轨贴图
        /// </summary>
        public Texture2D starMap;

        /// <summary>
        /// 星轨数据
        /// </summary>
        public string starData;

        /// <summary>
        /// 扭曲flare
        /// </summary>
        public Flare flare;

        public AudioClip dayAmbient;
        public AudioClip nightAmbient;
        public AudioClip rain;
        public AudioClip windAmbient;
        public AudioClip windHigh;
        public AudioClip windLow;

        /// <summary>
        /// 闪电声音
        /// </summary>
        public AudioClip[] thunderClose;
        /// <summary>
        /// Thunder clip sets for distant and medium range, alongside thunderClose.
        /// </summary>
        public AudioClip[] thunderDistant;
        public AudioClip[] thunderMedium;

        /// <summary>
        /// 基于光电子散射的天空盒
        /// </summary>
        public Material skyboxElek;

        /// <summary>
        /// 基于瑞利散射的天空盒
        /// </summary>
        public Material skyboxLegacy;

        /// <summary>
        /// 混合前一帧下一帧画面
        /// </summary>
        public Shader temporalReprojection;

        /// <summary>
        /// 运动模糊
        /// </summary>
        public Shader velocityBuffer;

        /// <summary>
        /// 基于光电子散射的天空盒 shader
        /// </summary>
        public Shader skyElekScatter;

        /// <summary>
        /// 雾效
        /// </summary>
        public Shader fxFog;

        /// <summary>
        /// 体积光
        /// </summary>
        public Shader sunShafts;

        /// <summary>
        /// Shader for the blur pass.
        /// </summary>
        public Shader blur;
    }
}
