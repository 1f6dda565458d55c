/*
 * Opens the pet panel in a started game and checks mixing and upgrading against the stone and gold
 * they spend. It then checks that owned pets lower block HP, and reads the cost, stat and gacha
 * rules straight from PetManager and its PetDataBox. Block HP is read through reflection and
 * compared only as sums before and after waiting. Pets are granted either through DataManager or
 * as saved levels, and the game is restarted so the granted pet is spawned. Level reads
 * DataManager.PET_LEVELS by pet type; a pet not yet mixed reads 0.
 */
using System;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Pets: mixing, upgrading, pets fighting, and the rules behind them.</summary>
public class PetTests
{
    static int Level(PetTypeIndex type) => DataManager.PET_LEVELS[(int)type];

    /// <summary>A game with the pet panel open, after the loading screen and the stage's intro.</summary>
    static TestGame OpenPanel(int stone)
    {
        // Stone is given after the loading wait, so the panel opens with exactly this amount.
        TestGame game = TestGame.Start().Do("wait 3");
        DataManager.GetMaterial(MaterialTypes.STONE, stone);
        return game.Do("click Tab_PETS", "click PetPanelButton");
    }

    [Fact]
    public void MixingSpendsOreAndMakesThePetAndItsColumn()
    {
        // Mixing Miner 1 costs 500 stone: 600 leaves 100.
        TestGame game = OpenPanel(600).Do("click PetMixButton");

        Assert.Equal(1, Level(PetTypeIndex.MINER_1));
        Assert.Equal(100, (int)DataManager.Materials[(int)MaterialTypes.STONE]);
        Assert.Equal(PetTypeIndex.MINER_1, Assert.Single(PetManager.Inst.CurrentSpawnedPet).myType);
        Assert.Equal(PetTypeIndex.MINER_1, Assert.Single(PetManager.Inst.PetColumnsList).myType);
        string screen = game.Screen();
        Assert.Contains("PetTopNameText: Miner 1", screen);
        Assert.Contains("PetLevelText: LV.1", screen);

        // Miner 2 needs 500 stone too, and 100 are left: its mix button is off.
        game.Do("click PetTab_MINER_2/ButtonReal", "click PetMixButton");
        Assert.Contains("error: no active button 'PetMixButton'", game.Output.ToString());
        Assert.Equal(0, Level(PetTypeIndex.MINER_2));
        Assert.Equal(100, (int)DataManager.Materials[(int)MaterialTypes.STONE]);
    }

    [Fact]
    public void UpgradingSpendsGoldUntilItRunsShort()
    {
        // With 500 stone the mix leaves none, and the first upgrade takes the pet from LV.1 to
        // LV.2 for 2,000 of the 10,000 gold.
        TestGame game = OpenPanel(500).Do("click PetMixButton", "click PetUpgradeButton");
        Assert.Equal(2, Level(PetTypeIndex.MINER_1));
        Assert.Equal(10000 - 2000, (long)DataManager.GOLD);
        Assert.Contains("PetLevelText: LV.2", game.Screen());

        // Holding the column's button repeats the upgrade (3,000 then 4,000) until gold is short of 5,000.
        game.Do("hold PetColumnButton 1");
        Assert.Equal(4, Level(PetTypeIndex.MINER_1));
        Assert.True(DataManager.GOLD < PetManager.Inst.TakeCost(4, StarLevel.LEVEL_1));
        long gold = DataManager.GOLD;
        game.Do("click PetUpgradeButton");
        Assert.Equal(4, Level(PetTypeIndex.MINER_1));
        // Only greater-or-equal is checked, since the running game may still earn gold while the
        // refused click spends none.
        Assert.True(DataManager.GOLD >= gold);
    }

