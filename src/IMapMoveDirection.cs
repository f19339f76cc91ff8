/// <summary>
/// Map move directions backed by int, with MoveNone as 0.
/// </summary>
public enum IMapMoveDirection : int{
    MoveNone = 0,
    MoveUp = 1,
    MoveDown = 2,
    MoveLeft = 3,
    MoveRight = 4
}
