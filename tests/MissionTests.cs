/*
 * Drives a fresh or restarted game through typed lines and checks the mission panel, the offline
 * gold reward and the tutorial hints. It compares them against the screen text, saved values,
 * heard sounds and analytics events. StartWith writes one saved value between a first start and a
 * restart, so the restarted game reads it as a returning player's progress. Results are read from
 * static managers right after the lines that caused them.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Missions, the offline reward on start, and the tutorial hints.</summary>
public class MissionTests
{
    /// <summary>A player who has played before: one value set in the saved file, then started again.</summary>
    static TestGame StartWith(string key, string value)
    {
        var game = TestGame.Start();
        // The value is written after the first start and saved before the restart, so the new game
        // loads it while starting.
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
        // The wait lets the loading screen hand over before any test reads the game.
        return game.Restart().Do("wait 3");
    }

    /// <summary>
    /// The quit time is saved as the DateTime binary form in text; for 30 this is the current
    /// moment less half an hour.
    /// </summary>
    static string QuitMinutesAgo(double minutes) => DateTime.Now.AddMinutes(-minutes).ToBinary().ToString();

    /// <summary>
    /// A new player holds one wooden box, so a single claim brings this to 2.
    /// </summary>
    static int WoodBoxes => DataManager.Materials[(int)MaterialTypes.BOX_WOOD];

    [Fact]
    public void BreakingBlocksUpToTheTargetLightsTheDotAndClaimingGivesABoxAndRaisesTheMission()
    {
        var game = StartWith("TOTAL_BREAK_BLOCK", "499");
        MissionManager missions = MissionManager.Inst;
        Assert.False(missions.DotImage.enabled);

        // With 499 saved, the three swipes across the block row need break only one block to reach
        // the 500 target; the asserts use the real count, which may be higher.
        game.Do("swipe 100 690 1000 690", "swipe 100 690 1000 690", "swipe 100 690 1000 690");
        int broken = missions.GetCurrent(MissionType.BREAK_BLOCK_ALL);
        Assert.True(broken >= 500);
        Assert.Equal(broken, ObscuredPrefs.GetInt("TOTAL_BREAK_BLOCK"));
        Assert.True(missions.DotImage.enabled);
        Assert.Contains("MissionClear", AudioSource.Heard);
        Assert.True(TutorialManager.Inst.Tutorial_4.gameObject.activeInHierarchy);

        game.Do("click MissionButton");
        Assert.False(missions.DotImage.enabled);
        Assert.False(TutorialManager.Inst.Tutorial_4.gameObject.activeInHierarchy);
        string screen = game.Screen();
        foreach (MissionColumn column in missions.MissionColumnsList) Assert.Contains(column.myMissionName, screen);
        // The progress text shows the broken count over the target, here at least 500 over 500.
        Assert.Contains($"BREAK_BLOCK_ALLColumn/ProgressText: ({broken} / 500)", screen);

        game.Do("click ClaimBREAK_BLOCK_ALL");
        Assert.Equal(2, WoodBoxes);
        Assert.Equal(1, ObscuredPrefs.GetInt("MISSION_LEVELS1"));
        // Claiming raises the mission a level: the target goes from 500 to 2000 and the column
        // shows LV.2.
        Assert.Equal(2000, missions.GetTarget(MissionType.BREAK_BLOCK_ALL));
        Assert.Contains($"BREAK_BLOCK_ALLColumn/ProgressText: ({broken} / 2000)", game.Screen());
        Assert.Contains("BREAK_BLOCK_ALLColumn/LevelText:  LV.2 ", game.Screen());
        Assert.Contains("블록깨기 미션: 1", UnityEngine.Analytics.Analytics.Events);

        game.Do("click MissionCloseButton");
        Assert.False(MissionManager.MissionPanelIsOn);
        Assert.False(missions.DotImage.enabled);
    }

    [Fact]
    public void AClaimIsRefusedBelowTarget()
    {
        // A new player has broken no blocks, so the claim button is inactive and the player
        // reports it instead of clicking.
        var game = TestGame.Start().Do("wait 3", "click MissionButton", "click ClaimBREAK_BLOCK_ALL");

        Assert.Contains("error: no active button 'ClaimBREAK_BLOCK_ALL'", game.Output.ToString());
        Assert.Equal(1, WoodBoxes);
        Assert.Equal(500, MissionManager.Inst.GetTarget(MissionType.BREAK_BLOCK_ALL));
    }

    [Fact]
    public void AQuitThirtyMinutesAgoGivesThePanelAndItsReward()
    {
        // Thirty minutes away shows 60.0K, which the plain reward button adds to the 10,000 a new
        // player starts with.
        var game = StartWith("SavedTime", QuitMinutesAgo(30));
        Assert.Contains("RewardCostText: 60.0K", game.Screen());

        game.Do("click RewardButton", "wait 1");
        Assert.Equal(10000 + 60000, (long)DataManager.GOLD);
        Assert.DoesNotContain("RewardButton", game.Screen());
    }

    [Fact]
    public void ALongAbsenceIsCappedAndTheVideoTriplesIt()
    {
        // Six hundred minutes still shows only 100.0K; the video button pays three times that,
        // 300,000, and counts one watched ad for the mission.
        var game = StartWith("SavedTime", QuitMinutesAgo(600));
        Assert.Contains("RewardCostText: 100.0K", game.Screen());

        game.Do("click RewardX3Button", "wait 1");
        Assert.Equal(10000 + 300000, (long)DataManager.GOLD);
        Assert.Equal(1, MissionManager.Inst.GetCurrent(MissionType.WATCH_ADS));
        Assert.DoesNotContain("RewardX3Button", game.Screen());
    }

    [Fact]
    public void AShortAbsenceOrNoSavedTimeGivesNoPanel()
    {
        // Two minutes away and a first start with no SavedTime both open no reward panel.
        Assert.DoesNotContain("RewardButton", StartWith("SavedTime", QuitMinutesAgo(2)).Screen());
        Assert.DoesNotContain("RewardButton", TestGame.Start().Do("wait 3").Screen());
    }

    [Fact]
    public void TheHintsTheJoinAsksForShowOnTheFirstScreen()
    {
        Assert.Contains("Tutorial_2Text: TAP TO UPGRADE!", TestGame.Start().Do("wait 3").Screen());

        // A saved USER_LEVEL of 4 brings the mission hint and lights the mission dot on the first
        // screen.
        string screen = StartWith("USER_LEVEL", "4").Screen();
        Assert.Contains("Tutorial_4Text: NEW MISSION REWARD!", screen);
        Assert.Contains("DotImage=dot", screen);
    }

    [Fact]
    public void TheFirstPressClearsTheSwipeHintForGood()
    {
        var game = TestGame.Start().Do("wait 3");
        Assert.True(StageManager.Inst.CurrentArchitecture.TutorialObject.gameObject.activeInHierarchy);

        // A short swipe low on the screen counts as the first press and hides the swipe hint.
        game.Do("swipe 500 1300 520 1300");
        Assert.False(StageManager.Inst.CurrentArchitecture.TutorialObject.gameObject.activeInHierarchy);
        Assert.True(TutorialManager.Inst.Clear_MainSwipe);

        // The cleared flag survives a quit and restart, so the hint stays hidden.
        game.Do("quit").Restart().Do("wait 3");
        Assert.True(TutorialManager.Inst.Clear_MainSwipe);
        Assert.False(StageManager.Inst.CurrentArchitecture.TutorialObject.gameObject.activeInHierarchy);
    }
}
