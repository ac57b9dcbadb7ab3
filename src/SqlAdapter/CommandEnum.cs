/*
 * Commands sent to the game server; AppServerClient writes the member name followed by JSON data.
 */
namespace SqlAdapter
{
    public enum CommandEnum
    {
        ItemFromEquipToStorage,
        ItemFromStorageToEquip,
        Refill,
        RepairArmor,
        SelfDestruct
    }
}
