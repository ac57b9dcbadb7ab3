using SqlAdapter;

internal class EditorUI
{
    /// <summary>
    /// The ship that edit mode designs.
    /// </summary>
    public static Ship ShipForEditor = new Ship();
}
