/*
 * Hull figures: base armor, power grid, view type and slot groups, where each Slots entry gives a
 * type, a size and a count.
 */
using System.Collections.Generic;

namespace SqlAdapter
{
    public class ItemShipValue
    {
        public string ItemShipName { get; set; }

        public int ViewType { get; set; }

        public int Armor { get; set; }

        public int PowerGrid { get; set; }

        public List<StaticValues.Slot> Slots { get; set; }
    }
}
