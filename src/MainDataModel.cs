using System.Collections.Generic;
using SqlAdapter;

/// <summary>
/// The player's data, as the server sends it at login.
/// </summary>
internal static class MainDataModel
{
    public static ShipBasic PlayerShip;

    public static Character CurrentCharacter = new Character();

    public static List<CommonItem> CurrentStationStorage = new List<CommonItem>();

    public static int Wallet;
}
