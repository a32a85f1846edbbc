using System;

/// <summary>
/// Saved state and price curve of one cannon. Levels start at 1; a max level of 0 means no cap.
/// </summary>
[Serializable]
public struct CannonData
{
    public bool cannon_have;

    public int level_fuel;
    public int level_power;
    public int level_fireNum;
    public int level_liveTime;

    public int level_max_fuel;
    public int level_max_power;
    public int level_max_fireNum;
    public int level_max_liveTime;

    public int buyPrice;
    public int startPrice;
    public int intervalPrice;
    public int intervalPricePlusNum;
    public int intervalPriceMultiple;

    public bool isInappCannon;
    public float inappPrice;

    public CannonData(int buyPrice)
    {
        level_fuel = 1;
        level_power = 1;
        level_fireNum = 1;
        level_liveTime = 1;

        // PlayerInfo.SetPriceETC overwrites the planes' prices at every start; the main cannon
        // keeps this curve, the same as the first plane's.
        this.buyPrice = buyPrice;
        startPrice = 400;
        intervalPrice = 100;
        intervalPricePlusNum = 5;
        intervalPriceMultiple = 4;
    }
}
