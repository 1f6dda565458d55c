/*
 * Checks the booster tab and the free EXP button in a running game. Tests drive clicks, waits and
 * swipes, then compare potion counts, countdown texts, shown videos, heard sounds and analytics
 * events. Damage is measured through block HP: BlockHP snapshots the HP of every live, active
 * block, and Losses compares a later snapshot with it to give how much each struck block lost.
 * SwipeRow drags across the full width at a given screen height so that row's blocks are hit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The booster tab (free potions by video, buff potions with countdowns) and the free EXP button.</summary>
public class BoosterTests
{
    /// <summary>A drag across the row of blocks at this screen height, over the whole width.</summary>
    static string SwipeRow(float y) => $"swipe 100 {y} 1000 {y}";

    /// <summary>
    /// CurrentHP is a non-public instance field, so it is read by reflection; its value is an
    /// ObscuredLong, cast through that type to a plain long.
    /// </summary>
    static readonly FieldInfo CurrentHP = typeof(Enemy).GetField("CurrentHP", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>Every live block's HP.</summary>
    static Dictionary<Enemy, long> BlockHP() =>
        Engine.LiveComponents<Enemy>().Where(e => e.isAlive && e.gameObject.activeInHierarchy).ToDictionary(e => e, e => (long)(ObscuredLong)CurrentHP.GetValue(e));

    /// <summary>The HP lost by every block hit since then.</summary>
    static long[] Losses(Dictionary<Enemy, long> before) =>
        BlockHP().Where(p => p.Value != before[p.Key]).Select(p => before[p.Key] - p.Value).ToArray();

    [Fact]
    public void AFreePotionByVideoAddsPotionsAndLocksItsColumnUntilTheCountdownEnds()
    {
        // The 1.5-second wait lets the rewarded video finish and pay before the checks.
        var game = TestGame.Start().Do("wait 3", "click Tab_BOOSTER", "click FreePotionButton", "wait 1.5");

        Assert.Equal(1, RewardBasedVideoAd.Instance.Shown);
        // A new game holds two potions (drinking one leaves one, as the red-potion test shows), so
        // this video adds one and FreePotion3 below adds three more, reaching 6.
        Assert.Equal(3, (int)DataManager.POTION);
        Assert.Equal(3, ObscuredPrefs.GetInt("POTION"));
        Assert.Equal("00:58", ADSManager.Inst.FreePotionColumn.TimerText.text);
        Assert.Contains("PotionCountText: 3", game.Screen());
        // While its countdown runs, the column's button is hidden.
        Assert.DoesNotContain("FreePotionButton", game.Screen());
        Assert.Contains("ADS_포션", UnityEngine.Analytics.Analytics.Events);

        game.Do("click FreePotion3Button", "wait 1.5");
        Assert.Equal(6, (int)DataManager.POTION);
        Assert.Equal("03:18", ADSManager.Inst.FreePotion3Column.TimerText.text);

        game.Do("wait 59");
        Assert.Contains("FreePotionButton", game.Screen());
        Assert.Equal("", ADSManager.Inst.FreePotionColumn.TimerText.text);
        // The 59-second wait outlasts the first column's countdown but not the second's, so only
        // the first button comes back and its timer text is cleared.
        Assert.DoesNotContain("FreePotion3Button", game.Screen());
    }

    [Fact]
    public void TheRedPotionDoublesTheSwordsDamageToABlockAndEndsAfter180Seconds()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_BOOSTER", "click RedPotionButton", "wait 2");
        // CurrentDamage does not include the buff, as the doubled loss checked below shows.
        long damage = PlayerController.Inst.CurrentDamage;

        Assert.Equal(1, (int)DataManager.POTION);
        Assert.True(ADSManager.Inst.DamageBuffImage.gameObject.activeInHierarchy);
        // 178 seconds remain after a 2-second wait on the 180-second buff, and the drink button is
        // hidden while it runs.
        Assert.Contains("RedLeftTimeText: 178", game.Screen());
        Assert.DoesNotContain("RedPotionButton", game.Screen());
        Assert.Contains("OnBuff", AudioSource.Heard);
        var before = BlockHP();
        game.Do(SwipeRow(690));
        Assert.NotEmpty(Losses(before));
        // Every block the swipe hit must have lost exactly twice the base damage, and at least one
        // must have been hit.
        Assert.All(Losses(before), loss => Assert.Equal(2 * damage, loss));

        // 179 more seconds, 181 in all, pass the buff's end, which turns off its icon and timer
        // and plays the end sound.
        game.Do("wait 179");
        Assert.False(ADSManager.Inst.DamageBuffEnable());
        Assert.False(ADSManager.Inst.DamageBuffImage.gameObject.activeInHierarchy);
        Assert.DoesNotContain("RedLeftTimeText", game.Screen());
        Assert.Contains("BuffEnd", AudioSource.Heard);
        before = BlockHP();
        game.Do(SwipeRow(788));
        Assert.NotEmpty(Losses(before));
        // With the buff over, each block hit loses the plain damage.
        Assert.All(Losses(before), loss => Assert.Equal(damage, loss));
    }

    [Fact]
    public void WithNoPotionLeftTheDrinkButtonsAreOff()
    {
        // Two drinks use both potions of a new game, leaving none for the yellow one.
        var game = TestGame.Start().Do("wait 3", "click Tab_BOOSTER", "click RedPotionButton", "click GreenPotionButton");

        Assert.Equal(0, (int)DataManager.POTION);
        Assert.DoesNotContain("YellowPotionButton", game.Screen());
        Assert.Contains("error: no active button 'YellowPotionButton'", game.Do("click YellowPotionButton").Output.ToString());
        Assert.Equal(0, (int)DataManager.POTION);
        // The refused click changed no count and did not start the coin buff.
        Assert.False(ADSManager.Inst.CoinBuffEnable());
    }

    [Fact]
    public void TheGreenPotionDoublesAPetsHit()
    {
        // Stage 11's blocks outlast a pet's first hit.
        var game = TestGame.Start();
        // The saved max stage is changed before Restart so the reloaded game starts from it.
        PlayerPrefs.SetInt("MaxStage", 10);
        PlayerPrefs.Save();
        game = game.Restart().Do("wait 3", "click Tab_BOOSTER", "click GreenPotionButton");
        // No swipe is made, so any HP lost in the loop below comes from this pet.
        DataManager.GetRewardPet(PetTypeIndex.MINER_1);
        var before = BlockHP();
        // Waits in 0.1-second steps, ten seconds at most, until some block has lost HP.
        for (int i = 0; i < 100 && Losses(before).Length == 0; i++) game.Do("wait 0.1");

        // Exactly one block lost HP, by twice the pet's damage as FindDamage gives it.
        Assert.Equal(new long[] { 2 * PetManager.Inst.FindDamage(false, PetTypeIndex.MINER_1) }, Losses(before));
    }

    [Fact]
    public void TheYellowPotionDoublesACoinsGold()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_BOOSTER", "click YellowPotionButton");
        // Three swipes on the bottom row and a two-second wait let the broken blocks' gold arrive.
        game.Do(SwipeRow(690), SwipeRow(690), SwipeRow(690), "wait 2");

        int broken = MissionManager.Inst.GetCurrent(MissionType.BREAK_BLOCK_ALL);
        Assert.True(broken > 0);
        // With the buff each broken block pays twice the torch's gold count; for example 5 blocks
        // at a count of 100 would add 1000 to the 10000.
        Assert.Equal(10000 + broken * 2 * TorchManager.Inst.CurrentGetGoldCount, (long)DataManager.GOLD);
    }

    [Fact]
    public void TheFreeEXPButtonAppearsAt180SecondsAndPaysEXP()
    {
        // 178 seconds is just before the 180-second mark, and the wait of 3 below passes it.
        var game = TestGame.Start().Do("wait 178");
        Assert.DoesNotContain("FreeEXPButton", game.Screen());

        game.Do("wait 3");
        Assert.Contains("FreeEXPButton", game.Screen());
        Assert.Contains("EXPRewardPopup", AudioSource.Heard);

        game.Do("click FreeEXPButton", "wait 3");
        // Each EXP coin is worth a fiftieth of the target EXP, in integer division; with a target
        // of 50 that is 1 per coin.
        long perCoin = LevelManager.Inst.TargetEXP / 50;
        // The saved EXP equals the number of coin images times that share, and the click also
        // counts one watched ad.
        Assert.Equal(CoinManager.Inst.EXPImagesHead.childCount * perCoin, ObscuredPrefs.GetLong("CurrentEXP"));
        Assert.Equal(1, MissionManager.Inst.GetCurrent(MissionType.WATCH_ADS));
        Assert.DoesNotContain("FreeEXPButton", game.Screen());
    }
}
