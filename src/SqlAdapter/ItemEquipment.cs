namespace SqlAdapter
{
    /// <summary>
    /// Value is the module's main figure: a reactor's fuel per cycle, a shield generator's shield, a
    /// fuel tank's fuel, an armor plate's armor, a CPU's CPU. Value2 is a reactor's energy.
    /// </summary>
    public class ItemEquipment
    {
        public int Size { get; set; }

        public int Value { get; set; }

        public int Value2 { get; set; }

        public int Cpu { get; set; }

        public int MinimumPowerGrid { get; set; }

        public int MaximumPowerGrid { get; set; }
    }
}
