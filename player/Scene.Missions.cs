/*
 * Builds the mission UI, the welcome-back reward popup and the tutorial hints inside the GameParts
 * containers passed in. The main-screen mission button and the panel's close button both call
 * MissionManager.SetMissionPanel, one with true and one with false. One MissionColumn row per
 * MissionNames entry is created and added to MissionManager's list in enum order. The reward popup
 * is wired to DailyRewardManager's two reward methods and then hidden. Four pointing-hand hints go
 * to the TutorialManager held in g.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// MissionRow indexes this array with (int)MissionType, and BuildMissions loops over its
        /// length. Its order must therefore match MissionType, and its length sets how many rows
        /// get built.
        /// </summary>
        static readonly string[] MissionNames =
        {
            "Level Up", "Break Blocks", "Clear Stages", "Upgrade Swords", "Upgrade Torches",
            "Upgrade Dudes", "Buy Boxes", "Open Boxes", "Watch Videos", "Play Time",
        };

        /// <summary>The missions (button with its dot, panel with one column per MissionType), the offline reward
        /// panel and the tutorial hints.</summary>
        static void BuildMissions(GameParts g)
        {
            var missions = Build.Obj("MissionManager").Add<MissionManager>();
            missions.ButtonEnable = Build.Sprite("ButtonEnable");
            missions.ButtonDisable = Build.Sprite("ButtonDisable");
            // One box sprite per GachaBoxType, looked up by "Box" followed by the enum member's
            // name.
            missions.BoxSprites = Build.ForEach<GachaBoxType, Sprite>((t, i) => Build.Sprite("Box" + t));

            Button open = Build.Button("MissionButton", g.Main, missions, nameof(MissionManager.SetMissionPanel), true, 940, 1390, 120, 120);
            missions.DotImage = Build.Image("DotImage", open.transform, 90, 90, 40, 40, "dot");
            // The dot starts disabled, so the mission button shows no badge at first;
            // MissionManager keeps it in DotImage.
            missions.DotImage.enabled = false;

            // Built active, so every column has woken before the first join resets it; the join hides the panel.
            missions.BackgroundImage = Build.Image("MissionPanel", g.Popups, 0, 0, 1080, 1920, "blank");
            missions.MissionPanel = missions.BackgroundImage.transform;
            missions.PanelBox = Build.UI("MissionBox", missions.MissionPanel, 40, 160, 1000, 1600);
            Build.Text("MissionTitleText", missions.PanelBox, "MISSIONS", 350, 1500);
            Build.Button("MissionCloseButton", missions.PanelBox, missions, nameof(MissionManager.SetMissionPanel), false, 880, 1480, 100, 100);
            missions.GridHead = Build.UI("MissionGrid", missions.PanelBox, 0, 0, 1000, 1450);
            // Rows are 140 high but step down by 145 from y = 1300, leaving a gap of 5 between
            // them: row 0 sits at 1300 and row 9 at 1300 - 9 * 145 = -5.
            for (int i = 0; i < MissionNames.Length; i++)
                missions.MissionColumnsList.Add(MissionRow(missions.GridHead, (MissionType)i, 1300 - i * 145));

            var daily = Build.Obj("DailyRewardManager").Add<DailyRewardManager>();
            daily.BGImage = Build.Image("RewardPanel", g.Popups, 0, 0, 1080, 1920, "blank");
            daily.RewardPanel = daily.BGImage.transform;
            daily.RewardPanelBox = Build.UI("RewardBox", daily.RewardPanel, 140, 660, 800, 600);
            Build.Text("RewardTitleText", daily.RewardPanelBox, "WELCOME BACK! WHILE YOU WERE AWAY:", 50, 480, 700);
            daily.RewardCostText = Build.Text("RewardCostText", daily.RewardPanelBox, "", 250, 320);
            Build.Button("RewardButton", daily.RewardPanelBox, daily, nameof(DailyRewardManager.DoReward), null, 50, 50, 300, 120);
            Build.Button("RewardX3Button", daily.RewardPanelBox, daily, nameof(DailyRewardManager.DoRewardX3), null, 450, 50, 300, 120);
            // Unlike the mission panel, the reward panel is switched off right after building, so
            // it starts hidden.
            daily.RewardPanel.gameObject.SetActive(false);

            TutorialManager tutorial = g.Tutorial;
            // The weapon hint goes on the tab in g.Tabs picked by the WEAPON member's integer
            // value; the other hints sit on the top bar and main screen.
            tutorial.Tutorial_2 = Hint("Tutorial_2", g.Tabs[(int)TogglePanelTypes.WEAPON], "TAP TO UPGRADE!", 760, 340);
            tutorial.Tutorial_3 = Hint("Tutorial_3", g.Top, "LEVEL UP!", 400, 10);
            tutorial.Tutorial_4 = Hint("Tutorial_4", g.Main, "NEW MISSION REWARD!", 680, 1390);
            tutorial.Tutorial_5 = Hint("Tutorial_5", g.Main, "OPEN YOUR BOX!", 432, 110);
        }

        /// <summary>One mission row; its reward button is wired by MissionColumn itself.</summary>
        static MissionColumn MissionRow(RectTransform grid, MissionType type, float y)
        {
            // Each row is a UI rectangle the full grid width and 140 high, named after its
            // MissionType, with a MissionColumn on it.
            var column = Build.UI(type + "Column", grid, 0, y, 1000, 140).Add<MissionColumn>();
            column.myType = type;
            column.myMissionName = MissionNames[(int)type];
            column.NameText = Build.Text("NameText", column.transform, "", 20, 80, 400);
            column.LevelText = Build.Text("LevelText", column.transform, "", 420, 80, 150);
            column.InfoText = Build.Text("InfoText", column.transform, "", 20, 10, 500);
            column.ProgressText = Build.Text("ProgressText", column.transform, "", 520, 10, 250);
            column.ProgressImage = Build.Image("ProgressImage", column.transform, 20, 0, 750, 10, "progress");
            // A null target and method leave the click unwired here. The column keeps only the
            // button's image plus the reward icon and text placed inside it.
            Button claim = Build.Button("Claim" + type, column.transform, null, null, null, 800, 20, 180, 100);
            column.ButtonImage = claim.image;
            column.RewardImage = Build.Image("RewardImage", claim.transform, 10, 20, 60, 60);
            column.RewardText = Build.Text("RewardText", claim.transform, "", 80, 20, 90);
            return column;
        }

        /// <summary>A tutorial hint: a pointing hand with a line of text.</summary>
        static Transform Hint(string name, RectTransform parent, string text, float x, float y)
        {
            // The hand is what the method returns. The text is its child, offset 100 left and 60
            // down, so moving or hiding the hand carries the text along.
            Image hand = Build.Image(name, parent, x, y, 100, 100, "hand");
            Build.Text(name + "Text", hand.transform, text, -100, -60);
            return hand.transform;
        }
    }
}
