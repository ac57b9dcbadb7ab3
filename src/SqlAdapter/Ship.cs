/*
 * A ship as the server sends it: a hull type name and its fitted modules.
 */
using System.Collections.Generic;

namespace SqlAdapter
{
    public class Ship
    {
        public string Type { get; set; }

        public List<ShipEquipment> UserShipEquipment { get; set; }
    }
}
