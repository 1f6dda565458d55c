/*
 * Builds the booster tab rows, three buff icons and a free-EXP button, storing each in a
 * TempADSConnection field. The tab rows are 65 high and stacked 70 apart from y 360 down to y 10:
 * the potion count, two video rows and three potion rows. VideoColumn rows call a UIManager
 * method, while PotionColumn rows call DoPotion on their own column. BuffIcon returns an icon and
 * writes its countdown text through an out parameter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>The booster tab (potion count, free potions by video, buff potions), the buff icons with their
        /// countdowns and the free EXP button on the main screen, all handed to ADSManager by "TempADSConnection".</summary>
        static void BuildBoosters(GameParts g)
        {
            var connection = Build.Obj("TempADSConnection").Add<TempADSConnection>();
            // The tab is picked by casting TogglePanelTypes.BOOSTER to its index, not by a literal
            // as in BuildBag.
            RectTransform tab = g.Tabs[(int)TogglePanelTypes.BOOSTER];

            var potions = Build.UI("PotionColumn", tab, 40, 360, 1000, 65).Add<MainPotionColumns>();
            Build.Image("PotionIcon", potions.transform, 0, 0, 65, 65, "potion");
            Build.Text("PotionLabel", potions.transform, "POTIONS", 120, 5, 300, 55);
            potions.MatText = Build.Text("PotionCountText", potions.transform, "", 440, 5, 200, 55);
            connection.MainPotionColumn = potions;

            // The method name is passed through to the button's persistent listener, so each row
            // calls its own UIManager video method.
            connection.FreePotionColumn = VideoColumn(tab, "FreePotion", "FREE POTION x1", 290, g.UI, nameof(UIManager.ShowPotionVideo));
            connection.FreePotion3Column = VideoColumn(tab, "FreePotion3", "FREE POTION x3", 220, g.UI, nameof(UIManager.ShowPotion3Video));
            connection.RedColumn = PotionColumn(tab, "Red", PotionTypes.RED_POTION, "RED POTION: sword damage x2, 180 s", 150);
            connection.GreenColumn = PotionColumn(tab, "Green", PotionTypes.GREEN_POTION, "GREEN POTION: pet damage x2, 180 s", 80);
            connection.YellowColumn = PotionColumn(tab, "Yellow", PotionTypes.YELLOW_POTION, "YELLOW POTION: gold x2, 180 s", 10);

            // Icons stack 100 apart at y 1520, 1420 and 1320 on the main screen; each countdown
            // text is written straight into a connection field through the out parameter.
            connection.DamageBuffImage = BuffIcon(g.Main, "DamageBuffImage", 1520, out connection.RedLeftTimeText, "RedLeftTimeText");
            connection.PetBuffImage = BuffIcon(g.Main, "PetBuffImage", 1420, out connection.GreenLeftTimeText, "GreenLeftTimeText");
            connection.GoldBuffImage = BuffIcon(g.Main, "GoldBuffImage", 1320, out connection.YellowLeftTimeText, "YellowLeftTimeText");

            // Wired to UIManager.ShowEXPVideo with no argument, at the left of the main screen.
            Button exp = Build.Button("FreeEXPButton", g.Main, g.UI, nameof(UIManager.ShowEXPVideo), null, 20, 1180, 200, 100);
            Build.Text("FreeEXPText", exp.transform, "FREE EXP", 10, 20, 180);
            connection.FreeEXPButton = exp.transform;
        }

        /// <summary>A column whose button plays a video for free potions; its countdown locks it afterwards.</summary>
        static MainADSColumn VideoColumn(RectTransform tab, string name, string label, float y, UIManager ui, string method)
        {
            var column = Build.UI(name + "Column", tab, 40, y, 1000, 65).Add<MainADSColumn>();
            // Video rows set isShowAds and leave myType unset, while potion rows set myType and
            // leave isShowAds unset.
            column.isShowAds = true;
            Build.Text("NameText", column.transform, label, 0, 5, 500, 55);
            column.TimerText = Build.Text("TimerText", column.transform, "", 520, 5, 200, 55);
            // The button spans x 760 to 1000, the column's right edge.
            column.myButton = Build.Button(name + "Button", column.transform, ui, method, null, 760, 0, 240, 65);
            column.ButtonImage = column.myButton.image;
            // The video icon is a child of the button, so it moves and hides with it.
            column.VideoImage = Build.Image("VideoImage", column.myButton.transform, 10, 10, 45, 45, "video");
            return column;
        }

        /// <summary>A column whose button drinks one potion for a 180 s buff.</summary>
        static MainADSColumn PotionColumn(RectTransform tab, string name, PotionTypes type, string label, float y)
        {
            var column = Build.UI(name + "Column", tab, 40, y, 1000, 65).Add<MainADSColumn>();
            column.myType = type;
            Build.Text("NameText", column.transform, label, 0, 5, 500, 55);
            column.TimerText = Build.Text("TimerText", column.transform, "", 520, 5, 200, 55);
            column.PotionBox = Build.Image("PotionBox", column.transform, 660, 10, 45, 45, "potion").rectTransform;
            // The click target is the column itself, so each potion row calls DoPotion on its own
            // MainADSColumn.
            column.myButton = Build.Button(name + "PotionButton", column.transform, column, nameof(MainADSColumn.DoPotion), null, 760, 0, 240, 65);
            column.ButtonImage = column.myButton.image;
            return column;
        }

        /// <summary>A buff icon on the main screen with its seconds-left text.</summary>
        static Image BuffIcon(RectTransform main, string name, float y, out Text leftTime, string textName)
        {
            // The icon's sprite is named after the icon object, for example "GoldBuffImage".
            Image icon = Build.Image(name, main, 20, y, 80, 80, name);
            // The countdown sits at x 90, just right of the 80-wide icon.
            leftTime = Build.Text(textName, icon.transform, "", 90, 10, 120);
            return icon;
        }
    }
}
