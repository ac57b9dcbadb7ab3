/*
 * A catalog entry: modules fill ItemEquipment and hulls fill ItemShipValue, while Group tells
 * which kind it is.
 */
namespace SqlAdapter
{
    public class Item
    {
        public string Name { get; set; }

        public ItemGroupEnum Group { get; set; }

        public ItemEquipment ItemEquipment { get; set; }

        public ItemShipValue ItemShipValue { get; set; }
    }
}
