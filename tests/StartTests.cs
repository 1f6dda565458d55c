/*
 * Checks the loading output, the first screen after it, the tab panels, the handling of bad lines,
 * and what a restart keeps and a new start resets. Results are read from the player's printed
 * output and screen and from static game state.
 */
using Xunit;

/// <summary>The start: the loading screen hands over to Game, whose first screen shows the saved progress.</summary>
public class StartTests
{
    [Fact]
    public void LoadingHandsOverToTheFirstScreen()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        Assert.Contains("loading: 50%", game.Output.ToString());
        Assert.Contains("loading: COMPLETE!", game.Output.ToString());
        string screen = game.Screen();
        Assert.Contains("StageText: DIG-DIG-DIG\\nSTAGE 1", screen);
        // A new player starts with 10,000 gold on stage 1.
        Assert.Contains("GoldText: 10,000", screen);
        Assert.Contains("LV.1", screen);
        Assert.Contains("WeaponColumn_LEVEL_1/NameText: Wooden Sword", screen);
    }

    [Fact]
    public void EachTabOpensItsPanel()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        string[] rows = { "WeaponColumn_LEVEL_1", "PetPanelButton", "BoxRow_BOX_WOOD", "Torch_COIN", "FreePotionColumn" };
        string[] tabs = { "Tab_WEAPON", "Tab_PETS", "Tab_BAG", "Tab_TORCH", "Tab_BOOSTER" };
        // Tabs are clicked from last to first, so each click switches away from another panel; the
        // toggle index matches the tab's place in the array.
        for (int i = tabs.Length - 1; i >= 0; i--)
        {
            string screen = game.Do("click " + tabs[i]).Screen();
            Assert.Equal((TogglePanelTypes)i, UIManager.Inst.GetCurrentToggle());
            Assert.Contains(rows[i], screen);
            // The next tab's row must be absent; after the last tab this wraps to the weapon row.
            Assert.DoesNotContain(rows[(i + 1) % rows.Length], screen);
        }
    }

    [Fact]
    public void AWrongLineIsReportedAndTheGameGoesOn()
    {
        // Each bad line prints an error and the player keeps running until quit.
        TestGame game = TestGame.Start().Do("click nothing", "jump", "wait x");
        Assert.Contains("error: no active button 'nothing'", game.Output.ToString());
        Assert.Contains("error: unknown line 'jump'", game.Output.ToString());
        Assert.Contains("error: not a number", game.Output.ToString());
        Assert.False(game.Player.Ended);
        game.Do("quit");
        Assert.True(game.Player.Ended);
    }

    [Fact]
    public void ARestartResumesTheSavedStageAndGoldWithFreshState()
    {
        TestGame game = TestGame.Start().Do("wait 3");
        // The handler count is taken after one start, so a later new start must leave the same
        // count, not one more per game.
        int handlers = GameManager.OnJoinMain.GetInvocationList().Length;
        // The 500 is added to the starting 10,000, and a saved max stage of 4 resumes on stage 5.
        DataManager.SetGold(true, 500);
        DataManager.SaveMaxStage(4);
        game.Do("quit");

        TestGame again = game.Restart().Do("wait 3");
        Assert.Equal(10500, (long)DataManager.GOLD);
        Assert.Contains("STAGE 5", again.Screen());

        // A new player in the same process starts clean: no value and no handler of the earlier game is left.
        TestGame.Start().Do("wait 3");
        Assert.Equal(10000, (long)DataManager.GOLD);
        Assert.Equal(handlers, GameManager.OnJoinMain.GetInvocationList().Length);
    }
}
