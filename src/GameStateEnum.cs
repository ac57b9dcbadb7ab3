/// <summary>
/// Game phases; only under SelfDestruct does SelfDestructUIViewLogic run its countdown.
/// </summary>
internal enum GameStateEnum
{
    GameOnSpace,
    SelfDestruct
}
