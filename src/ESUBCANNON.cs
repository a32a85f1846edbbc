/// <summary>
/// The twelve planes in menu order (0 to 11); NONE_END marks an empty equip slot.
/// </summary>
public enum ESUBCANNON
{
    NORMAL,
    SPLASH,
    GUIDE,
    STRAIGHT,
    ROTATE,
    RUSH,
    V,
    SHIELD,
    BARRIER,
    SATELLITE,
    LASER,
    THUNDER,
    NONE_END
}
