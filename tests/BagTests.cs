/*
 * Checks the bag tab in a running game: buying a box with ore, opening it into five gacha columns,
 * and spinning them for rewards. Each test starts a new game, sends it waits and clicks, then
 * reads the saved counts in DataManager and ObscuredPrefs, the state of the gacha columns and the
 * screen text. The helpers read one material count, the pet shown in a column, and the columns
 * already paid.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

/// <summary>The bag tab buys boxes with ores and opens them with the gacha spin.</summary>
public class BagTests
{
    /// <summary>
    /// Materials is indexed by the enum's int value, so a MaterialTypes member maps straight to its
    /// slot.
    /// </summary>
    static int Count(MaterialTypes type) => DataManager.Materials[(int)type];

    /// <summary>
    /// A column's pet is the type of the Pets_ONUI under its pet target position; the tests use it
    /// to find which pet's level rose.
    /// </summary>
    static PetTypeIndex PetOf(GachaColumn column) => column.PetTargetPosition.GetComponentInChildren<Pets_ONUI>().myType;

    /// <summary>
    /// isRewarded marks the columns already paid, so the array's length counts the spins that paid
    /// out.
    /// </summary>
    static GachaColumn[] Rewarded() => GachaManager.Inst.GachaColumns.Where(c => c.isRewarded).ToArray();

    [Fact]
    public void BuyingABoxSpendsOresAndAddsTheBox()
    {
        var game = TestGame.Start().Do("wait 3");
        // The 1000 stone granted here is spent in full by one purchase, as the zero count below
        // asserts.
        DataManager.GetMaterial(MaterialTypes.STONE, 1000);
        game.Do("click Tab_BAG", "click BuyBox_STONE");

        Assert.Equal(0, Count(MaterialTypes.STONE));
        // Two wooden boxes after one purchase means a new game already holds one, which the next
        // test opens without buying.
        Assert.Equal(2, Count(MaterialTypes.BOX_WOOD));
        Assert.Equal(1, ObscuredPrefs.GetInt("TOTAL_BOX_PURCHASE_COUNT"));
        Assert.Contains("BoxRow_BOX_WOOD/CountText: x2", game.Screen());
        // With no stone left the buy button is no longer active, so a second click is refused with
        // an error.
        Assert.Contains("error: no active button 'BuyBox_STONE'", game.Do("click BuyBox_STONE").Output.ToString());
    }

    [Fact]
    public void TheFirstBoxGivesFiveNewPetsAndLaterBoxesGoldOreAndPets()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_BAG", "click OpenBox_BOX_WOOD");

        Assert.Equal(0, Count(MaterialTypes.BOX_WOOD));
        // The didFirstGacha key records that the first opening, the one made only of new pets, has
        // been used.
        Assert.True(ObscuredPrefs.HasKey("didFirstGacha"));
        Assert.All(GachaManager.Inst.GachaColumns, c => Assert.Equal(GachaColumnType.PET, c.myRewardType));
        Assert.Equal(5, GachaManager.Inst.GachaColumns.Select(PetOf).Distinct().Count());
        // Each of the five columns shows NEW because none of those pets was owned yet.
        Assert.Equal(5, game.Screen().Split('\n').Count(l => l.EndsWith("/RewardText: NEW")));

        // A second box is granted directly, so the next opening follows the first one's spin and
        // close.
        DataManager.OnGetBox(GachaBoxType.WOOD);
        game.Do("click GachaSpin", "wait 5", "click GachaClose", "click OpenBox_BOX_WOOD");
        // Sorting the types makes the check independent of which column holds which reward: two
        // gold, one jewel and two pets.
        var types = GachaManager.Inst.GachaColumns.Select(c => c.myRewardType).OrderBy(t => t);
        Assert.Equal(new[] { GachaColumnType.GOLD, GachaColumnType.GOLD, GachaColumnType.JEWEL, GachaColumnType.PET, GachaColumnType.PET }, types);
    }

    [Fact]
    public void ASpinPaysExactlyTheSelectedColumn()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_BAG", "click OpenBox_BOX_WOOD", "click GachaSpin");

        // The column the spin stops on, seen frame by frame until a column is paid.
        GachaColumn stoppedOn = null;
        // At most 600 steps of 0.02 seconds, twelve seconds of game time, are sampled; the loop
        // ends as soon as any column is paid.
        for (int frame = 0; frame < 600 && Rewarded().Length == 0; frame++)
        {
            // Exactly one column is highlighted at each step; the last one seen before payment is
            // the one the spin stopped on.
            stoppedOn = Assert.Single(GachaManager.Inst.GachaColumns, c => c.isSelected);
            game.Do("wait 0.02");
        }

        GachaColumn won = Assert.Single(Rewarded());
        Assert.Same(stoppedOn, won);
        foreach (GachaColumn column in GachaManager.Inst.GachaColumns)
            Assert.Equal(column == won ? 1 : 0, (int)DataManager.PET_LEVELS[(int)PetOf(column)]);
    }

    [Fact]
    public void TheOneMoreSpinPaysASecondDifferentColumn()
    {
        // The five-second wait lets the first spin finish and pay one column.
        var game = TestGame.Start().Do("wait 3", "click Tab_BAG", "click OpenBox_BOX_WOOD", "click GachaSpin", "wait 5");
        GachaColumn first = Assert.Single(Rewarded());

        game.Do("click GachaSpinMore", "wait 5");

        GachaColumn[] won = Rewarded();
        // Two rewarded columns with the first still among them shows the second spin paid a
        // different column.
        Assert.Equal(2, won.Length);
        Assert.Contains(first, won);
        foreach (GachaColumn column in GachaManager.Inst.GachaColumns)
            Assert.Equal(won.Contains(column) ? 1 : 0, (int)DataManager.PET_LEVELS[(int)PetOf(column)]);
        // The extra spin is counted as one watched ad, and after use its button no longer shows.
        Assert.Equal(1, ObscuredPrefs.GetInt("WATCH_ADS_COUNT"));
        Assert.DoesNotContain("GachaSpinMore", game.Screen());
    }

    [Fact]
    public void OpeningWithNoBoxLeftIsNotOffered()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_BAG", "click OpenBox_BOX_WOOD", "click GachaSpin", "wait 5", "click GachaClose");

        // The only box has been spent, so the open button is not shown and a click on it is
        // refused without changing the count.
        Assert.DoesNotContain("OpenBox_BOX_WOOD", game.Screen());
        game.Do("click OpenBox_BOX_WOOD");
        Assert.Contains("error: no active button 'OpenBox_BOX_WOOD'", game.Output.ToString());
        Assert.Equal(0, Count(MaterialTypes.BOX_WOOD));
    }
}
