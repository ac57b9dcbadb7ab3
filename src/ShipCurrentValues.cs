/// <summary>
/// A ship's present shield, energy, fuel and armor, each compared with the maxima that StaticValues
/// derives.
/// </summary>
internal class ShipCurrentValues
{
    public int CurrentShield;

    public int CurrentEnergy;

    public int CurrentFuel;

    public int CurrentArmor;
}
