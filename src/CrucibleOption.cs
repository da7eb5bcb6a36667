/*
 * Rolls a random vehicle for one crucible choice and passes it to the Menu when clicked. setCar
 * draws a car ID and copies the name, sprite and armour rating from the GameClasses preset with
 * that CarID. It then rolls the gun, the special and the three upgrade counts, paying each count
 * out of the given resources. What is left is stored and sent with the vehicle to
 * Menu.SelectCrucibleCar on click, unless canClick is false. SetCarSprites shows the result on the
 * linked SelectCar.
 */
using UnityEngine;

public class CrucibleOption : MonoBehaviour {

	public SelectCar thisCar;
	public GameClasses.Vehicle thisVehicle;
	private int resourcesLeft;
	public bool canClick = true;

	public void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent){
		if(!canClick){
			return;
		}
		
		(FindObjectOfType(typeof(Menu)) as Menu).SelectCrucibleCar(thisVehicle, resourcesLeft);
	}
	
	public void setCar(int resources){
		thisCar.vehicleSprite.gameObject.SetActive(false);
		GameClasses gameClasses = FindObjectOfType(typeof(GameClasses)) as GameClasses;
		GameClasses.Vehicle vehicle = new GameClasses.Vehicle();
		GameClasses.Vehicle baseVehicleType = new GameClasses.Vehicle();
		// Random.Range with ints leaves out the maximum, so the ID is 0 to 11. If no preset has
		// that ID, baseVehicleType stays the newly made Vehicle.
		vehicle.CarID = Random.Range(0,12);
		if(vehicle.CarID ==  gameClasses.Car.CarID){
            baseVehicleType = gameClasses.Car;
        }else if(vehicle.CarID == gameClasses.Car2.CarID){
            baseVehicleType = gameClasses.Car2;
        }else if(vehicle.CarID == gameClasses.Car3.CarID){
            baseVehicleType = gameClasses.Car3;
        }else if(vehicle.CarID == gameClasses.Pickup.CarID){
            baseVehicleType = gameClasses.Pickup;
        }else if(vehicle.CarID == gameClasses.Pickup2.CarID){
            baseVehicleType = gameClasses.Pickup2;
        }else if(vehicle.CarID == gameClasses.Pickup3.CarID){
            baseVehicleType = gameClasses.Pickup3;
        }else if(vehicle.CarID == gameClasses.Fourbyfour.CarID){
            baseVehicleType = gameClasses.Fourbyfour;
        }else if(vehicle.CarID == gameClasses.Fourbyfour2.CarID){
            baseVehicleType = gameClasses.Fourbyfour2;
        }else if(vehicle.CarID == gameClasses.Fourbyfour3.CarID){
            baseVehicleType = gameClasses.Fourbyfour3;
        }else if(vehicle.CarID == gameClasses.Schoolbus.CarID){
            baseVehicleType = gameClasses.Schoolbus;
        }else if(vehicle.CarID == gameClasses.Schoolbus2.CarID){
            baseVehicleType = gameClasses.Schoolbus2;
        }else if(vehicle.CarID == gameClasses.Schoolbus3.CarID){
            baseVehicleType = gameClasses.Schoolbus3;
        }else if(vehicle.CarID == gameClasses.Truck.CarID){
            baseVehicleType = gameClasses.Truck;
        }else if(vehicle.CarID == gameClasses.Truck2.CarID){
            baseVehicleType = gameClasses.Truck2;
        }else if(vehicle.CarID == gameClasses.Truck3.CarID){
            baseVehicleType = gameClasses.Truck3;
        }
		// A new Upgrades object, so writing the rolled counts leaves the preset's own upgrades
		// untouched.
		vehicle.myUpgrades = new GameClasses.Upgrades();
		vehicle.vehicleName = baseVehicleType.vehicleName;
		vehicle.spriteName = baseVehicleType.spriteName;
		vehicle.myUpgrades.ArmorRating = baseVehicleType.myUpgrades.ArmorRating;
		// Passing resources can lower each roll's upper limit. While resources allow, the gun
		// value is 0 to 3 and the special value is 0 to 6.
		vehicle.gunType = (GameClasses.gunTypes)GetRandomRange(0,4,resources);
		vehicle.specialType = (GameClasses.specialTypes)GetRandomRange(0,7,resources);
		// Each count is 1 to 5 and is taken off the resources before the next roll. With 8
		// resources, a weapon count of 4 leaves 4, so the special then rolls 1 to 3.
		vehicle.myUpgrades.weaponUpgradeCount = GetRandomRange(1,6,resources);
		resources -= vehicle.myUpgrades.weaponUpgradeCount;
		vehicle.myUpgrades.specialUpgradeCount = GetRandomRange(1,6,resources);
		resources -= vehicle.myUpgrades.specialUpgradeCount;
		vehicle.myUpgrades.armorUpgradeCount = GetRandomRange(1,6,resources);
		resources -= vehicle.myUpgrades.armorUpgradeCount;
		resourcesLeft = resources;
		thisVehicle = vehicle;
		SetCarSprites(thisVehicle);
	}
	
	
	/// <summary>
	/// Lowers the exclusive upper limit to resource when that is smaller; max 6 with resource 4
	/// gives Random.Range(min, 4).
	/// </summary>
	private int GetRandomRange(int min, int max, int resource){
		int newMax = max;
		if(resource < max){
			newMax = resource;
		}
		return Random.Range(min,newMax);
	}
	
	public void SetCarSprites(GameClasses.Vehicle vehicle){
		
		thisCar.myWeaponIcon.gameObject.SetActive(true);
		thisCar.mySpecialIcon.gameObject.SetActive(true);
		thisCar.myArmorIcon.gameObject.SetActive(true);
		thisCar.myWeaponIcon.SpriteName = vehicle.gunType.ToString();
		thisCar.mySpecialIcon.SpriteName = vehicle.specialType.ToString();
		thisCar.weaponUpgradeAmount.Text = vehicle.myUpgrades.weaponUpgradeCount.ToString();
		thisCar.specialUpgradeAmount.Text = vehicle.myUpgrades.specialUpgradeCount.ToString();
		thisCar.armorUpgradeAmount.Text = vehicle.myUpgrades.armorUpgradeCount.ToString();
		thisCar.vehicleSprite.gameObject.SetActive(true);
		// The vehicle sprite uses the same pattern as the garage card: sprite name followed by the
		// armour count.
		thisCar.vehicleSprite.SpriteName =  vehicle.spriteName + vehicle.myUpgrades.armorUpgradeCount;
	}
}
