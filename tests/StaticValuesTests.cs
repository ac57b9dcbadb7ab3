/*
 * Checks StaticValues directly, without the UI: which slot an item fits, how a hull's slots are
 * numbered and filled, and the sums that make up a ship's figures. Module takes a fixed item by
 * name from EquipmentStatic, so an unknown name makes First throw.
 */
using System.Collections.Generic;
using System.Linq;
using SqlAdapter;
using Xunit;

public class StaticValuesTests
{
    private static ShipEquipment Module(string name, int slotId = 0)
    {
        return new ShipEquipment {Item = StaticValues.EquipmentStatic.First(i => i.Name == name), SlotId = slotId};
    }

    [Fact]
    public void ItemFitsSlotOfItsGroupsTypeAndSize()
    {
        // An item's size must not exceed the slot's (1 into 2 fits, 2 into 1 does not), and its
        // group must suit the slot type. Laser weapons go into weapon slots, and fuel tanks go
        // into internal slots but not rig slots.
        Assert.True(StaticValues.ItemToSlotIsOk(1, 2, ItemGroupEnum.Drive, SlotTypeEnum.Drive));
        Assert.False(StaticValues.ItemToSlotIsOk(2, 1, ItemGroupEnum.Drive, SlotTypeEnum.Drive));
        Assert.False(StaticValues.ItemToSlotIsOk(1, 1, ItemGroupEnum.Drive, SlotTypeEnum.Sensor));
        Assert.True(StaticValues.ItemToSlotIsOk(1, 1, ItemGroupEnum.LaserWeapon, SlotTypeEnum.Weapon));
        Assert.True(StaticValues.ItemToSlotIsOk(1, 1, ItemGroupEnum.FuelTank, SlotTypeEnum.InternalSlots));
        Assert.False(StaticValues.ItemToSlotIsOk(1, 1, ItemGroupEnum.FuelTank, SlotTypeEnum.RigSlot));
    }

    [Fact]
    public void SlotsAreNumberedInHullOrderAndTheHullCounts()
    {
        List<StaticValues.Slot> free = null;
        // RookieShip gives slots with Ids 1 to 10, the last of them internal, and a count of 11
        // with the hull. An unknown hull gives no slots but still a count of 1.
        StaticValues.ShipIsHaveFreeSlotForEquip_GetSlots(ref free, "RookieShip", out var slots, out var count);
        Assert.Equal(Enumerable.Range(1, 10), slots.Select(s => s.Id));
        Assert.Equal(SlotTypeEnum.InternalSlots, slots[9].Type);
        Assert.Equal(11, count);
        Assert.Equal(4, free.Single(f => f.Type == SlotTypeEnum.InternalSlots).Count);

        StaticValues.ShipIsHaveFreeSlotForEquip_GetSlots(ref free, "Unknown", out slots, out count);
        Assert.Empty(slots);
        Assert.Equal(1, count);
    }

    [Fact]
    public void ModulesTakeTheirSlotIdElseTheFirstFreeSlotThatFits()
    {
        List<StaticValues.Slot> free = null;
        StaticValues.ShipIsHaveFreeSlotForEquip_GetSlots(ref free, "RookieShip", out var slots, out _);
        // The first Reactor1 takes its asked slot 9 (slots[8]), and the second falls back to
        // slots[6]. Drive1 asking for slot 5 lands in slots[0], after which no drive slot is free,
        // so the second Drive1 and Sensor2 stay out and 7 of the 10 slots are empty.
        var equipment = new List<ShipEquipment>
        {
            Module("Reactor1", 9), Module("Reactor1", 9), Module("Drive1", 5), Module("Drive1"), Module("Sensor2")
        };
        StaticValues.ShipIsHaveFreeSlotForEquip_SetSlots(ref free, "RookieShip", ref slots, equipment);

        Assert.Same(equipment[0], slots[8].Equipment);
        Assert.Same(equipment[1], slots[6].Equipment);
        Assert.Same(equipment[2], slots[0].Equipment);
        Assert.Equal(7, slots.Count(s => s.Equipment == null));
        Assert.Equal(2, free.Single(f => f.Type == SlotTypeEnum.InternalSlots).Count);
        Assert.Equal(0, free.Single(f => f.Type == SlotTypeEnum.Drive).Count);
    }

    [Fact]
    public void ShipFiguresSumTheModulesAndTheHull()
    {
        var equipment = new List<ShipEquipment>
        {
            Module("Armor1"), Module("Reactor1"), Module("Reactor1"), Module("FuelTank1"), Module("CPU1"),
            Module("Shield1"), Module("Drive1")
        };
        // Armor adds 50 from the modules to the hull's own armor: 150 for RookieShip, and 50 alone
        // for an unknown hull. Used CPU sums to 13 against a maximum of 30, and the modules need 5
        // to 9 power grid against RookieShip's 20.
        Assert.Equal(150, StaticValues.GetMaxArmor("RookieShip", equipment));
        Assert.Equal(50, StaticValues.GetMaxArmor("Unknown", equipment));
        Assert.Equal(20, StaticValues.GetMaxEnergy(equipment));
        Assert.Equal(100, StaticValues.GetMaxFuel(equipment));
        Assert.Equal(30, StaticValues.GetMaxCPU(equipment));
        Assert.Equal(40, StaticValues.GetMaxShield(equipment));
        Assert.Equal(13, StaticValues.GetCurrentCPU(equipment));
        Assert.Equal(5, StaticValues.GetCurrentMinimumPowerGrid(equipment));
        Assert.Equal(9, StaticValues.GetCurrentMaximumPowerGrid(equipment));
        Assert.Equal(20, StaticValues.GetMaxPowerGrid("RookieShip"));
    }
}
