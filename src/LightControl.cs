/*
 * Hides the scene's lights temporarily and restores them afterwards. CaptureLights records each
 * light's type and whether its GameObject is active, for every light type not masked out.
 * SetWeatherLights names the lights that LightHide must leave on. ResumeLights reactivates or
 * recreates the captured lights and clears the record so a new capture can follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace drabeNia.Common
{
	public class LightControl
	{
		private static LightControl _instance;

		public static LightControl Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LightControl();
				}
				return _instance;
			}
		}

		private Dictionary<Light, LightInfo> _capturedLightInfos = new Dictionary<Light, LightInfo>();

		private Dictionary<Light, LightInfo> _WeatherLightInfos = new Dictionary<Light, LightInfo>();

		public void CaptureLights(IgnoreLightType currentType)
		{
			// A second capture before ResumeLights is ignored, so the first recorded states are
			// the ones restored.
			if (this._capturedLightInfos.Count > 0)
			{
				Debug.Log("Count");
				return;
			}
			// When currentType holds only the Point and Spot flags, only directional and area
			// lights are captured.
			if ((currentType & IgnoreLightType.Directional) == 0)
			{
				this.CaptureLightByType(LightType.Directional);
			}
			if ((currentType & IgnoreLightType.Point) == 0)
			{
				this.CaptureLightByType(LightType.Point);
			}
			if ((currentType & IgnoreLightType.Spot) == 0)
			{
				this.CaptureLightByType(LightType.Spot);
			}
			if ((currentType & IgnoreLightType.Area) == 0)
			{
				this.CaptureLightByType(LightType.Area);
			}
		}

		public void SetWeatherLights(Light[] lights)
		{
			// Replaces rather than extends the previous weather set; null or destroyed entries and
			// repeats are skipped.
			this._WeatherLightInfos.Clear();
			for (int i = 0; i < lights.Length; i++)
			{
				if (lights[i] && !this._WeatherLightInfos.ContainsKey(lights[i]))
				{
					LightInfo lightInfo = new LightInfo();
					lightInfo.type = lights[i].type;
					lightInfo.state = lights[i].gameObject.activeSelf;
					this._WeatherLightInfos.Add(lights[i], lightInfo);
				}
			}
		}

		private void CaptureLightByType(LightType type)
		{
			foreach (Light current in from light in UnityEngine.Object.FindObjectsOfType<Light>()
			where light.type == type
			select light)
			{
				LightInfo lightInfo = new LightInfo();
				lightInfo.type = current.type;
				lightInfo.state = current.gameObject.activeSelf;
				this._capturedLightInfos[current] = lightInfo;
			}
		}

		public void LightHide()
		{
			foreach (KeyValuePair<Light, LightInfo> current in this._capturedLightInfos)
			{
				if (current.Key && !this._WeatherLightInfos.ContainsKey(current.Key))
				{
					// Deactivating the GameObject also hides every other component on it.
					current.Key.gameObject.SetActive(false);
				}
			}
		}

		public void ResumeLights(bool strongResume = false)
		{
			try
			{
				foreach (KeyValuePair<Light, LightInfo> current in this._capturedLightInfos)
				{
					if (current.Key)
					{
						current.Key.gameObject.SetActive(current.Value.state);
					}
					else if (strongResume)
					{
						// A destroyed light is rebuilt only by type, on a new unparented
						// GameObject at the origin, without its former settings.
						GameObject gameObject = new GameObject(current.Value.type.ToString());
						Light light = gameObject.AddComponent<Light>();
						light.type = current.Value.type;
					}
				}
			}
			catch (Exception)
			{
			}
			// Runs even when the loop throws, since the exception is swallowed, so the capture is
			// always reset.
			this._capturedLightInfos.Clear();
		}

		public class LightInfo
		{
			public LightType type;

			public bool state;
		}
	}
}
