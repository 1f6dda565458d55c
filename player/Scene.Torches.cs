/*
 * Builds the torch part of the Game scene. It creates a TorchManager with eleven reward sprites
 * and a world-space prefab holding an icon and a text. It then places eleven purchase rows on tab
 * 3, each tied to one TorchType and added to the manager's column list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>"TorchManager", its "+n" prefab, and the torch tab: one row per TorchType, in enum order.</summary>
        static void BuildTorches(GameParts g)
        {
            var torches = Build.Obj("TorchManager").Add<TorchManager>();
            torches.RewardSprites = Build.Sprites("TorchReward", 11);

            GameObject prefab = Build.Prefab("TorchMatText");
            var matText = prefab.Add<TorchMatText>();
            matText.myRenderer = Build.SpriteObj("Icon", prefab.transform, -0.4f, 0, "torchmat");
            matText.myText = Build.WorldText("Text", prefab.transform, "", 0.3f, 0);
            torches.TorchMatText = prefab.transform;

            RectTransform tab = g.Tabs[3];
            // The fixed 11 has to match TorchType's member count, since each i is cast to a
            // TorchType and given its own row.
            for (int i = 0; i < 11; i++)
            {
                var type = (TorchType)i;
                // The slots form two columns of six: i / 6 picks x 0 or 540, and i % 6 steps down
                // from y 360 by 70. For example, i = 7 gives x 540 and y 290.
                RectTransform slot = Build.UI("Slot" + i, tab, i / 6 * 540, 360 - i % 6 * 70, 540, 70);
                var row = Build.UI("Torch_" + type, slot, 0, 0, 540, 70).Add<MainTorchColumn>();
                row.myType = type;
                row.NameText = Build.Text("NameText", row.transform, type.ToString(), 0, 35, 200, 35);
                row.LevelText = Build.Text("LevelText", row.transform, "", 0, 0, 150, 35);
                row.InfoText = Build.Text("InfoText", row.transform, "", 160, 0, 200, 35);
                row.CostText = Build.Text("CostText", row.transform, "", 380, 45, 150, 25);
                row.myButton = Build.Button("TorchButton_" + type, row.transform, row, nameof(MainTorchColumn.DoPurchase), null, 380, 3, 150, 40);
                row.ButtonImage = row.myButton.image;
                Build.Hold(row.myButton, row, nameof(MainTorchColumn.OnButtonPressing), nameof(MainTorchColumn.OnButtonUp));
                // Rows are added in value order, so list index k holds the row for TorchType k.
                torches.MainTorchColumnList.Add(row);
            }
        }
    }
}
