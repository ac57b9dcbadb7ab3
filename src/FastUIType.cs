/// <summary>
/// Kinds of quick-access tab; Equipment is its only member.
/// </summary>
internal enum FastUIType
{
    Equipment
}
