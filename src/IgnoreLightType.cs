using System;

namespace drabeNia.Common
{
    /// <summary>
    /// Light types that LightControl.CaptureLights leaves alone, one flag each.
    /// </summary>
    [Flags]
    public enum IgnoreLightType
    {
        Directional = 1,
        Point = 2,
        Spot = 4,
        Area = 8
    }
}
