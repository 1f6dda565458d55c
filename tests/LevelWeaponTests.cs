/*
 * Checks levelling and the weapon tab in a running game. EXP is added directly through
 * LevelManager, then the level-up panel is driven by clicks and gold, level and saved EXP are
 * compared with the expected bonus. The weapon tests upgrade by click and by hold, refuse an
 * upgrade without gold, and equip an unlocked weapon. The last test calls LevelManager and
 * PlayerController directly to check target EXP bands, the bonus text and weapon damage.
 */
using UnityEngine;
using Xunit;

/// <summary>Levelling up for a bonus (or triple by video), and the weapon tab: upgrade, hold, unlock, equip.</summary>
public class LevelWeaponTests
{
    [Fact]
    public void ALevelUpPaysTheBonusAndKeepsTheLeftoverEXP()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        // 60 EXP against a target of 50 makes one level-up with 10 left over, which the restart
        // below shows is kept.
        LevelManager.Inst.AddEXP(60);
        string screen = game.Do("click LevelUpButton").Screen();
        Assert.Contains("GetBonusText: 10.0K", screen);
        Assert.Contains("GetDoubleText: 30.0K", screen);
        game.Do("click GetBonus", "wait 1");
        // 20001 is the starting 10000 plus a bonus of 10001, which the panel shows rounded as
        // 10.0K.
        Assert.Equal(20001, (long)DataManager.GOLD);
        Assert.Equal(1, (int)LevelManager.Inst.USER_LEVEL);
        Assert.Contains("LevelText: LV.2", game.Screen());

        // The level-up unlocks a weapon, so its pop-up is closed before quitting.
        game.Do("click NewWeaponOK", "quit").Restart().Do("wait 3");
        Assert.Equal(10, PlayerPrefs.GetLong("CurrentEXP"));
    }

    [Fact]
    public void TheTripleBonusComesThroughAVideo()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        LevelManager.Inst.AddEXP(50);
        game.Do("click LevelUpButton", "click GetDouble", "wait 1");
        // The video triples the bonus: 3 × 10001 = 30003 on top of 10000, and counts one watched
        // ad.
        Assert.Equal(10000 + 3 * 10001, (long)DataManager.GOLD);
        Assert.Equal(1, (int)LevelManager.Inst.USER_LEVEL);
        Assert.Equal(1, PlayerPrefs.GetInt("WATCH_ADS_COUNT"));
    }

    [Fact]
    public void UpgradingSpendsGoldAndIsRefusedWithout()
    {
        TestGame game = TestGame.Start().Do("wait 3", "click Upgrade_LEVEL_1");
        // The first upgrade costs 100, leaving 9900, and gives damage 2; the next costs 125.
        Assert.Equal(9900, (long)DataManager.GOLD);
        Assert.Equal(1, (int)DataManager.WEAPON_LEVELS[0]);
        Assert.Equal(2, (long)PlayerController.Inst.CurrentDamage);
        string screen = game.Screen();
        Assert.Contains("CostText: 125", screen);
        Assert.Contains("DamageText: 2", screen);

        game.Do("hold Upgrade_LEVEL_1 1");
        // Holding the button repeats upgrades, and their count depends on frame timing, so a range
        // is checked.
        Assert.InRange((int)DataManager.WEAPON_LEVELS[0], 10, 60);

        // Afterwards gold is 10, too little for the next upgrade; switching tabs away and back
        // refreshes the column so its button is hidden.
        DataManager.SetGold(false, (long)DataManager.GOLD - 10);
        game.Do("click Tab_PETS", "click Tab_WEAPON");
        Assert.DoesNotContain("Upgrade_LEVEL_1", game.Screen());
        int level = DataManager.WEAPON_LEVELS[0];
        // Calling DoUpgrade directly, past the hidden button, still spends nothing and keeps the
        // level.
        WeaponManager.Inst.WeaponColumnsList[0].DoUpgrade();
        Assert.Equal(10, (long)DataManager.GOLD);
        Assert.Equal(level, (int)DataManager.WEAPON_LEVELS[0]);
    }

    [Fact]
    public void AnUnlockedWeaponPopsUpAndEquippingItChangesTheDamage()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        Assert.Contains("UNLOCK\\nLEVEL 2", game.Screen());
        LevelManager.Inst.AddEXP(50);
        game.Do("click LevelUpButton", "click GetBonus");
        Assert.Contains("NewWeaponNameText: Stone Sword", game.Screen());
        game.Do("click NewWeaponOK", "click Equip_LEVEL_2");
        Assert.Equal(WeaponType.LEVEL_2, PlayerController.CurrentEquip);
        // Equipping LEVEL_2 gives damage 5 and saves index 1 as the latest equip, and the old
        // weapon gets its equip button back.
        Assert.Equal(5, (long)PlayerController.Inst.CurrentDamage);
        Assert.Equal(1, PlayerPrefs.GetInt("LastestEquip"));
        Assert.Contains("Equip_LEVEL_1", game.Screen());
    }

    [Fact]
    public void TargetEXPBandsRewardCostAndTheNextLevelsDamage()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        LevelManager level = LevelManager.Inst;
        // Target EXP is 50 at first; levelling from 8 to 9 gives 50 + 9 × 30 = 320, to 10 gives 50
        // + 10 × 50 = 550, and from 49 to 50 gives 100 + 50 × 100 = 5100.
        Assert.Equal(50, (long)level.TargetEXP);
        level.USER_LEVEL = 8;
        level.DoLevelUp();
        Assert.Equal(50 + 9 * 30, (long)level.TargetEXP);
        level.DoLevelUp();
        Assert.Equal(50 + 10 * 50, (long)level.TargetEXP);
        level.USER_LEVEL = 49;
        level.DoLevelUp();
        Assert.Equal(100 + 50 * 100, (long)level.TargetEXP);

        level.USER_LEVEL = 5;
        level.SetLevelUpPanel(true);
        // At level 5 the bonus text is 6 × 10000 + 15000 + 1 = 75001, formatted by parseInt.
        Assert.Equal(GameManager.parseInt(6 * 10000 + 15000 + 1), level.GetBonusText.text);

        // FindDamage with true gives the next level's damage: 2 at level 0 and 7 at level 4, while
        // false gives level 4's own damage of 5.
        Assert.Equal(2, PlayerController.Inst.FindDamage(true, WeaponType.LEVEL_1));
        DataManager.WEAPON_LEVELS[0] = 4;
        Assert.Equal(6 + 1, PlayerController.Inst.FindDamage(true, WeaponType.LEVEL_1));
        Assert.Equal(5, PlayerController.Inst.FindDamage(false, WeaponType.LEVEL_1));
    }
}
