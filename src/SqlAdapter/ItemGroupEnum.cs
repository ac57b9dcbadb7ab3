/*
 * Item groups; StaticValues.GetSlotType maps each to the slot type it fits.
 */
namespace SqlAdapter
{
    public enum ItemGroupEnum
    {
        Ship,
        Drive,
        Sensor,
        LifeSupportSystem,
        CPU,
        Armor,
        LaserWeapon,
        EnergyGenerator,
        ShieldGenerator,
        FuelTank,
        CargoSlot
    }
}
