/*
 * A consumable that restores repairHP health to the vehicle using it, and may only be used while
 * that vehicle is below full health.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Consumable/SRepair")]
public class Cons_Repair : BB_Consumable_Base
{
	public int repairHP = 200;

	public override void AbilitySetProp()
	{
		_abType = 0;
	}

	public override void AbilityStart()
	{
		_abVehicle._fireable.Repair(repairHP);
	}

	public override bool ConsumablePreUseCheck(VehShip vehicle)
	{
		return vehicle._fireable.GetHealthProc(true) < 1f;
	}
}
