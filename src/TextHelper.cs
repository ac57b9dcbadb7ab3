/*
 * Builds a multi-line info text for an item: its name and group first, then an equipment block
 * only when ItemEquipment is set, then a hull block only when ItemShipValue is set. An item can
 * show either block, both or neither.
 */
using System.Linq;
using SqlAdapter;

internal static class TextHelper
{
    public static string GetInfoTextByItem(Item item)
    {
        var text = item.Name + "\nГруппа: " + item.Group;
        if (item.ItemEquipment != null)
        {
            text += "\nРазмер: " + item.ItemEquipment.Size + "\nЗначение: " + item.ItemEquipment.Value
                    + "\nЭнергия: " + item.ItemEquipment.Value2 + "\nCPU: " + item.ItemEquipment.Cpu
                    + "\nPower Grid: " + item.ItemEquipment.MinimumPowerGrid + "-" + item.ItemEquipment.MaximumPowerGrid;
        }

        if (item.ItemShipValue != null)
        {
            // The slot figure is the sum of Count over the hull's slot entries. The tests'
            // RookieShip hull shows 10, with no equipment block, so Броня follows Группа directly.
            text += "\nБроня: " + item.ItemShipValue.Armor + "\nPower Grid: " + item.ItemShipValue.PowerGrid
                    + "\nСлотов: " + item.ItemShipValue.Slots.Sum(s => s.Count);
        }

        return text;
    }
}
