/*
 * Holds two fixed catalogs, hulls and modules, looked up by name, and derives the other figures
 * from them. Fitting runs in two steps: ShipIsHaveFreeSlotForEquip_GetSlots builds fresh free
 * counts and the numbered slot list for a hull, and ShipIsHaveFreeSlotForEquip_SetSlots then
 * places a module list into those slots, lowering the counts. The figure methods sum one module
 * field over a list, and armor adds the hull's base. An unknown hull name counts as a hull with no
 * slots, armor, power grid or view type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SqlAdapter;

/// <summary>
/// The game's catalog of hulls and modules, and the rules that fit modules into a hull's slots.
/// </summary>
public static class StaticValues
{
    /// <summary>
    /// A group of identical hull slots; the free-slot lists reuse it, with Count as the number
    /// still empty.
    /// </summary>
    public class Slot
    {
        public SlotTypeEnum Type { get; set; }

        public int Size { get; set; }

        public int Count { get; set; }
    }

    /// <summary>
    /// A single numbered slot; Equipment stays null until SetSlots places a module there.
    /// </summary>
    public class ItemSlot
    {
        public int Id { get; set; }

        public SlotTypeEnum Type { get; set; }

        public int Size { get; set; }

        public ShipEquipment Equipment { get; set; }
    }

    /// <summary>
    /// The hull catalog. RookieShip has 10 slots of size 1 (six single ones plus four internal),
    /// and Frigate has 12, with two armor, two weapon and four internal slots, mostly of size 2.
    /// </summary>
    public static List<Item> ShipStatic = new List<Item>
    {
        new Item
        {
            Name = "RookieShip", Group = ItemGroupEnum.Ship, ItemShipValue = new ItemShipValue
            {
                ItemShipName = "RookieShip", ViewType = 1, Armor = 100, PowerGrid = 20, Slots = new List<Slot>
                {
                    new Slot {Type = SlotTypeEnum.Drive, Size = 1, Count = 1},
                    new Slot {Type = SlotTypeEnum.Sensor, Size = 1, Count = 1},
                    new Slot {Type = SlotTypeEnum.LifeSupportSystem, Size = 1, Count = 1},
                    new Slot {Type = SlotTypeEnum.CPU, Size = 1, Count = 1},
                    new Slot {Type = SlotTypeEnum.Armor, Size = 1, Count = 1},
                    new Slot {Type = SlotTypeEnum.Weapon, Size = 1, Count = 1},
                    new Slot {Type = SlotTypeEnum.InternalSlots, Size = 1, Count = 4}
                }
            }
        },
        new Item
        {
            Name = "Frigate", Group = ItemGroupEnum.Ship, ItemShipValue = new ItemShipValue
            {
                ItemShipName = "Frigate", ViewType = 2, Armor = 200, PowerGrid = 40, Slots = new List<Slot>
                {
                    new Slot {Type = SlotTypeEnum.Drive, Size = 2, Count = 1},
                    new Slot {Type = SlotTypeEnum.Sensor, Size = 2, Count = 1},
                    new Slot {Type = SlotTypeEnum.LifeSupportSystem, Size = 1, Count = 1},
                    new Slot {Type = SlotTypeEnum.CPU, Size = 2, Count = 1},
                    new Slot {Type = SlotTypeEnum.Armor, Size = 2, Count = 2},
                    new Slot {Type = SlotTypeEnum.Weapon, Size = 2, Count = 2},
                    new Slot {Type = SlotTypeEnum.InternalSlots, Size = 2, Count = 4}
                }
            }
        }
    };

    /// <summary>
    /// The module catalog. Each size is 1 except Sensor2's, which is 2, so Sensor2 fits only
    /// Frigate's sensor slot.
    /// </summary>
    public static List<Item> EquipmentStatic = new List<Item>
    {
        new Item
        {
            Name = "Drive1", Group = ItemGroupEnum.Drive,
            ItemEquipment = new ItemEquipment {Size = 1, Cpu = 5, MinimumPowerGrid = 2, MaximumPowerGrid = 4}
        },
        new Item
        {
            Name = "Sensor1", Group = ItemGroupEnum.Sensor,
            ItemEquipment = new ItemEquipment {Size = 1, Cpu = 5, MinimumPowerGrid = 1, MaximumPowerGrid = 2}
        },
        new Item
        {
            Name = "Sensor2", Group = ItemGroupEnum.Sensor,
            ItemEquipment = new ItemEquipment {Size = 2, Cpu = 8, MinimumPowerGrid = 2, MaximumPowerGrid = 3}
        },
        new Item
        {
            Name = "LifeSupport1", Group = ItemGroupEnum.LifeSupportSystem,
            ItemEquipment = new ItemEquipment {Size = 1, Cpu = 2, MinimumPowerGrid = 1, MaximumPowerGrid = 1}
        },
        new Item
        {
            Name = "CPU1", Group = ItemGroupEnum.CPU,
            ItemEquipment = new ItemEquipment {Size = 1, Value = 30, MinimumPowerGrid = 1, MaximumPowerGrid = 2}
        },
        new Item
        {
            Name = "Armor1", Group = ItemGroupEnum.Armor,
            ItemEquipment = new ItemEquipment {Size = 1, Value = 50}
        },
        new Item
        {
            Name = "Laser1", Group = ItemGroupEnum.LaserWeapon,
            ItemEquipment = new ItemEquipment {Size = 1, Cpu = 10, MinimumPowerGrid = 3, MaximumPowerGrid = 6}
        },
        new Item
        {
            Name = "Reactor1", Group = ItemGroupEnum.EnergyGenerator,
            ItemEquipment = new ItemEquipment {Size = 1, Value = 3, Value2 = 10}
        },
        new Item
        {
            Name = "Shield1", Group = ItemGroupEnum.ShieldGenerator,
            ItemEquipment = new ItemEquipment {Size = 1, Value = 40, Cpu = 8, MinimumPowerGrid = 2, MaximumPowerGrid = 3}
        },
        new Item
        {
            Name = "FuelTank1", Group = ItemGroupEnum.FuelTank,
            ItemEquipment = new ItemEquipment {Size = 1, Value = 100}
        },
        new Item
        {
            Name = "Cargo1", Group = ItemGroupEnum.CargoSlot,
            ItemEquipment = new ItemEquipment {Size = 1}
        }
    };

    /// <summary>
    /// A module fits a slot at least its size whose type is its group's: the slot of the same name,
    /// Weapon for a weapon, and InternalSlots for the rest.
    /// </summary>
    public static bool ItemToSlotIsOk(int itemSize, int slotSize, ItemGroupEnum group, SlotTypeEnum slotType)
    {
        // Example: Drive1 (size 1) in Frigate's drive slot (size 2) gives 1 <= 2 with Drive to
        // Drive, so true; Shield1 in a Weapon slot is false because ShieldGenerator maps to
        // InternalSlots.
        return itemSize <= slotSize && GetSlotType(group) == slotType;
    }

    private static SlotTypeEnum GetSlotType(ItemGroupEnum group)
    {
        switch (group)
        {
            case ItemGroupEnum.Drive:
            case ItemGroupEnum.Sensor:
            case ItemGroupEnum.LifeSupportSystem:
            case ItemGroupEnum.CPU:
            case ItemGroupEnum.Armor:
                // These five group names match SlotTypeEnum member names, so parsing the name
                // gives the slot type; a name without a match would make Enum.Parse throw.
                return (SlotTypeEnum) Enum.Parse(typeof(SlotTypeEnum), group.ToString());
            default:
                // LaserWeapon maps to Weapon; EnergyGenerator, ShieldGenerator, FuelTank,
                // CargoSlot and Ship map to InternalSlots.
                return group.ToString().Contains("Weapon") ? SlotTypeEnum.Weapon : SlotTypeEnum.InternalSlots;
        }
    }

    /// <summary>
    /// The hull's slots one by one, with Id 1, 2, ... in order. None for an unknown hull.
    /// </summary>
    public static List<ItemSlot> GetSlotTypeCountByShipType(string shipType)
    {
        var itemSlots = new List<ItemSlot>();
        var ship = GetShip(shipType);
        if (ship != null)
        {
            foreach (var slot in ship.ItemShipValue.Slots)
            {
                for (var i = 0; i < slot.Count; i++)
                {
                    // Id is the position plus one, in catalog order: for RookieShip the drive is
                    // 1, the sensor 2, and the internal slots 7 to 10.
                    itemSlots.Add(new ItemSlot {Id = itemSlots.Count + 1, Type = slot.Type, Size = slot.Size});
                }
            }
        }

        return itemSlots;
    }

    /// <summary>
    /// Empty slots of the hull: freeSlots counts them by type and size, and slotCount counts the
    /// hull itself too, as UI slot 0.
    /// </summary>
    public static void ShipIsHaveFreeSlotForEquip_GetSlots(ref List<Slot> freeSlots, string shipType,
        out List<ItemSlot> itemSlots, out int slotCount)
    {
        var ship = GetShip(shipType);
        // Copies are made so that the decrements in SetSlots never change the catalog's own Slots;
        // any list passed in is replaced.
        freeSlots = ship == null
            ? new List<Slot>()
            : ship.ItemShipValue.Slots.Select(s => new Slot {Type = s.Type, Size = s.Size, Count = s.Count}).ToList();
        itemSlots = GetSlotTypeCountByShipType(shipType);
        // One more than the slot count, for the hull at UI slot 0; RookieShip gives 11.
        slotCount = itemSlots.Count + 1;
    }

    /// <summary>
    /// Each module goes into its SlotId's slot when that is empty and fits, else into the first
    /// empty slot that fits. A module that fits nowhere stays out.
    /// </summary>
    public static void ShipIsHaveFreeSlotForEquip_SetSlots(ref List<Slot> freeSlots, string shipType,
        ref List<ItemSlot> itemSlots, List<ShipEquipment> equipment)
    {
        foreach (var shipEquipment in equipment)
        {
            var item = shipEquipment.Item;
            // Recomputed for each module, so slots filled earlier in the loop drop out and list
            // order settles contested slots.
            var fitting = itemSlots.Where(s =>
                s.Equipment == null && ItemToSlotIsOk(item.ItemEquipment.Size, s.Size, item.Group, s.Type)).ToList();
            // Example: two Reactor1 with SlotIds 7 and 8 land in 7 and 8; a third asking for 7
            // finds it taken and gets 9, the first free internal slot.
            var slot = fitting.FirstOrDefault(s => s.Id == shipEquipment.SlotId) ?? fitting.FirstOrDefault();
            if (slot != null)
            {
                slot.Equipment = shipEquipment;
                // First needs a group of this type and size with Count above 0. That holds when
                // freeSlots came from GetSlots for the same hull, since each slot is filled only
                // once.
                freeSlots.First(f => f.Type == slot.Type && f.Size == slot.Size && f.Count > 0).Count--;
            }
        }
    }

    public static int GetMaxShield(List<ShipEquipment> equipment)
    {
        return Sum(equipment, ItemGroupEnum.ShieldGenerator, e => e.Value);
    }

    public static int GetMaxEnergy(List<ShipEquipment> equipment)
    {
        // Energy comes from Value2, the reactor's energy, not from Value.
        return Sum(equipment, ItemGroupEnum.EnergyGenerator, e => e.Value2);
    }

    public static int GetMaxFuel(List<ShipEquipment> equipment)
    {
        return Sum(equipment, ItemGroupEnum.FuelTank, e => e.Value);
    }

    public static int GetMaxCPU(List<ShipEquipment> equipment)
    {
        return Sum(equipment, ItemGroupEnum.CPU, e => e.Value);
    }

    public static int GetCurrentCPU(List<ShipEquipment> equipment)
    {
        // Counts every module's Cpu; for the seeded ship this is Drive1 5 + LifeSupport1 2 = 7,
        // against 30 from CPU1.
        return Sum(equipment, null, e => e.Cpu);
    }

    public static int GetCurrentMinimumPowerGrid(List<ShipEquipment> equipment)
    {
        // The seeded ship's Drive1 2, LifeSupport1 1 and CPU1 1 give 4 here, and 4 + 1 + 2 = 7 for
        // the maximum, against RookieShip's grid of 20.
        return Sum(equipment, null, e => e.MinimumPowerGrid);
    }

    public static int GetCurrentMaximumPowerGrid(List<ShipEquipment> equipment)
    {
        return Sum(equipment, null, e => e.MaximumPowerGrid);
    }

    public static int GetMaxArmor(string shipType, List<ShipEquipment> equipment)
    {
        var ship = GetShip(shipType);
        // The hull's base plus the plates: RookieShip with one Armor1 gives 100 + 50 = 150.
        return (ship == null ? 0 : ship.ItemShipValue.Armor) + Sum(equipment, ItemGroupEnum.Armor, e => e.Value);
    }

    public static int GetMaxPowerGrid(string shipType)
    {
        var ship = GetShip(shipType);
        return ship == null ? 0 : ship.ItemShipValue.PowerGrid;
    }

    public static int GetViewType(string shipType)
    {
        var ship = GetShip(shipType);
        return ship == null ? 0 : ship.ItemShipValue.ViewType;
    }

    private static Item GetShip(string shipType)
    {
        // Matches ItemShipName, not Name, and returns null when no hull matches.
        return ShipStatic.FirstOrDefault(s => s.ItemShipValue.ItemShipName == shipType);
    }

    /// <summary>
    /// Sums a figure over the modules of a group, or over all of them when group is null.
    /// </summary>
    private static int Sum(List<ShipEquipment> equipment, ItemGroupEnum? group, Func<ItemEquipment, int> figure)
    {
        // A null group counts every module and an empty list gives 0; each summed module needs its
        // ItemEquipment set, which catalog hulls lack.
        return equipment.Where(e => group == null || e.Item.Group == group).Sum(e => figure(e.Item.ItemEquipment));
    }
}
