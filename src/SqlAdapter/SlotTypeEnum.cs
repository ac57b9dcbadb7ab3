/*
 * Hull slot types; Drive through Armor share their names with item groups.
 */
namespace SqlAdapter
{
    public enum SlotTypeEnum
    {
        Empty,
        Drive,
        Sensor,
        LifeSupportSystem,
        CPU,
        Armor,
        RigSlot,
        Weapon,
        InternalSlots
    }
}
