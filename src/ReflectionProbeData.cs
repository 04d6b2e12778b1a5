using System;

namespace drabeNia.Common
{
    /// <summary>
    /// Reflection settings of a static skybox. Serializable is required for JsonUtility.
    /// </summary>
    [Serializable]
    public class ReflectionProbeData
    {
        public string customCubmapGuid;
    }
}
