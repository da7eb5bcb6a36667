/*
 * Holds the game's catalogue of vehicles, guns and specials as inspector-set data on a component
 * that lives across scene loads, and keeps each vehicle's unlock and upgrade progress in
 * PlayerPrefs. Awake pins the object and then loads saved state into the fifteen vehicle fields,
 * while SaveContent writes the same keys back. Every key is the vehicle's name plus a fixed
 * suffix, so two vehicles with the same name would read and write the same saved values. The
 * lookup methods map enum values to the matching field, and GetVehicleType maps a vehicle back to
 * its enum by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameClasses : MonoBehaviour
{
   
	public Vehicle Car;
	public Vehicle Car2;
	public Vehicle Car3;
	public Vehicle Pickup;
	public Vehicle Pickup2;
	public Vehicle Pickup3;
	public Vehicle Fourbyfour;
	public Vehicle Fourbyfour2;
	public Vehicle Fourbyfour3;
	public Vehicle Schoolbus;
	public Vehicle Schoolbus2;
	public Vehicle Schoolbus3;
	public Vehicle Truck;
	public Vehicle Truck2;
	public Vehicle Truck3;

	public Gun machineGun;
	public Gun grenadeLauncher;
	public Gun railGun;
	public Gun laser;
	public Gun rocketLauncher;

	public Special AirSupport;
	public Special StopTime;
	public Special Shield;
	public Special HomingMissile;
	public Special EMP;
	public Special Healing;
	public Special UAVBot;

	public List<int> ArmorUpgradeCost = new List<int>();
	public List<float> WeaponDamage = new List<float>();
	public List<float> SpecialDamage = new List<float>();

	/// <summary>
	/// Each member has exactly one branch in GetVehicle; its numeric value is not saved by the code
	/// here.
	/// </summary>
	public enum vehicleTypes
	{
		Car11,
		Car12,
		Car13,
		Pickup21,
		Pickup22,
		Pickup23,
		Fourbyfour31,
		Fourbyfour32,
		Fourbyfour33,
		Bus41,
		Bus42,
		Bus43,
		Truck51,
		Truck52,
		Truck53
	}

	/// <summary>
	/// The numeric value of each member is saved as the GunType key in SaveCar. Reordering or
	/// inserting members changes which gun an existing save loads.
	/// </summary>
	public enum gunTypes
	{
		MachineGun,
		RocketLauncher,
		GrenadeLauncher,
		RailGun,
		Laser
	}

	/// <summary>
	/// Saved as integers under the SpecialType key, just like gunTypes, so member order is part of
	/// the save format.
	/// </summary>
	public enum specialTypes
	{
		AirSupport,
		StopTime,
		Shield,
		HomingMissile,
		EMP,
		Healing,
		UAVBot
	}

	/// <summary>
	/// Serializable so Unity shows and stores these fields in the inspector. Fields marked
	/// NonSerialized are runtime-only.
	/// </summary>
	[System.Serializable]
	public class Vehicle
	{
		public string vehicleName;
		public int CarID;
		public bool unlocked;
		public gunTypes gunType;
		public specialTypes specialType;
		public Gun myGun;
		public Special mySpecial;
		public Upgrades myUpgrades;
		/// <summary>
		/// Unity doesn't serialize these, so they start at 0 and SaveCar never writes them.
		/// </summary>
		[System.NonSerialized] public float armor;
		[System.NonSerialized] public float maxArmor;
		public Sprite carSprite;
		public Sprite wheels;
		public string spriteName;
		public float carModifier = 1;
	}

	[System.Serializable]
	public class Upgrades
	{
		public bool hasAdjustableLoadout;
		/// <summary>
		/// The initial value of 1 only lasts until LoadCar runs. PlayerPrefs.GetInt returns 0 for a
		/// key that was never saved, so a fresh start reads 0.
		/// </summary>
		[System.NonSerialized] public int weaponUpgradeCount = 1;
		[System.NonSerialized] public int maxWeaponUpgrades = 5;
		[System.NonSerialized] public int specialUpgradeCount = 1;
		[System.NonSerialized] public int maxSpecialUpgrades = 5;
		[System.NonSerialized] public int armorUpgradeCount = 1;
		[System.NonSerialized] public int maxArmorUpgrades = 5;
		public float unlockPrice;
		/// <summary>
		/// LoadCar and SaveCar walk AdjustableWeaponUpgradeCount and AdjustableSpecialUpgradeCount
		/// by index. They use the same index in UnlockedWeapons and UnlockedSpecials, so each
		/// unlock list needs at least as many entries as its count list.
		/// </summary>
		public List<float> ArmorRating = new List<float>();
		public List<bool> UnlockedWeapons = new List<bool>();
		public List<bool> UnlockedSpecials = new List<bool>();
		public List<int> AdjustableWeaponUpgradeCount = new List<int>();
		public List<int> AdjustableSpecialUpgradeCount = new List<int>();
	}

	[System.Serializable]
	public class Gun
	{
		public float frequency;
		public bool shootsProjectiles;
		public float projectileSpeed;
		public float lifeTime = 1f;
		public float lineThickness = 1f;
		public GameObject projectile;
		public Material LineRendererMaterial;
		public float damage;
		public float spread;
		public bool collidable; // defines if the shot will hit enemies and stop as if there were a player there, or shoot through
		public List<int> WeaponUpgradeCost = new List<int>();
		/// <summary>
		/// Runtime-only state that is reset whenever the object is deserialized. It is never
		/// persisted.
		/// </summary>
		[System.NonSerialized] public float timer;
		[System.NonSerialized] public float lineStartTime = 0f;
	}

	[System.Serializable]
	public class Special
	{
		public specialTypes thisType;
		public bool usable;
		public float cooldown;
		public int amount;
		public float damage;
		public float shieldStrength;
		public float rechargeDelay;
		public float rechargeRate;
		public float effectLength;
		public List<int> SpecialUpgradeCost = new List<int>();
		public GameObject objectPrefab;
		public float timeUsed = -10000;
	}
		
	public void Awake()
	{
		// Keeps this component, and the progress loaded into it, alive when scenes change.
		DontDestroyOnLoad(this.gameObject);
		// Loading in Awake fills the vehicle data before Start runs on objects in the same scene.
		LoadContent();
	}

	/// <summary>
	/// Writes through PlayerPrefs without calling PlayerPrefs.Save. The values reach disk when
	/// Unity flushes PlayerPrefs, for example on a normal quit.
	/// </summary>
	public void SaveContent()
	{
		SaveCar(Car);
		SaveCar(Car2);
		SaveCar(Car3);
		SaveCar(Pickup);
		SaveCar(Pickup2);
		SaveCar(Pickup3);
		SaveCar(Fourbyfour);
		SaveCar(Fourbyfour2);
		SaveCar(Fourbyfour3);
		SaveCar(Schoolbus);
		SaveCar(Schoolbus2);
		SaveCar(Schoolbus3);
		SaveCar(Truck);
		SaveCar(Truck2);
		SaveCar(Truck3);
	}

	public void LoadContent()
	{
		LoadCar(Car);
		LoadCar(Car2);
		LoadCar(Car3);
		LoadCar(Pickup);
		LoadCar(Pickup2);
		LoadCar(Pickup3);
		LoadCar(Fourbyfour);
		LoadCar(Fourbyfour2);
		LoadCar(Fourbyfour3);
		LoadCar(Schoolbus);
		LoadCar(Schoolbus2);
		LoadCar(Schoolbus3);
		LoadCar(Truck);
		LoadCar(Truck2);
		LoadCar(Truck3);
	}

	/// <summary>
	/// Reads keys built as name plus suffix. For a vehicle named "Van", the keys are
	/// "VanWeaponUpgrades", "VanUnlocked", and so on. The vehicle's myUpgrades must be non-null.
	/// </summary>
	private void LoadCar(Vehicle carToLoad)
	{
		carToLoad.myUpgrades.weaponUpgradeCount = PlayerPrefs.GetInt(carToLoad.vehicleName + "WeaponUpgrades");
		carToLoad.myUpgrades.specialUpgradeCount = PlayerPrefs.GetInt(carToLoad.vehicleName + "SpecialUpgrades");
		carToLoad.myUpgrades.armorUpgradeCount = PlayerPrefs.GetInt(carToLoad.vehicleName + "ArmorUpgrades");
		// A missing key keeps the value the vehicle already has, as on a first start.
		carToLoad.unlocked = bool.Parse(PlayerPrefs.GetString(carToLoad.vehicleName + "Unlocked", carToLoad.unlocked.ToString()));
		// A missing key again falls back to the current inspector value. bool.Parse accepts the
		// "True"/"False" strings that ToString writes, and it throws FormatException on any other
		// text.
		carToLoad.myUpgrades.hasAdjustableLoadout = bool.Parse(PlayerPrefs.GetString(carToLoad.vehicleName + "hasAdjustableLoadout", carToLoad.myUpgrades.hasAdjustableLoadout.ToString()));
		// When the flag is false, gunType, specialType and the adjustable lists keep their
		// inspector values.
		if (carToLoad.myUpgrades.hasAdjustableLoadout)
		{
			// With no saved key, GetInt returns 0, which casts to MachineGun and AirSupport.
			carToLoad.gunType = (gunTypes)PlayerPrefs.GetInt(carToLoad.vehicleName + "GunType");
			carToLoad.specialType = (specialTypes)PlayerPrefs.GetInt(carToLoad.vehicleName + "SpecialType");
			// The index is appended to the key. For u = 2 the key is
			// "VanAdjustableWeaponUpgrade2".
			for (int u = 0; u < carToLoad.myUpgrades.AdjustableWeaponUpgradeCount.Count; u++)
			{
				carToLoad.myUpgrades.AdjustableWeaponUpgradeCount[u] = PlayerPrefs.GetInt(carToLoad.vehicleName + "AdjustableWeaponUpgrade" + u);
				// Unlike the counts, the unlock flags fall back to the current list entry when no
				// key exists.
				carToLoad.myUpgrades.UnlockedWeapons[u] = bool.Parse(PlayerPrefs.GetString(carToLoad.vehicleName + "AdjustableWeaponUnlock" + u, carToLoad.myUpgrades.UnlockedWeapons[u].ToString()));
			}
			for (int u = 0; u < carToLoad.myUpgrades.AdjustableSpecialUpgradeCount.Count; u++)
			{
				carToLoad.myUpgrades.AdjustableSpecialUpgradeCount[u] = PlayerPrefs.GetInt(carToLoad.vehicleName + "AdjustableSpecialUpgrade" + u);
				carToLoad.myUpgrades.UnlockedSpecials[u] = bool.Parse(PlayerPrefs.GetString(carToLoad.vehicleName + "AdjustableSpecialUnlock" + u, carToLoad.myUpgrades.UnlockedSpecials[u].ToString()));
			}
		}
	}

	/// <summary>
	/// Uses the same key strings as LoadCar. Renaming a suffix in one method without changing the
	/// other makes saved progress unreadable.
	/// </summary>
	private void SaveCar(Vehicle carToSave)
	{
		PlayerPrefs.SetInt(carToSave.vehicleName + "WeaponUpgrades", carToSave.myUpgrades.weaponUpgradeCount);
		PlayerPrefs.SetInt(carToSave.vehicleName + "SpecialUpgrades", carToSave.myUpgrades.specialUpgradeCount);
		PlayerPrefs.SetInt(carToSave.vehicleName + "ArmorUpgrades", carToSave.myUpgrades.armorUpgradeCount);
		PlayerPrefs.SetString(carToSave.vehicleName + "Unlocked", carToSave.unlocked.ToString ());
		PlayerPrefs.SetString(carToSave.vehicleName + "hasAdjustableLoadout", carToSave.myUpgrades.hasAdjustableLoadout.ToString());

		// When the flag is false, no adjustable keys are written. Any that were saved earlier stay
		// in PlayerPrefs.
		if (carToSave.myUpgrades.hasAdjustableLoadout)
		{
			PlayerPrefs.SetInt(carToSave.vehicleName + "GunType",(int)carToSave.gunType);
			PlayerPrefs.SetInt(carToSave.vehicleName + "SpecialType", (int)carToSave.specialType);
			for (int u = 0; u < carToSave.myUpgrades.AdjustableWeaponUpgradeCount.Count; u++)
			{
				// Iterates over the count list's length and indexes UnlockedWeapons with the same
				// u. Writing both under the same u keeps them paired for LoadCar.
				PlayerPrefs.SetInt(carToSave.vehicleName + "AdjustableWeaponUpgrade" + u, carToSave.myUpgrades.AdjustableWeaponUpgradeCount[u]);
				PlayerPrefs.SetString(carToSave.vehicleName + "AdjustableWeaponUnlock" + u, carToSave.myUpgrades.UnlockedWeapons[u].ToString());
			}
			for (int u = 0; u < carToSave.myUpgrades.AdjustableSpecialUpgradeCount.Count; u++)
			{
				PlayerPrefs.SetInt(carToSave.vehicleName + "AdjustableSpecialUpgrade" + u, carToSave.myUpgrades.AdjustableSpecialUpgradeCount[u]);
				PlayerPrefs.SetString(carToSave.vehicleName + "AdjustableSpecialUnlock" + u, carToSave.myUpgrades.UnlockedSpecials[u].ToString());
			}
		}
	}

	/// <summary>
	/// Returns the field itself, not a copy, so changes made by callers land in the data that
	/// SaveContent writes.
	/// </summary>
	public Vehicle GetVehicle(vehicleTypes vehicleType)
	{
		if (vehicleType == vehicleTypes.Car11)
		{
			return this.Car;
		}
		else if (vehicleType == vehicleTypes.Car12)
		{
			return this.Car2;
		}
		else if (vehicleType == vehicleTypes.Car13)
		{
			return this.Car3;
		}
		else if (vehicleType == vehicleTypes.Pickup21)
		{
			return this.Pickup;
		}
		else if (vehicleType == vehicleTypes.Pickup22)
		{
			return this.Pickup2;
		}
		else if (vehicleType == vehicleTypes.Pickup23)
		{
			return this.Pickup3;
		}
		else if (vehicleType == vehicleTypes.Fourbyfour31)
		{
			return this.Fourbyfour;
		}
		else if (vehicleType == vehicleTypes.Fourbyfour32)
		{
			return this.Fourbyfour2;
		}
		else if (vehicleType == vehicleTypes.Fourbyfour33)
		{
			return this.Fourbyfour3;
		}
		else if (vehicleType == vehicleTypes.Bus41)
		{
			return this.Schoolbus;
		}
		else if (vehicleType == vehicleTypes.Bus42)
		{
			return this.Schoolbus2;
		}
		else if (vehicleType == vehicleTypes.Bus43)
		{
			return this.Schoolbus3;
		}
		else if (vehicleType == vehicleTypes.Truck51)
		{
			return this.Truck;
		}
		else if (vehicleType == vehicleTypes.Truck52)
		{
			return this.Truck2;
		}
		else if (vehicleType == vehicleTypes.Truck53)
		{
			return this.Truck3;
		}
		// Reached only for a value outside the declared members, such as (vehicleTypes)15.
		return null;
	}

	/// <summary>
	/// Compares names field by field and returns the first match. A null vehicle, or a null field
	/// among those checked, throws NullReferenceException.
	/// </summary>
	public vehicleTypes GetVehicleType(Vehicle vehicle)
	{
		if (vehicle.vehicleName == Car.vehicleName)
			return vehicleTypes.Car11;
		if (vehicle.vehicleName == Car2.vehicleName)
			return vehicleTypes.Car12;
		if (vehicle.vehicleName == Car3.vehicleName)
			return vehicleTypes.Car13;
		if (vehicle.vehicleName == Pickup.vehicleName)
			return vehicleTypes.Pickup21;
		if (vehicle.vehicleName == Pickup2.vehicleName)
			return vehicleTypes.Pickup22;
		if (vehicle.vehicleName == Pickup3.vehicleName)
			return vehicleTypes.Pickup23;
		if (vehicle.vehicleName == Fourbyfour.vehicleName)
			return vehicleTypes.Fourbyfour31;
		if (vehicle.vehicleName == Fourbyfour2.vehicleName)
			return vehicleTypes.Fourbyfour32;
		if (vehicle.vehicleName == Fourbyfour3.vehicleName)
			return vehicleTypes.Fourbyfour33;
		if (vehicle.vehicleName == Schoolbus.vehicleName)
			return vehicleTypes.Bus41;
		if (vehicle.vehicleName == Schoolbus2.vehicleName)
			return vehicleTypes.Bus42;
		if (vehicle.vehicleName == Schoolbus3.vehicleName)
			return vehicleTypes.Bus43;
		if (vehicle.vehicleName == Truck.vehicleName)
			return vehicleTypes.Truck51;
		if (vehicle.vehicleName == Truck2.vehicleName)
			return vehicleTypes.Truck52;
		if (vehicle.vehicleName == Truck3.vehicleName)
			return vehicleTypes.Truck53;
		// A name that matches no field also yields Car11, which callers can't tell apart from a
		// real Car match.
		return vehicleTypes.Car11;
	}

	/// <summary>
	/// Returns the shared Special instance, so cooldown state kept in it is common to every vehicle
	/// using that type.
	/// </summary>
	public Special GetSpecial(specialTypes specialType)
	{
		if (specialType == specialTypes.AirSupport)
		{
			return this.AirSupport;
		}
		else if (specialType == specialTypes.StopTime)
		{
			return this.StopTime;
		}
		else if (specialType == specialTypes.Shield)
		{
			return this.Shield;
		}
		else if (specialType == specialTypes.HomingMissile)
		{
			return this.HomingMissile;
		}
		else if (specialType == specialTypes.EMP)
		{
			return this.EMP;
		}
		else if (specialType == specialTypes.Healing)
		{
			return this.Healing;
		}
		else if (specialType == specialTypes.UAVBot)
		{
			return this.UAVBot;
		}
		// Null only for values outside specialTypes.
		return null;
	}

	/// <summary>
	/// The branches follow a different order from the gunTypes members, but every member has one
	/// branch.
	/// </summary>
	public Gun GetGun(gunTypes gunType)
	{
		if (gunType == gunTypes.MachineGun)
		{
			return this.machineGun;
		}
		else if (gunType == gunTypes.GrenadeLauncher)
		{
			return this.grenadeLauncher;
		}
		else if (gunType == gunTypes.Laser)
		{
			return this.laser;
		}
		else if (gunType == gunTypes.RailGun)
		{
			return this.railGun;
		}
		else if (gunType == gunTypes.RocketLauncher)
		{
			return this.rocketLauncher;
		}
		// Null only for values outside gunTypes.
		return null;
	}
}
