/*
 * Built from a server Ship, the constructor takes over that ship's equipment list by reference and
 * starts armor and fuel at their maxima or at 0, while shield and energy stay 0. ArmorMax is
 * recomputed from the catalog on each read, so it follows changes to the list.
 */
using System.Collections.Generic;
using SqlAdapter;

/// <summary>
/// A ship as the client keeps it: hull type, fitted modules and current figures.
/// </summary>
internal class ShipBasic
{
    public string ShipType;

    public List<ShipEquipment> UserShipEquipment = new List<ShipEquipment>();

    public ShipCurrentValues ShipCurrentValues = new ShipCurrentValues();

    public Character Character;

    public ShipBasic()
    {
    }

    public ShipBasic(Ship ship, Character character, bool fullArmor, bool fullFuel)
    {
        ShipType = ship.Type;
        UserShipEquipment = ship.UserShipEquipment;
        Character = character;
        // Example: RookieShip with Armor1 gives 100 + 50 = 150 when fullArmor is set.
        ShipCurrentValues.CurrentArmor = fullArmor ? ArmorMax : 0;
        ShipCurrentValues.CurrentFuel = fullFuel ? StaticValues.GetMaxFuel(UserShipEquipment) : 0;
    }

    public int ArmorMax
    {
        get
        {
            return StaticValues.GetMaxArmor(ShipType, UserShipEquipment);
        }
    }
}
