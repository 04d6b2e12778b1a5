/*
 * Checks the two code lookups of the shared CategoryCtrl instance against the codes that ship:
 * several types share one code, and a type with no library code gives null while still having a
 * format code.
 */
using drabeNia.Common;
using Xunit;

public class CategoryCtrlTests
{
    [Fact]
    public void ResLibBeltaVikReadsTheShippedCodes()
    {
        CategoryCtrl category = CategoryCtrl.Instance;

        Assert.Equal("other", category.ResLibBeltaVik(ResType.TextAsset));
        Assert.Equal("other", category.ResLibBeltaVik(ResType.Flare));
        Assert.Equal("cubeMap", category.ResLibBeltaVik(ResType.CubeMap));
        Assert.Null(category.ResLibBeltaVik(ResType.GameObject));
    }

    [Fact]
    public void FormatBeltaVikReadsTheShippedCodes()
    {
        CategoryCtrl category = CategoryCtrl.Instance;

        Assert.Equal("Res_StaticModel", category.FormatBeltaVik(ResType.GameObject));
        Assert.Equal("Res_StaticModel", category.FormatBeltaVik(ResType.Prefab));
        Assert.Equal("Res_Config", category.FormatBeltaVik(ResType.StaticSkyConfig));
        Assert.Equal("Res_CustomType", category.FormatBeltaVik(ResType.ResConfig));
    }
}
