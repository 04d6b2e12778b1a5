/*
 * Snapshots the scene's render settings and reflection probes so they can be overridden and later
 * put back. SaveDefaultData records the skybox material and the ambient and fog settings into a
 * StaticSkyboxData, and disables each probe it finds; ReSetData writes all of it back. The _load
 * flag pairs the two calls, so only the first save after a reset takes effect and a reset without
 * a save does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace drabeNia.Common
{
	public class Collocation
	{
		private static Collocation _instance;

		public static Collocation Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Collocation();
				}
				return _instance;
			}
		}

		private Material _skybox;

		private StaticSkyboxData defaultSkyboxData;

		/// <summary>
		/// Maps each probe to its enabled state at save time; null until the first SaveDefaultData.
		/// </summary>
		private Dictionary<ReflectionProbe, bool> _dicProbe;

		private bool _load;

		public void SaveDefaultData()
		{
			if (this._load)
			{
				return;
			}
			this._load = true;
			this._skybox = RenderSettings.skybox;
			this.defaultSkyboxData = new StaticSkyboxData();
			// Enum settings are stored as ints and cast back to AmbientMode and FogMode in
			// ReSetData.
			this.defaultSkyboxData.ambientSource = (int)RenderSettings.ambientMode;
			this.defaultSkyboxData.ambientIntensity = RenderSettings.ambientIntensity;
			this.defaultSkyboxData.skyColor = RenderSettings.ambientSkyColor;
			this.defaultSkyboxData.equatorColor = RenderSettings.ambientEquatorColor;
			this.defaultSkyboxData.groundColor = RenderSettings.ambientGroundColor;
			this.defaultSkyboxData.enableFog = RenderSettings.fog;
			this.defaultSkyboxData.fogColor = RenderSettings.fogColor;
			this.defaultSkyboxData.fogMode = (int)RenderSettings.fogMode;
			this.defaultSkyboxData.fogDensity = RenderSettings.fogDensity;
			this._dicProbe = new Dictionary<ReflectionProbe, bool>();
			// Probes created after this call are not recorded, so ReSetData leaves them as they
			// are.
			ReflectionProbe[] probes = UnityEngine.Object.FindObjectsOfType<ReflectionProbe>();
			for (int i = 0; i < probes.Length; i++)
			{
				this._dicProbe.Add(probes[i], probes[i].enabled);
				probes[i].enabled = false;
			}
		}

		public void ReSetData()
		{
			if (!this._load)
			{
				return;
			}
			this._load = false;
			RenderSettings.skybox = this._skybox;
			RenderSettings.ambientMode = (AmbientMode)this.defaultSkyboxData.ambientSource;
			RenderSettings.ambientIntensity = this.defaultSkyboxData.ambientIntensity;
			RenderSettings.ambientSkyColor = this.defaultSkyboxData.skyColor;
			RenderSettings.ambientEquatorColor = this.defaultSkyboxData.equatorColor;
			RenderSettings.ambientGroundColor = this.defaultSkyboxData.groundColor;
			RenderSettings.fog = this.defaultSkyboxData.enableFog;
			RenderSettings.fogColor = this.defaultSkyboxData.fogColor;
			RenderSettings.fogMode = (FogMode)this.defaultSkyboxData.fogMode;
			RenderSettings.fogDensity = this.defaultSkyboxData.fogDensity;
			if (this._dicProbe.Count > 0)
			{
				foreach (KeyValuePair<ReflectionProbe, bool> current in this._dicProbe)
				{
					// Unity's overloaded null check skips probes destroyed since the save.
					if (current.Key != null)
					{
						current.Key.enabled = current.Value;
					}
				}
			}
		}
	}
}
