/// <summary>
/// Enemy kinds; EnemyMove sends FOLLOW toward the player, others sway sideways.
/// </summary>
public enum EENEMYTYPE
{
    NORMAL,
    WORM,
    FOLLOW,
    SCALE,
    SHOOT
}
