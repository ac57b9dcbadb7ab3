/// <summary>
/// Picks where InitInfoPanel looks up a name: the module catalog or the hull catalog.
/// </summary>
internal enum InfoPanelType
{
    Item,
    Ship
}
