/*
 * Holds the settings of a static skybox scene, read and written with Unity's JsonUtility: the
 * skybox image reference, tint, exposure and rotation, lists of lights and effects, ambient
 * lighting, fog and reflection settings. LoadByJson and ToJson convert between this object and
 * JSON, and ToString reuses ToJson. ResolveDepend returns the hdr reference and any custom
 * reflection cubemap guid without duplicates. The light and effect entry classes are marked
 * [Serializable] so JsonUtility can fill the two lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace drabeNia.Common
{
    public class StaticSkyboxData
    {
        #region 数据

        /// <summary>
        /// 数据名称
        /// </summary>
        public string name;
        /// <summary>
        /// JsonUtility writes this enum as its integer value, so SixsSlided is 0 and Cubemap is 1
        /// in the JSON.
        /// </summary>
        public SkyboxType skyboxType;

        /// <summary>
        /// 数据版本
        /// </summary>
        public string version;
        /// <summary>
        /// HDR
        /// </summary>
        public string hdr;
        /// <summary>
        /// 颜色
        /// </summary>
        public Color tintColor;
        /// <summary>
        /// 曝光度
        /// </summary>
        public float exposure;
        /// <summary>
        /// Y轴旋转
        /// </summary>
        public float rotation;


        public List<StaicSkyboxLightData> lights;

        public List<StaticSkyEffectData> effects;

        #region 光照贴图数据

        /// <summary>
        /// 环境光源
        /// </summary>
        public int ambientSource;

        public string skybox;

        /// <summary>
        /// 环境光强度
        /// </summary>
        public float ambientIntensity;
        /// <summary>
        /// 天空颜色
        /// </summary>
        public Color skyColor;
        /// <summary>
        /// 赤道颜色
        /// </summary>
        public Color equatorColor;
        /// <summary>
        /// 地面颜色
        /// </summary>
        public Color groundColor;

        public Color ambientColor;

        #endregion

        #region 雾效
        public bool enableFog;
        public Color fogColor;
        public int fogMode;
        public float linearFogStart;
        public float linearFogEnd;
        public float fogDensity;
        #endregion

        #region 反射探针

        /// <summary>
        /// 公共反射纹理
        /// </summary>
        public string golobalRefGuid;

        /// <summary>
        /// 公共反射纹理分辨率
        /// </summary>
        public int refResolution;

        /// <summary>
        /// 强度
        /// </summary>
        public float refIntensity;

        /// <summary>
        /// 反射次数
        /// </summary>
        public int refBounces;

        /// <summary>
        /// 反射开关
        /// </summary>
        public bool enableRef;

        public int reflectMode;

        /// <summary>
        /// 反射数据
        /// </summary>
        public DefaultReflectionMode golobalMode;

        /// <summary>
        /// 反射数据
        /// </summary>
        public ReflectionProbeData reflectionProbeData;

        #endregion

        #endregion



        /// <summary>
        /// Any exception thrown while parsing is logged and turned into a null return, so callers
        /// must check for null rather than catch.
        /// </summary>
        public static StaticSkyboxData LoadByJson(string json)
        {
            try
            {
                return JsonUtility.FromJson<StaticSkyboxData>(json);
            }
            catch (Exception e)
            {
                Debug.LogError("静态天空Json数据存在错误" + e);
                return null;
            }
        }

        /// <summary>
        /// Writes the public fields in compact form, without indentation.
        /// </summary>
        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        /// <summary>
        /// Returns the full JSON, so logging the object prints all of its settings.
        /// </summary>
        public override string ToString()
        {
            return ToJson();
        }

        /// <summary>
        /// Returns at most two entries: the hdr value and the custom reflection cubemap guid. A
        /// missing hdr is logged as an error, while a missing cubemap is only logged. Distinct
        /// collapses the two into one entry when both hold the same guid.
        /// </summary>
        public List<string> ResolveDepend()
        {
            var output = new List<string>();
            if (string.IsNullOrEmpty(hdr))
            {
                Debug.LogError("hdr is NullOrEmpty");
            }
            else
            {
                output.Add(hdr);
            }

            if (reflectionProbeData != null)
            {
                if (string.IsNullOrEmpty(reflectionProbeData.customCubmapGuid))
                {
                    Debug.Log("reflectCubmapGuid is NullOrEmpty");
                }
                else
                {
                    output.Add(reflectionProbeData.customCubmapGuid);
                }
            }

            return output.Distinct().ToList();
        }

        public enum SkyboxType
        {
            SixsSlided,
            Cubemap
        }
    }

    #region 外部调用数据类型


    /// <summary>
    /// One light of the scene; [Serializable] lets JsonUtility read it as an element of lights.
    /// </summary>
    [Serializable]
    public class StaicSkyboxLightData
    {
        public bool isEnable;

        public string name;

        public Vector3 position;

        public Vector3 rotation;

        public Vector3 scale;

        public LightType lightType;

        public float range;

        public float spotAngle;

        public Color32 color;

        public float intensity;

        public float bounceIntensity;

        public LightShadows shadowType;

        public float shadowStrength;

        public LightShadowResolution shadowResolution;

        public float shadowBias;

        public float shadowNormalBias;

        public float shadowNearPlane;

        public string flareGuid;

        public LightRenderMode renderMode;

        public int cullingMask;

        /// <summary>
        /// Instances created with new start at 10.
        /// </summary>
        public float cookieSize = 10;
    }

    /// <summary>
    /// One effect placed by guid with position, rotation and scale, and optionally bound to the
    /// camera.
    /// </summary>
    [Serializable]
    public class StaticSkyEffectData
    {
        /// <summary>
        /// 全球唯一标识名称
        /// </summary>
        public string guid;

        public Vector3 position;

        public Vector3 rotation;

        public Vector3 scale;
        /// <summary>
        /// 绑定摄像机
        /// </summary>
        public bool isBindCamera;
    }



    #endregion

}
