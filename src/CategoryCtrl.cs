/*
 * Maps each ResType to category strings read from an XML file under the streaming assets folder. A
 * lazily created singleton parses the file once in its constructor. Its two lookups switch on the
 * resource type to pick a field of the parsed ResTypeCategory: one returns null for unmapped
 * types, the other a catch-all value.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace drabeNia.Common
{
	public class CategoryCtrl
	{
		private static CategoryCtrl _instance;

		/// <summary>
		/// Created on first access; if the constructor throws, _instance stays null and the next
		/// access tries to read the file again.
		/// </summary>
		public static CategoryCtrl Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new CategoryCtrl();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this path is already set when the
		/// file is read.
		/// </summary>
		private string categoryPath = Application.streamingAssetsPath + "/Config/ResTypeCategory.xml";

		public ResTypeCategory _categoryConfig;

		public CategoryCtrl()
		{
			// File.ReadAllText throws when the file is missing, so a bad path surfaces at the
			// first Instance access rather than at a lookup.
			_categoryConfig = ResTypeCategory.LoadXml(File.ReadAllText(categoryPath));
		}

		/// <summary>
		/// AssetBundle, TextAsset and Flare all map to the other field. GameObject and any value
		/// not listed reach the default and yield null, so callers must check for it.
		/// </summary>
		public string ResLibBeltaVik(ResType resType)
		{
			string result;
			switch (resType)
			{
				case ResType.AssetBundle:
				case ResType.TextAsset:
				case ResType.Flare:
					result = _categoryConfig.other;
					break;
				case ResType.CubeMap:
					result = _categoryConfig.cubeMap;
					break;
				case ResType.AudioClip:
					result = _categoryConfig.audio;
					break;
				case ResType.Weather_Shader:
					result = _categoryConfig.weather_Shader;
					break;
				case ResType.Prefab:
					result = _categoryConfig.prefab;
					break;
				case ResType.Weather_Texture:
					result = _categoryConfig.weather_Texture;
					break;
				case ResType.WeatherModuleConfig:
					result = _categoryConfig.weatherModuleConfig;
					break;
				case ResType.SkyboxModuleConfig:
					result = _categoryConfig.skyboxModuleConfig;
					break;
				case ResType.ResConfig:
					result = _categoryConfig.resConfig;
					break;
				case ResType.StaticSkyConfig:
					result = _categoryConfig.staticSkyConfig;
					break;
				case ResType.DynamicSkyConfig:
					result = _categoryConfig.dynamicSkyConfig;
					break;
				case ResType.StaticFlare:
					result = _categoryConfig.staticFlare;
					break;
				default:
					return null;
			}
			return result;
		}

		/// <summary>
		/// Unlike ResLibBeltaVik, types not listed here fall back to Res_CustomType rather than
		/// null. Prefab, GameObject and both flare kinds share Res_StaticModel.
		/// </summary>
		public string FormatBeltaVik(ResType resType)
		{
			string result;
			switch (resType)
			{
				case ResType.AssetBundle:
				case ResType.GameObject:
				case ResType.Flare:
				case ResType.StaticFlare:
					result = _categoryConfig.Res_StaticModel;
					break;
				case ResType.Weather_Texture:
					result = _categoryConfig.Res_Texture;
					break;
				case ResType.Weather_Shader:
					result = _categoryConfig.Res_Shader;
					break;
				case ResType.AudioClip:
					result = _categoryConfig.Res_Audio;
					break;
				case ResType.Prefab:
					result = _categoryConfig.Res_StaticModel;
					break;
				case ResType.TextAsset:
					result = _categoryConfig.Res_Font;
					break;
				case ResType.CubeMap:
					result = _categoryConfig.Res_Cubemap;
					break;
				case ResType.WeatherModuleConfig:
				case ResType.SkyboxModuleConfig:
				case ResType.StaticSkyConfig:
				case ResType.DynamicSkyConfig:
					result = _categoryConfig.Res_Config;
					break;
				default:
					result = _categoryConfig.Res_CustomType;
					break;
			}
			return result;
		}
	}
}
