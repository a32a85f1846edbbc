/*
 * Holds the player's coins, best score, sound and purchase switches, equip slots and one
 * CannonData per plane, kept together as one serializable value. A new save is made only through
 * the coin constructor, which fills every plane's record the same way.
 */
using System;

/// <summary>
/// Everything PlayerInfo saves. A new save has sound and music on, three equip slots and no plane
/// owned.
/// </summary>
[Serializable]
public struct MySaveData
{
    public long myCoin;
    public int bestScore;

    public bool isSoundOn;
    public bool isMusicOn;

    public bool isCoinX2;
    public bool isRemoveAds;

    public int subCanEquipCount;
    public ESUBCANNON[] subEquip;
    public ESUBCANNON equippedSubCannon;

    public CannonData cannonDefault;

    public CannonData subDefaultCannon;
    public CannonData subSplashCannon;
    public CannonData subGuideCannon;
    public CannonData subStraightCannon;
    public CannonData subRotateCannon;
    public CannonData subRushCannon;
    public CannonData subVCannon;
    public CannonData subShieldCannon;
    public CannonData subBarrierCannon;
    public CannonData subSatelliteCannon;
    public CannonData subLaserCannon;
    public CannonData subThunderCannon;

    public MySaveData(long coin)
    {
        myCoin = coin;

        isSoundOn = true;
        isMusicOn = true;

        subCanEquipCount = 3;
        // Five slots exist while subCanEquipCount opens three of them, and a new array's elements
        // all hold the enum's zero value, NORMAL.
        subEquip = new ESUBCANNON[5];
        equippedSubCannon = ESUBCANNON.NORMAL;

        // Each CannonData(0) starts all four stats at level 1, with buy price 0 and the shared
        // price curve set in CannonData.
        cannonDefault = new CannonData(0);

        subDefaultCannon = new CannonData(0);
        subSplashCannon = new CannonData(0);
        subGuideCannon = new CannonData(0);
        subStraightCannon = new CannonData(0);
        subRotateCannon = new CannonData(0);
        subRushCannon = new CannonData(0);
        subVCannon = new CannonData(0);
        subShieldCannon = new CannonData(0);
        subBarrierCannon = new CannonData(0);
        subSatelliteCannon = new CannonData(0);
        subLaserCannon = new CannonData(0);
        subThunderCannon = new CannonData(0);
    }
}
