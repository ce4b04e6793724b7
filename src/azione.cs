/// <summary>
/// Each value names the Player method that a tile carrying it plays.
/// </summary>
public enum azione
{
    ChangeGravity,
    ChangeMusic,
    Crouch,
    Hit,
    Jump,
    Move,
    Shoot,
    Stop
}
