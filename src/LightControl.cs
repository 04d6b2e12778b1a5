using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace drabeNia.Common
{
	/// <summary>
	/// Singleton that records the scene's lights so they can be hidden during weather effects and
	/// put back afterwards.
	/// </summary>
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

		private Dictionary<Light, LightControl.LightInfo> _directionLightInfos = new Dictionary<UnityEngine.Light, LightControl.LightInfo>();

		private Dictionary<Light, LightControl.LightInfo> _WeatherLightInfos = new Dictionary<UnityEngine.Light, LightControl.LightInfo>();

		public void CaptureLights(IgnoreLightType currentType)
		{
			// The snapshot is kept until ResumeLights clears it, so a second call cannot record
			// lights that LightHide already deactivated as their original state.
			if (this._directionLightInfos.Count > 0)
			{
				Debug.Log("Count");
				return;
			}
			// A light type is captured only when its flag is clear in currentType.
			if ((currentType & IgnoreLightType.Directional) <= (IgnoreLightType)0)
			{
				this.CaptureLightByType(LightType.Directional);
			}
			if ((currentType & IgnoreLightType.Point) <= (IgnoreLightType)0)
			{
				this.CaptureLightByType(LightType.Point);
			}
			if ((currentType & IgnoreLightType.Spot) <= (IgnoreLightType)0)
			{
				this.CaptureLightByType(LightType.Spot);
			}
			if ((currentType & IgnoreLightType.Area) <= (IgnoreLightType)0)
			{
				this.CaptureLightByType(LightType.Area);
			}
		}

		public void SetWeatherLights(Light[] lights)
		{
			this._WeatherLightInfos.Clear();
			for (int i = 0; i < lights.Length; i++)
			{
				// Destroyed or null entries and repeated lights are skipped, so each weather light
				// is recorded once.
				if (lights[i] && !this._WeatherLightInfos.ContainsKey(lights[i]))
				{
					LightControl.LightInfo lightInfo = new LightControl.LightInfo();
					lightInfo.type = lights[i].type;
					lightInfo.state = lights[i].gameObject.activeSelf;
					this._WeatherLightInfos.Add(lights[i], lightInfo);
				}
			}
		}

		private void CaptureLightByType(LightType type)
		{
			// FindObjectsOfType returns only active objects, so lights that are already inactive
			// are never captured or touched.
			foreach (Light current in from light in UnityEngine.Object.FindObjectsOfType<Light>()
			where light.type == type
			select light)
			{
				LightControl.LightInfo lightInfo = new LightControl.LightInfo();
				lightInfo.type = current.type;
				lightInfo.state = current.gameObject.activeSelf;
				this._directionLightInfos[current] = lightInfo;
			}
		}

		public void LightHide()
		{
			foreach (KeyValuePair<Light, LightControl.LightInfo> current in this._directionLightInfos)
			{
				// Weather lights stay on, and destroyed lights are skipped.
				if (current.Key && !this._WeatherLightInfos.ContainsKey(current.Key))
				{
					current.Key.gameObject.SetActive(false);
				}
			}
		}

		public void ResumeLights(bool strongResume = false)
		{
			try
			{
				foreach (KeyValuePair<Light, LightControl.LightInfo> current in this._directionLightInfos)
				{
					if (current.Key)
					{
						current.Key.gameObject.SetActive(current.Value.state);
					}
					else if (strongResume)
					{
						GameObject gameObject = new GameObject(current.Value.type.ToString());
						Light light = gameObject.AddComponent<Light>();
						light.type = current.Value.type;
					}
				}
			}
			catch (Exception)
			{
			}
			// This runs even if restoring throws, so the next CaptureLights takes a fresh
			// snapshot.
			this._directionLightInfos.Clear();
		}

		public class LightInfo
		{
			public LightType type;

			public bool state;
		}
	}
}
