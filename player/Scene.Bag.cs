/*
 * Fills the bag tab and the popups layer with the bag UI, handing the built pieces to CoinManager
 * and to a new GachaManager. BuildBag reads the tab, the coin manager, the toggle head, the ore
 * sprites and the pet images from the shared GameParts, so all of these must be set before it
 * runs. It builds nine ore counts, then thirteen rows, then calls BuildGacha. BuildGacha makes a
 * full-screen panel with a box, five reward columns and three buttons wired to GachaManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>The bag tab (ore counts, the rows that buy a box with ores, the rows that open a box) and the
        /// gacha panel that a box opens.</summary>
        static void BuildBag(GameParts g)
        {
            // Index 2 is the BAG panel, since BuildFrame creates tabs in TabNames order.
            RectTransform tab = g.Tabs[2];
            CoinManager coins = g.CoinManager;
            // BuildFrame puts only the five tab buttons under ToggleHead, in tab order, so child 2
            // is the Tab_BAG button.
            coins.BoxToggle = g.ToggleHead.GetChild(2);

            // One count per ore, across the top of the tab.
            coins.MainMatColumns = new MatColumns[9];
            for (int i = 0; i < 9; i++)
            {
                var type = (MaterialTypes)i;
                // Columns are 120 wide and 120 apart at y 360; the last one, i = 8, starts at 960
                // and ends at 1080, the full canvas width.
                var column = Build.UI("Ore_" + type, tab, i * 120, 360, 120, 70).Add<MatColumns>();
                column.myType = type;
                column.MatImage = Build.Image("MatImage", column.transform, 40, 30, 40, 40);
                // MatSprites must hold at least nine sprites, or this index throws.
                column.MatImage.sprite = coins.MatSprites[i];
                column.MatText = Build.Text("MatText", column.transform, "0", 0, 0, 120, 30);
                coins.MainMatColumns[i] = column;
            }

            // Nine rows that turn an ore into a box, then the four box rows; each in its slot, as the
            // enable animation moves a row inside it. Their buttons are wired in MainMaterialColumn.
            coins.BoxColumns = new MainMaterialColumn[13];
            // Rows 0 to 8 buy a box with an ore and rows 9 to 12 open a box; the enum value of
            // each index names the row.
            for (int i = 0; i < 13; i++)
            {
                var type = (MaterialTypes)i;
                bool buy = i < 9;
                // Seven slots fill a column before the next one starts: i = 3 gives x 0, y 150,
                // and i = 9 gives x 540 (9 / 7 = 1) and y 200 (9 % 7 = 2, 300 - 100).
                RectTransform slot = Build.UI("Slot" + i, tab, i / 7 * 540, 300 - i % 7 * 50, 540, 50);
                // The row sits at 0,0 inside its slot, so moving the row leaves the slot's layout
                // position intact.
                var row = Build.UI((buy ? "BuyRow_" : "BoxRow_") + type, slot, 0, 0, 540, 50).Add<MainMaterialColumn>();
                row.myType = type;
                row.isBuyColumn = buy;
                // Buy rows cost 1000 ore, matching the label; box rows cost nothing.
                row.MyCost = buy ? 1000 : 0;
                Build.Text("Label", row.transform, buy ? "1,000 " + type + " > BOX" : type.ToString(), 0, 0, 300, 50);
                // Only box rows have a count text.
                if (!buy) row.CountText = Build.Text("CountText", row.transform, "", 300, 0, 80, 50);
                // The button spans x 380 to 530, inside the 540-wide row.
                row.myButton = Build.Button((buy ? "BuyBox_" : "OpenBox_") + type, row.transform, x: 380, w: 150, h: 45);
                row.ButtonImage = row.myButton.image;
                coins.BoxColumns[i] = row;
            }

            BuildGacha(g);
        }

        /// <summary>"GachaManager" and its panel: five columns, the spin, spin-more and close buttons.</summary>
        static void BuildGacha(GameParts g)
        {
            var gacha = Build.Obj("GachaManager").Add<GachaManager>();
            gacha.PetImagesHead = g.PetImagesHead;
            gacha.PetImagesList = g.PetImages;
            gacha.GachaBoxImages = Build.Sprites("GachaBox", 4);
            gacha.GachaDisableColor = Build.Sprite("GachaDisable");
            gacha.GachaEnableColor = Build.Sprite("GachaEnable");
            gacha.GachaGotColor = Build.Sprite("GachaGot");

            // A full-screen panel under Popups, so it covers the main screen when shown.
            RectTransform panel = Build.UI("GachaPanel", g.Popups, 0, 0, 1080, 1920);
            gacha.GachaPanel = panel;
            gacha.Gacha_BackGroundImage = Build.Image("Gacha_BackGroundImage", panel, 0, 0, 1080, 1920);
            RectTransform box = Build.UI("GachaBox", panel, 90, 560, 900, 800);
            gacha.GachaBox = box;
            gacha.GachaBoxImage = Build.Image("GachaBoxImage", box, 300, 550, 300, 250);

            gacha.GachaColumns = new GachaColumn[5];
            for (int i = 0; i < 5; i++)
            {
                // Columns are 160 wide and 178 apart: i = 4 starts at 722 and ends at 882, inside
                // the 900-wide box.
                Image image = Build.Image("GachaColumn" + i, box, 10 + i * 178, 250, 160, 260);
                var column = image.Add<GachaColumn>();
                column.myBoxImage = image;
                column.SelectedImage = Build.Image("SelectedImage", image.transform, 0, 0, 160, 260);
                column.LightImage = Build.Image("LightImage", image.transform, 0, 0, 160, 260);
                column.RewardHeads = new Transform[3];
                // The three reward heads share one position and size inside the column.
                column.RewardHeads[(int)GachaColumnType.GOLD] = Build.UI("GoldHead", image.transform, 0, 80, 160, 160);
                column.GoldImage = Build.Image("GoldImage", column.RewardHeads[0], 30, 30, 100, 100, "gold");
                column.RewardHeads[(int)GachaColumnType.JEWEL] = Build.UI("MatHead", image.transform, 0, 80, 160, 160);
                column.MatImage = Build.Image("MatImage", column.RewardHeads[1], 30, 30, 100, 100);
                column.RewardHeads[(int)GachaColumnType.PET] = Build.UI("PetHead", image.transform, 0, 80, 160, 160);
                column.PetTargetPosition = Build.UI("PetTargetPosition", column.RewardHeads[2], 80, 30, 10, 10);
                column.RewardText = Build.Text("RewardText", image.transform, "", 0, 10, 160, 60);
                gacha.GachaColumns[i] = column;
            }

            // Added after the box, so Unity UI draws the flash above the columns.
            gacha.GachaFlashImage = Build.Image("GachaFlashImage", panel, 0, 0, 1080, 1920);
            // The three buttons share one row at y 80, each 200 wide: spin-more at 128, spin at
            // 350, close at 572; none passes an argument.
            gacha.GachaButton = Build.Button("GachaSpin", box, gacha, nameof(GachaManager.DoSpin), null, 350, 80, 200, 100);
            // The cast holds because Build.Button creates every button on a RectTransform.
            gacha.GachaButtonTransform = (RectTransform)gacha.GachaButton.transform;
            gacha.GachaSpinMoreButtonTransform = (RectTransform)Build.Button("GachaSpinMore", box, gacha, nameof(GachaManager.DoOneMore), null, 128, 80, 200, 100).transform;
            gacha.GachaCloseButtonTransform = (RectTransform)Build.Button("GachaClose", box, gacha, nameof(GachaManager.DoClose), null, 572, 80, 200, 100).transform;
        }
    }
}
