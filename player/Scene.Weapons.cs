/*
 * Builds the weapon part of the Game scene in three steps. First, a WeaponDataBox gets one name,
 * unlock level and first upgrade cost per WeaponType. Next, a WeaponManager gets its sprites and a
 * wide grid on tab 0 holding one MainWeaponColumn per type. Last, a full-screen new-weapon popup
 * is made, whose OK button calls the manager's SetOffWeaponPanel. The per-type tables are read by
 * WeaponType value, so their lengths have to match the enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// Indexed by WeaponType value, with LEVEL_1 reading entry 0. The data box lambda reads
        /// WeaponNames[i], so this array needs one name per enum member, in enum order.
        /// </summary>
        static readonly string[] WeaponNames =
        {
            "Wooden Sword", "Stone Sword", "Copper Sword", "Bronze Sword", "Iron Sword", "Steel Sword", "Silver Sword",
            "Gold Sword", "Platinum Sword", "Ruby Sword", "Sapphire Sword", "Emerald Sword", "Topaz Sword", "Amethyst Sword",
            "Diamond Sword", "Crystal Sword", "Flame Sword", "Frost Sword", "Thunder Sword", "Shadow Sword", "Light Sword",
            "Dragon Sword", "Titan Sword", "Star Sword", "Legend Sword",
        };

        /// <summary>The user level (1-based, as shown) at which each weapon unlocks.</summary>
        static readonly int[] UnlockLevels = { 1, 2, 4, 6, 8, 10, 13, 16, 19, 22, 25, 28, 31, 35, 39, 43, 47, 51, 55, 60, 65, 70, 75, 80, 90 };

        /// <summary>The weapon data box, the weapon tab's columns and the new-weapon popup.</summary>
        static void BuildWeapons(GameParts g)
        {
            var data = Build.Obj("___WeaponDataBox").Add<WeaponDataBox>();
            data.WeaponInfos = Build.ForEach<WeaponType, WeaponInformations>((type, i) => new WeaponInformations { WeaponName = WeaponNames[i], myType = type });
            // The array is cloned, so writes the data box makes to its own array never reach the
            // static table; the int elements are copied outright.
            data.UnLockLevels = (int[])UnlockLevels.Clone();
            // A weapon's first upgrade costs a hundred times its base damage.
            data.CostDefaults = Build.ForEach<WeaponType, int>((type, i) => data.GetWeaponDefaultDamage(type) * 100);

            var weapons = Build.Obj("WeaponManager").Add<WeaponManager>();
            weapons.WeaponSprites = Build.ForEach<WeaponType, Sprite>((type, i) => Build.Sprite("sword_" + type));
            weapons.DisableSprite = Build.Sprite("disable");
            weapons.EnableSprite = Build.Sprite("enable");
            weapons.TopButtonDisableSprite = Build.Sprite("top_button_disable");
            weapons.BoxEnableSprite = Build.Sprite("box_enable");
            weapons.BoxDisableSprite = Build.Sprite("box_disable");
            weapons.MixButtonSprite = Build.Sprite("mix_button");
            weapons.UpgradeButtonEnableSprite = Build.Sprite("upgrade_enable");
            weapons.EquipButtonNonEquipSprite = Build.Sprite("equip_nonequip");
            weapons.EquipButtonEquipSprite = Build.Sprite("equip_equip");
            weapons.WeaponTapHead = g.Tabs[0];
            // The width is 276 * 25 = 6900, which fits the 25 columns placed at x = 276 * type.
            // The last one, LEVEL_25, starts at 6624 and its 260-wide box ends at 6884.
            weapons.WeaponGridRect = Build.UI("WeaponGrid", g.Tabs[0], 0, 0, 276 * 25, 430);
            weapons.WeaponObjectTransform = weapons.WeaponGridRect;
            // Enum.GetValues returns the members sorted by value, so index k of WeaponColumnsList
            // is the column for WeaponType k.
            foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
                weapons.WeaponColumnsList.Add(WeaponColumn(weapons.WeaponGridRect, type));

            // The panel spans the whole 1080 x 1920 canvas under Popups, so it covers the main
            // screen while shown.
            weapons.NewWeaponPanel = Build.UI("NewWeaponPanel", g.Popups, 0, 0, 1080, 1920);
            weapons.BackGroundImage = Build.Image("NewWeaponBackGround", weapons.NewWeaponPanel, 0, 0, 1080, 1920);
            // The title, sword image, name text and OK button are positioned relative to this 800
            // x 700 box.
            weapons.NewWeaponBox = Build.Image("NewWeaponBox", weapons.NewWeaponPanel, 140, 600, 800, 700).transform;
            Build.Text("NewWeaponTitle", weapons.NewWeaponBox, "NEW WEAPON!", 250, 600);
            weapons.NewWeaponSwordImage = Build.Image("NewWeaponSwordImage", weapons.NewWeaponBox, 300, 300, 200, 200);
            weapons.NewWeaponNameText = Build.Text("NewWeaponNameText", weapons.NewWeaponBox, "", 250, 200);
            Build.Button("NewWeaponOK", weapons.NewWeaponBox, weapons, nameof(WeaponManager.SetOffWeaponPanel), null, 300, 50);
        }

        /// <summary>One weapon row: tap the upgrade button to upgrade, hold it to repeat; the equip button is wired by
        /// the column itself.</summary>
        static MainWeaponColumn WeaponColumn(Transform grid, WeaponType type)
        {
            // Boxes are 260 wide on a 276 step, leaving 16 units between neighbours; y 10 and
            // height 410 keep each box inside the 430-high grid.
            Image box = Build.Image("WeaponColumn_" + type, grid, 276 * (int)type, 10, 260, 410, "box_enable");
            var column = box.Add<MainWeaponColumn>();
            column.myType = type;
            column.BoxImage = box;
            column.IconImage = Build.Image("Icon", box.transform, 80, 255, 100, 100, "sword_" + type);
            column.NameText = Build.Text("NameText", box.transform, "", 10, 365, 240, 40);
            column.LevelText = Build.Text("LevelText", box.transform, "", 10, 215, 240, 40);
            column.DamageText = Build.Text("DamageText", box.transform, "", 10, 175, 240, 40);
            column.UnlockText = Build.Text("UnlockText", box.transform, "", 10, 130, 240, 80);
            column.ButtonImage = Build.Image("ButtonImage", box.transform, 20, 10, 220, 80, "button_enable");
            column.myButton = Build.Button("Upgrade_" + type, box.transform, column, nameof(MainWeaponColumn.DoUpgrade), null, 20, 10, 220, 80);
            Build.Hold(column.myButton, column, nameof(MainWeaponColumn.OnButtonPressing), nameof(MainWeaponColumn.OnButtonUp));
            column.CostText = Build.Text("CostText", box.transform, "", 40, 95, 180, 40);
            // This button takes the same 220 x 80 rectangle at (20, 10) as ButtonImage and the
            // upgrade button, and it is created with no target or method.
            column.EquipButton = Build.Button("Equip_" + type, box.transform, null, null, null, 20, 10, 220, 80);
            Build.Text("EquipText", column.EquipButton.transform, "EQUIP", 20, 10, 180);
            return column;
        }
    }
}
