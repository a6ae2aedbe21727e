/*
 * A PlayerBase whose birth and level come from the constructor rather than the config, with
 * PotentialId fixed at 1. Each of the four stats is computed as (TotalUgradePoints ×
 * GetGrowMultiplier(1) × the stat's ratio + its config value) × Percent, then truncated to int.
 * For example, a growth part of 40, a config value of 60 and a Percent of 0.5 give 50. A Percent
 * of 1 leaves the stats unscaled.
 */
using Common.Players;

public class PlayerWarDB : PlayerBase
{
    private int _born;
    private int _level;
    private float _percent;

    public PlayerWarDB(int configID, int born, int level, float percent) : base(configID) 
    {
        _born = born;
        _level = level;
        _percent = percent;
    }

    public override int Born
    {
        get { return _born; }
    }

    public override int Level
    {
        get { return _level; }
    }

    public float Percent
    {
        get { return _percent; }
    }

    public override int PotentialId 
    {
        get { return 1; }
    }

    public override int Contact
    {
        get
        {
            // The cast truncates toward zero, so 99.9 becomes 99.
            double tempContact = TotalUgradePoints() * GetGrowMultiplier(PotentialId) * ContactRatio + ConfigContact;
            tempContact *= Percent;
            return (int)tempContact;
        }
    }

    public override int Power
    {
        get
        {
            double tempPower = TotalUgradePoints() * GetGrowMultiplier(PotentialId) * PowerRatio + ConfigPower;
            tempPower *= Percent;
            return (int)tempPower;
        }
    }

    public override int Agility
    {
        get
        {
            double tempAgility = TotalUgradePoints() * GetGrowMultiplier(PotentialId) * AgilityRatio + ConfigAgility;
            tempAgility *= Percent;
            return (int)tempAgility;
        }
    }

    public override int Mental
    {
        get
        {
            double tempMental = TotalUgradePoints() * GetGrowMultiplier(PotentialId) * MentalRatio + ConfigMental;
            tempMental *= Percent;
            return (int)tempMental;
        }
    }
}
