/*
 * Checks GameManager's static number rules and the weapon table's cost and range against fixed
 * expected values.
 */
using Xunit;

/// <summary>The number rules the game rests on: the short-scale gold text, costs and damage, the weapon table.</summary>
public class RuleTests
{
    [Fact]
    public void ParseIntShortensWithTheFirstDroppedDigit()
    {
        Assert.Equal("999", GameManager.parseInt(999));
        // Digits after the first dropped one are cut, not rounded: 1,234,567 gives 1.2M.
        Assert.Equal("1.5K", GameManager.parseInt(1500));
        Assert.Equal("1.2M", GameManager.parseInt(1234567));
        // The largest long reaches only the sixth symbol.
        Assert.Equal("9.2D", GameManager.parseInt(long.MaxValue));
    }

    [Fact]
    public void CostAndDamageGrowByLevelAndByBlockOfLevels()
    {
        // The same arguments otherwise give 10 at level 0 and 450 at level 24.
        Assert.Equal(450, GameManager.GetCost(24, 10, 10, 100));
        Assert.Equal(10, GameManager.GetCost(0, 10, 10, 100));
        Assert.Equal(2 * 7 + 7, GameManager.GetDamage(1, 7, 1, 7));
        Assert.Equal(5, GameManager.GetDamage(4, 1, 5, 1));
        Assert.Equal(7, GameManager.GetDamage(5, 1, 5, 1));
    }

    [Fact]
    public void WeaponCostRisesByAQuarterOfItsBaseAndRangeIsCapped()
    {
        TestGame.Start();
        WeaponDataBox box = WeaponManager.Inst.DataBox;
        // Each level adds a quarter of the base: level 3 on a base of 100 costs 175, level 2 on
        // 500 costs 750.
        Assert.Equal(100 + 25 * 3, box.GetCost(WeaponType.LEVEL_1, 3));
        Assert.Equal(500 + 125 * 2, box.GetCost(WeaponType.LEVEL_2, 2));
        Assert.Equal(0.3f, box.GetSwordRange(0), 3);
        Assert.Equal(0.5f, box.GetSwordRange(40), 3);
        // The range grows from 0.3 at level 0 to 0.5 at 40 and is held at 0.7 by level 500.
        Assert.Equal(0.7f, box.GetSwordRange(500), 3);
    }
}
