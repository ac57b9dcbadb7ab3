/// <summary>
/// Picture folders; SpriteHelper uses the member's name as the first part of the path.
/// </summary>
internal enum SpriteTypeEnum
{
    Equipment,
    Ship
}
