using UnityEngine;

/// <summary>
/// A consumable on a craft: used while its uses last and its check passes.
/// </summary>
public abstract class BB_Consumable_Base : MonoBehaviour
{
    protected int _abType;
    protected VehShip _abVehicle;
    public int _count = 1;

    protected virtual void Awake()
    {
        AbilitySetProp();
    }

    public abstract void AbilitySetProp();

    public abstract void AbilityStart();

    public virtual bool ConsumablePreUseCheck(VehShip vehicle)
    {
        return true;
    }

    public bool Use(VehShip vehicle)
    {
        if (_count <= 0 || !ConsumablePreUseCheck(vehicle))
            return false;
        _abVehicle = vehicle;
        AbilityStart();
        _count--;
        return true;
    }
}
