/*
 * Checks digging in a running game: swipes damage blocks, broken blocks pay gold, EXP and ore,
 * clearing every block advances the stage, and block HP and the ore mix follow the saved max
 * stage. Several tests save a stage or weapon level and restart so the game loads with it. The
 * last tests check how a block group splits into separate groups with their own physics when the
 * blocks joining its parts die.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Digging: swiping breaks blocks for gold, EXP and ore, and clearing a stage moves on.</summary>
public class DigTests
{
    /// <summary>
    /// Only the current stage's blocks still alive are returned.
    /// </summary>
    static Enemy[] Alive() => StageManager.Inst.CurrentSpawnedBlockHead.BlockList.Where(b => b.isAlive).ToArray();

    [Fact]
    public void SwipesBreakTheBottomRowForGoldEXPAndOre()
    {
        TestGame game = TestGame.Start().Do("wait 3", "swipe 50 690 1050 690");
        Assert.Contains("HP: 2", game.Screen());
        game.Do("swipe 50 690 1050 690", "swipe 50 690 1050 690", "wait 1");

        int broken = PlayerPrefs.GetInt("TOTAL_BREAK_BLOCK");
        // Which blocks the swipes cross can vary, so the count is checked within 6 to 10 and every
        // reward is checked against it.
        Assert.InRange(broken, 6, 10);
        // Each broken block pays 100 gold, one stone and one EXP; for example 8 blocks give 10800
        // gold, 8 stone and 8 EXP.
        Assert.Equal(10000 + 100 * broken, (long)DataManager.GOLD);
        Assert.Equal(broken, (int)DataManager.Materials[(int)MaterialTypes.STONE]);
        Assert.Equal(broken, PlayerPrefs.GetLong("CurrentEXP"));
        // The first swipe also completes the swipe tutorial step.
        Assert.True(PlayerPrefs.GetInt("Tuto_1_MainSwipe") == 1);
    }

    [Fact]
    public void AShortDragOrASwipeBehindAPanelDoesNoDamage()
    {
        TestGame game = TestGame.Start().Do("wait 3", "swipe 500 690 530 690");
        SettingManager.Inst.SetSettingPanel(true);
        game.Do("swipe 50 690 1050 690");
        // Neither the 30-pixel drag nor the full swipe made with the settings panel open leaves
        // any block showing an HP text.
        Assert.DoesNotContain("HP:", game.Screen());
    }

    [Fact]
    public void BreakingEveryBlockClearsTheStage()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        // 1000 damage breaks every block of the first stage at once.
        foreach (Enemy block in Alive()) block.TakeDamage(1000);
        game.Do("wait 2");
        Assert.Contains("STAGE 2", game.Screen());
        // MaxStage is saved one below the shown stage number: after clearing stage 1 it holds 1
        // while the screen shows STAGE 2.
        Assert.Equal(1, PlayerPrefs.GetInt("MaxStage"));
        Assert.Equal(1, PlayerPrefs.GetInt("TOTAL_CLEAR_STAGE"));
        // The next stage's blocks have been spawned.
        Assert.NotEmpty(Alive());
    }

    [Fact]
    public void ASwipeThatBreaksTwentyBlocksAtOncePaysForEachOne()
    {
        TestGame game = TestGame.Start();
        // A high stage and weapon level are saved and reloaded so one swipe can break many blocks
        // at once.
        PlayerPrefs.SetInt("MaxStage", 160);
        PlayerPrefs.SetInt("WEAPON_LEVELS0", 40000);
        PlayerPrefs.Save();
        game.Restart().Do("wait 3", "swipe 50 690 1050 690", "wait 2");

        int broken = PlayerPrefs.GetInt("TOTAL_BREAK_BLOCK");
        Assert.InRange(broken, 20, 50);
        Assert.Equal(10000 + 100 * broken, (long)DataManager.GOLD);
    }

    /// <summary>A block's HP text after a hit of 1, on the stage of that index.</summary>
    static string HPTextAfterAHitAt(int stageIndex)
    {
        TestGame game = TestGame.Start().Do("wait 3");
        // SaveMaxStage followed by quit and restart makes the game load at that stage index.
        DataManager.SaveMaxStage(stageIndex);
        TestGame again = game.Do("quit").Restart().Do("wait 3");
        Enemy block = Alive()[0];
        // A hit of 1 leaves the HP text one below the block's full HP.
        block.TakeDamage(1);
        return block.HPText.text;
    }

    [Fact]
    public void BlockHPGrowsWithTheStageEveryFiveAndEvery150Stages()
    {
        // Full HP is 3 at index 0, 18 + 18 = 36 at index 5, and (453 + 453 × 30) × 2 = 28086 at
        // index 150, each shown less the hit of 1, the last formatted by parseInt.
        Assert.Equal("2", HPTextAfterAHitAt(0));
        Assert.Equal((18 + 18 - 1).ToString(), HPTextAfterAHitAt(5));
        Assert.Equal(GameManager.parseInt((453 + 453 * 30) * 2 - 1), HPTextAfterAHitAt(150));
    }

    [Fact]
    public void OreSharesFollowTheStage()
    {
        TestGame.Start().Do("wait 3");
        // The first stage's blocks all hold stone.
        Assert.All(Alive(), b => Assert.Equal(MaterialTypes.STONE, b.myMatType));

        TestGame game = TestGame.Start().Do("wait 3");
        // At index 2500 blocks split 40% topaz, 30% ruby and 20% diamond, rounded, with snow
        // taking the rest; for 20 blocks that is 8, 6, 4 and 2.
        DataManager.SaveMaxStage(2500);
        game.Do("quit").Restart().Do("wait 3");
        Enemy[] blocks = Alive();
        int n = blocks.Length;
        int Count(MaterialTypes t) => blocks.Count(b => b.myMatType == t);
        Assert.Equal(Mathf.RoundToInt(n * 0.4f), Count(MaterialTypes.TOPAZ));
        Assert.Equal(Mathf.RoundToInt(n * 0.3f), Count(MaterialTypes.RUBY));
        Assert.Equal(Mathf.RoundToInt(n * 0.2f), Count(MaterialTypes.DIAMOND));
        // Snow is checked as the remainder so rounding leaves no block uncounted.
        Assert.Equal(n - Count(MaterialTypes.TOPAZ) - Count(MaterialTypes.RUBY) - Count(MaterialTypes.DIAMOND), Count(MaterialTypes.SNOW));
    }

    [Fact]
    public void AGroupSplitsInTwoWhenTheBlocksJoiningItDie()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        BlockHead head = StageManager.Inst.CurrentSpawnedBlockHead;
        // A new stage's blocks start as a single group.
        Assert.Single(head.myGroups);
        // Killing every block in the same column as the fourth listed block cuts the group into a
        // left and a right part.
        float column = head.BlockList[3].myDefaultLocalPos.x;
        foreach (Enemy block in head.BlockList.Where(b => b.myDefaultLocalPos.x == column)) block.TakeDamage(1000);
        // The split is made at once inside TakeDamage, before any frame passes.
        Assert.Equal(2, head.myGroups.Count);
        game.Do("wait 0.5");
        // Half a second later each part has its own Rigidbody2D.
        Assert.True(head.myGroups.All(g => g.GetComponent<Rigidbody2D>() != null));
        // One part's centre lies left of x = 5 and the other's right of it.
        Assert.NotEqual(head.myGroups[0].GetBlocksCenterPos().x < 5, head.myGroups[1].GetBlocksCenterPos().x < 5);
    }

    [Fact]
    public void ABlockJoiningThreePartsSplitsItsGroupInThreeThatFlyApart()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        BlockHead head = StageManager.Inst.CurrentSpawnedBlockHead;
        float centre = head.myGroups[0].GetBlocksCenterPos().x;
        // The distinct x values of the blocks' default positions, sorted, give the columns from
        // left to right.
        float[] columns = head.BlockList.Select(b => b.myDefaultLocalPos.x).Distinct().OrderBy(x => x).ToArray();
        float bottom = head.BlockList.Min(b => b.myDefaultLocalPos.y);
        bool At(Enemy b, int column) => b.myDefaultLocalPos.x == columns[column];
        // Clearing columns 2 and 4 above the bottom row leaves the parts joined only through
        // bottom-row blocks.
        foreach (Enemy block in head.BlockList.Where(b => (At(b, 2) || At(b, 4)) && b.myDefaultLocalPos.y > bottom))
            block.TakeDamage(1000);
        Assert.Single(head.myGroups);

        // The bottom block between the two emptied columns is all that joins the three parts.
        head.BlockList.Single(b => At(b, 3) && b.myDefaultLocalPos.y == bottom).TakeDamage(1000);
        Assert.Equal(3, head.myGroups.Count);
        // Own averages the positions of the live blocks parented to a group; GetBlocksCenterPos
        // must match it to three decimal places.
        float Own(BlockGroup group) => Alive().Where(b => b.transform.parent == group.transform).Average(b => b.GetMyPosition().x);
        foreach (BlockGroup group in head.myGroups) Assert.Equal(Own(group), group.GetBlocksCenterPos().x, 3);

        // Each new piece flies away from the old centre and tips outward.
        game.Do("wait 0.1");
        // The first group in myGroups is not checked for motion.
        foreach (BlockGroup group in head.myGroups.Skip(1))
        {
            Rigidbody2D body = group.GetComponent<Rigidbody2D>();
            Assert.Equal(Own(group) > centre, body.velocity.x > 0);
            // A part right of the old centre moves right with negative angular velocity; a part on
            // the left does the opposite.
            Assert.Equal(Own(group) > centre, body.angularVelocity < 0);
        }
    }
}
