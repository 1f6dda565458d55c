/*
 * Buys coin and stone torches in a started game and checks what they cost, what the torch tab
 * shows and what they pay. The coin torch raises the gold per broken block, and the stone torch
 * pays stone on a timer. The last test sets torch levels directly and reads TorchManager's gold,
 * reward and interval rules. Level reads DataManager.TORCH_LEVELS by torch type.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

/// <summary>The torch tab upgrades torches, which raise the gold per block and pay ores over time.</summary>
public class TorchTests
{
    static int Level(TorchType type) => DataManager.TORCH_LEVELS[(int)type];

    [Fact]
    public void BuyingTheCoinTorchSpendsGoldAndABrokenBlockPaysMore()
    {
        var game = TestGame.Start().Do("wait 3");
        DataManager.SetGold(true, 100000);
        // The coin torch's first level costs 90,000 of the 110,000 held.
        game.Do("click Tab_TORCH", "click TorchButton_COIN");

        Assert.Equal(10000L, (long)DataManager.GOLD);
        Assert.Equal(1, Level(TorchType.COIN));
        Assert.Equal(1, ObscuredPrefs.GetInt("TORCH_LEVELS0"));
        Assert.Contains("Torch_COIN/InfoText: 200/BLOCK", game.Screen());

        // Each block broken by these swipes within the next 2 s pays 200, so gold ends at 10,000
        // plus 200 per block.
        game.Do("swipe 100 690 980 690", "swipe 980 690 100 690", "swipe 100 690 980 690", "wait 2");
        int broken = ObscuredPrefs.GetInt("TOTAL_BREAK_BLOCK");
        Assert.True(broken > 0);
        Assert.Equal(10000L + 200 * broken, (long)DataManager.GOLD);
    }

    [Fact]
    public void ALevelOneStoneTorchPaysStoneAfterItsInterval()
    {
        var game = TestGame.Start().Do("wait 3");
        DataManager.GetMaterial(MaterialTypes.STONE, 1000);
        // The stone torch's first level costs exactly the 1,000 stone given.
        game.Do("click Tab_TORCH", "click TorchButton_STONE");

        Assert.Equal(1, Level(TorchType.STONE));
        Assert.Equal(0, (int)DataManager.Materials[(int)MaterialTypes.STONE]);
        Assert.Contains("Torch_STONE/InfoText: 50/30s", game.Screen());
        // Nothing comes at 29 s; by 31 s the first 50 has arrived.
        game.Do("wait 29");
        Assert.Equal(0, (int)DataManager.Materials[(int)MaterialTypes.STONE]);
        game.Do("wait 2");
        Assert.Equal(50, (int)DataManager.Materials[(int)MaterialTypes.STONE]);
        Assert.Contains("Ore_STONE/MatText: 50", game.Do("click Tab_BAG").Screen());
    }

    [Fact]
    public void AnUpgradeIsRefusedWithoutFunds()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_TORCH");
        // 999 stone is one short of the stone torch's 1,000, and 10,000 gold is short of the coin
        // torch, so both buttons are inactive.
        DataManager.GetMaterial(MaterialTypes.STONE, 999);

        game.Do("click TorchButton_COIN", "click TorchButton_STONE");

        Assert.Contains("error: no active button 'TorchButton_COIN'", game.Output.ToString());
        Assert.Contains("error: no active button 'TorchButton_STONE'", game.Output.ToString());
        Assert.Equal(10000L, (long)DataManager.GOLD);
        Assert.Equal(999, (int)DataManager.Materials[(int)MaterialTypes.STONE]);
        Assert.Equal(0, Level(TorchType.COIN));
        Assert.Equal(0, Level(TorchType.STONE));
    }

    [Fact]
    public void Rules()
    {
        TestGame.Start().Do("wait 3");
        TorchManager torches = TorchManager.Inst;

        // Gold per block by coin-torch level, 0 to 10; level 10 gives the same 100 as level 0.
        int[] gold = { 100, 200, 400, 600, 800, 1000, 2000, 3000, 4000, 5000, 100 };
        for (int level = 0; level <= 10; level++)
        {
            DataManager.TORCH_LEVELS[0] = level;
            Assert.Equal(gold[level], torches.GetGoldCount());
        }

        // At level 3 the stone torch pays 150, the snow torch 90 and the coin torch no ore.
        Assert.Equal(150, torches.GetRewardCount(TorchType.STONE, 3));
        Assert.Equal(90, torches.GetRewardCount(TorchType.SNOW, 3));
        Assert.Equal(0, torches.GetRewardCount(TorchType.COIN, 3));

        DataManager.TORCH_LEVELS[(int)TorchType.IRON] = 50;
        // The iron interval shortens with level, 25.1 s at level 50, and stays at 10 s by level
        // 300.
        Assert.Equal(25.1f, torches.GetMaxTime(TorchType.IRON), 3);
        DataManager.TORCH_LEVELS[(int)TorchType.IRON] = 300;
        Assert.Equal(10f, torches.GetMaxTime(TorchType.IRON));
    }
}
