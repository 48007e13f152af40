/*
 * Holds game balance data in a serializable container reached through a lazily loaded singleton.
 * The data covers per-level upgrade rows for planes, missiles, cannons and camouflage, plus stat
 * limits and named settings. The instance property loads the container from Resources on first
 * access and caches it, so later reads reuse the same object. Each list in Definitions carries a
 * GooglePageRef attribute that names the page it belongs to.
 */
using DraviBex.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ModernWarplanes.Definitions
{
	public class DefinitionsContainer : MonoBehaviour
	{
		public Definitions data;

		private static DefinitionsContainer _instance;

		public static DefinitionsContainer instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load<DefinitionsContainer>("Singleton/DefinitionsContainer");
				}
				// The load is retried on every access while _instance is still null, so this error
				// is logged each time and the caller gets null back.
				if (_instance == null)
				{
					Debug.LogError("Can't load UOW_PremiumShop resource");
				}
				return _instance;
			}
		}
	}
	[Serializable]
	public class Definitions
	{
		[GooglePageRef("PlaneUpgrades")]
		public List<PlaneInfo> planesData = new List<PlaneInfo>();

		[GooglePageRef("MissileUpgrades")]
		public List<MissleInfo> misslesData = new List<MissleInfo>();

		[GooglePageRef("CannonUpgrades")]
		public List<CannonInfo> cannonsData = new List<CannonInfo>();

		[GooglePageRef("СamouflageUpgrades")]
		public List<CamouflageInfo> camouflageData = new List<CamouflageInfo>();

		[GooglePageRef("Limits")]
		public List<Limits> limits = new List<Limits>();

		[GooglePageRef("Settings")]
		public List<Settings> settings = new List<Settings>();
	}
	/// <summary>
	/// Base fields shared by every upgrade row: an id, the level the row describes, three cost
	/// values and an upgrade time.
	/// </summary>
	[Serializable]
	public class Info
	{
		public string id;

		public int level;

		public int softCost;

		public int hardCost;

		public int buyAndForceCost;

		public int upgradeTime;
	}
	[Serializable]
	public class PlaneInfo : Info
	{
		public float hp;

		public float speed;

		public float forsageSpeed;

		public float metricsSpeedMax;

		public float showingDamage;
	}
	[Serializable]
	public class MissleInfo : Info
	{
		public float dmg0;

		public float dmg1;

		public float showingDmg;

		public float reloadTime;

		public float ammo;
	}
	[Serializable]
	public class CannonInfo : Info
	{
		public float dmg0;

		public float dmg1;

		public float showingDmg;

		public float overheat;
	}
	[Serializable]
	public class CamouflageInfo : Info
	{
		public float armor;

		public float damage;

		public float speed;
	}
	[Serializable]
	public class Limits
	{
		public float hp;

		public float speed;

		public float missileDmg;

		public float missileReloadTime;

		public float missileAmmo;

		public float cannonDmg;

		public float cannonOverheat;
	}
	[Serializable]
	public class Settings
	{
		public string id;

		public float value;
	}
}
