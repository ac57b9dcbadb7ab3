/*
 * One fitted module with its slot Id; ItemName reads the catalog item's name.
 */
namespace SqlAdapter
{
    public class ShipEquipment
    {
        public Item Item { get; set; }

        public int SlotId { get; set; }

        public string ItemName => Item.Name;
    }
}