    /// <summary>
    /// CurrentHP is non-public and held as an ObscuredLong, so the boxed value is unboxed as that
    /// type and then cast to long.
    /// </summary>
    static long HP(Enemy block) =>
        (long)(ObscuredLong)typeof(Enemy).GetField("CurrentHP", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(block);

    /// <summary>
    /// Only living blocks count, so a destroyed block drops out of the sum as well.
    /// </summary>
    static long BlocksHP() => StageManager.Inst.CurrentSpawnedBlockHead.BlockList.Where(b => b.isAlive).Sum(HP);

    [Theory]
    [InlineData(PetTypeIndex.MINER_1)]
    [InlineData(PetTypeIndex.MAGICIAN_1)]
    public void AnOwnedPetLowersTheBlocksHP(PetTypeIndex type)
    {
        TestGame game = TestGame.Start().Do("wait 1");
        DataManager.GetRewardPet(type);
        // The restart loads the granted pet, so the new game spawns it on its first screen.
        game = game.Do("wait 1").Restart().Do("wait 1");
        Assert.Equal(type, Assert.Single(PetManager.Inst.CurrentSpawnedPet).myType);
        long before = BlocksHP();
        game.Do("wait 4");
        Assert.True(BlocksHP() < before);
    }

    [Fact]
    public void ANovaPetHitsSeveralBlocksOfTheBottomRowAtOnce()
    {
        // Stage 151's blocks outlast every hit; the Dracula's skill is NOVA.
        TestGame game = TestGame.Start();
        PlayerPrefs.SetInt("MaxStage", 150);
        PlayerPrefs.SetInt("PET_LEVELS" + (int)PetTypeIndex.DRACULA_1, 1);
        PlayerPrefs.Save();
        game = game.Restart().Do("wait 3");
        // The bottom row is taken as the blocks below y = 0.
        Enemy[] bottom = StageManager.Inst.CurrentSpawnedBlockHead.BlockList.Where(b => b.GetMyPosition().y < 0).ToArray();
        long[] HPs() => bottom.Select(HP).ToArray();

        // Sampled every 0.1 s: a melee hit lowers one block, the nova the whole row.
        int most = 0;
        // At most 250 samples, 25 seconds of game time, stopping once one sample saw three or more
        // blocks lose HP.
        for (int i = 0; i < 250 && most < 3; i++)
        {
            long[] before = HPs();
            game.Do("wait 0.1");
            // Where passes each HP with its index, so a block counts only when its own HP fell
            // within that 0.1 s.
            most = Math.Max(most, HPs().Where((h, b) => h < before[b]).Count());
        }
        Assert.True(most >= 3);
        Assert.Contains("Nova", AudioSource.Heard);
    }

    [Fact]
    public void DamageAndStatsFollowTheDataWithTheirFallbacks()
    {
        TestGame.Start().Do("wait 1");
        PetManager pm = PetManager.Inst;
        DataManager.PET_LEVELS[(int)PetTypeIndex.ARCHER_1] = 3;
        // At level 3 the data's 130 gives 390; with the flag set the same pet gives 520, as if one
        // level higher.
        Assert.Equal(130 * 3, pm.FindDamage(false, PetTypeIndex.ARCHER_1));
        Assert.Equal(130 * 4, pm.FindDamage(true, PetTypeIndex.ARCHER_1));
        Assert.Equal(1.5f, pm.FindAtkSpeed(PetTypeIndex.ARCHER_1));
        Assert.Equal(4f, pm.FindAttackRange(PetTypeIndex.ARCHER_1));

        PetInformations info = pm.DataBox.FindInfo(PetTypeIndex.ARCHER_1);
        info.DamageDefault = 0;
        info.AtkSpeedDefault = 0;
        info.MovSpeedDefault = 0;
        info.SkillCoolTimeDefault = 0;
        info.AttackRange = 0;
        // With the defaults zeroed, damage falls back to the level itself, attack speed to 1, move
        // speed to 2 and skill time to 10, while range keeps its 0.
        Assert.Equal(3, pm.FindDamage(false, PetTypeIndex.ARCHER_1));
        Assert.Equal(1f, pm.FindAtkSpeed(PetTypeIndex.ARCHER_1));
        Assert.Equal(2f, pm.FindMoveSpeed(PetTypeIndex.ARCHER_1));
        Assert.Equal(10f, pm.FindSkillTime(PetTypeIndex.ARCHER_1));
        Assert.Equal(0f, pm.FindAttackRange(PetTypeIndex.ARCHER_1));
    }

    [Fact]
    public void CostGrowsWithLevelFromEachStarLevelsBase()
    {
        TestGame.Start().Do("wait 1");
        PetDataBox box = PetManager.Inst.DataBox;
        // Level 0 of the first star level costs 1,000 and level 1 twice that; the fourth and fifth
        // star levels start at 150,000 and 300,000.
        Assert.Equal(1000, box.GetCost(0, StarLevel.LEVEL_1));
        Assert.Equal(2000, box.GetCost(1, StarLevel.LEVEL_1));
        Assert.Equal(6 * 7500 + 5250, box.GetCost(5, StarLevel.LEVEL_2));
        Assert.Equal(11 * 30000 + 2 * 21000, box.GetCost(10, StarLevel.LEVEL_3));
        Assert.Equal(150000, box.GetCost(0, StarLevel.LEVEL_4));
        Assert.Equal(300000, box.GetCost(0, StarLevel.LEVEL_5));
    }

    [Fact]
    public void GachaOffersUnownedPetsFirst()
    {
        TestGame.Start().Do("wait 1");
        PetDataBox box = PetManager.Inst.DataBox;
        PetTypeIndex[] wood = box.PetInfos.Where(p => p.myStarLevel == StarLevel.LEVEL_1).Select(p => p.myType).ToArray();
        Assert.True(wood.Length >= 5);

        PetTypeIndex[] picks = box.GetGachaCharacters(GachaBoxType.WOOD);
        // With no pet owned, a wood box offers two different first-star pets.
        Assert.Equal(2, picks.Distinct().Count());
        Assert.All(picks, p => Assert.Contains(p, wood));

        // One left unowned: it comes first, then an owned one.
        foreach (PetTypeIndex p in wood.Skip(1)) DataManager.PET_LEVELS[(int)p] = 1;
        picks = box.GetGachaCharacters(GachaBoxType.WOOD);
        Assert.Equal(wood[0], picks[0]);
        Assert.Contains(picks[1], wood.Skip(1));

        // All owned: two different owned ones.
        DataManager.PET_LEVELS[(int)wood[0]] = 1;
        picks = box.GetGachaCharacters(GachaBoxType.WOOD);
        Assert.Equal(2, picks.Distinct().Count());
        Assert.All(picks, p => Assert.Contains(p, wood));
        // A gold box offers only fourth-star pets.
        Assert.All(box.GetGachaCharacters(GachaBoxType.GOLD), p => Assert.Equal(StarLevel.LEVEL_4, box.FindInfo(p).myStarLevel));
    }
}
