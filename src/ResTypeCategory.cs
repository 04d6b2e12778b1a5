/*
 * Holds the category codes of an XML document whose elements match these fields, filled in one
 * step by LoadXml through XmlSerializer. The lower-case group and the Res_ group are separate sets
 * of codes, and nothing here links one field to another.
 */
using System.IO;
using System.Xml.Serialization;

namespace drabeNia.Common
{
    /// <summary>
    /// The category codes of ResTypeCategory.xml, one element each.
    /// </summary>
    public class ResTypeCategory
    {
        public string other;
        public string cubeMap;
        public string audio;
        public string weather_Shader;
        public string prefab;
        public string weather_Texture;
        public string weatherModuleConfig;
        public string skyboxModuleConfig;
        public string resConfig;
        public string staticSkyConfig;
        public string dynamicSkyConfig;
        public string staticFlare;

        /// <summary>
        /// XmlSerializer matches each element to a field by its exact, case-sensitive name, so an
        /// element spelt with other letter case stays unread and its field keeps null.
        /// </summary>
        public string Res_StaticModel;
        public string Res_Texture;
        public string Res_Shader;
        public string Res_Audio;
        public string Res_Font;
        public string Res_Cubemap;
        public string Res_Config;
        public string Res_CustomType;

        /// <summary>
        /// The root element must be named ResTypeCategory; malformed XML or another root makes
        /// Deserialize throw InvalidOperationException, and a field with no element stays null.
        /// </summary>
        public static ResTypeCategory LoadXml(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (ResTypeCategory)new XmlSerializer(typeof(ResTypeCategory)).Deserialize(reader);
            }
        }
    }
}
