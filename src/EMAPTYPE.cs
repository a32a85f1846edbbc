/// <summary>
/// Two map kinds, MIDDLE and SIDE, numbered 0 and 1.
/// </summary>
public enum EMAPTYPE
{
    MIDDLE,
    SIDE
}
