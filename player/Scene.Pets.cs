/*
 * Builds the pet system in code. This covers a PetDataBox with one PetInformations per
 * PetTypeIndex value, an on-screen icon per pet, a PET prefab per pet, and the pet information
 * panel with one tab per pet. It also builds the column prefab for the owned-pets row and the
 * missile prefabs. PetInfo derives every stat from the type's position, and the two per-kind
 * tables below give each run of three consecutive types its attack and skill. PetManager's prefabs
 * are built from the data box's entries, so the data box must be filled first. The panel's buttons
 * reach PetManager through method names given as strings.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        // One entry per kind of pet (each PetTypeIndex kind has three tiers), in enum order.
        static readonly PetAttackType[] PetKindAttacks =
        {
            PetAttackType.MELEE, PetAttackType.MAGICBALL, PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.ARROW,
            PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.FAIRY,
            PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.MELEE,
            PetAttackType.MELEE, PetAttackType.PREIST, PetAttackType.MELEE, PetAttackType.MELEE, PetAttackType.MELEE,
            PetAttackType.WITCHER,
        };

        /// <summary>
        /// Read the same way as PetKindAttacks, with kind = index / 3, so it must keep the same 21
        /// entries in the same order. Only PetPrefab reads it, to set each PET's skill and to
        /// decide which particles the pet carries.
        /// </summary>
        static readonly PetSkillType[] PetKindSkills =
        {
            PetSkillType.NONE, PetSkillType.NONE, PetSkillType.NONE, PetSkillType.CRITICAL, PetSkillType.NONE,
            PetSkillType.BOMB, PetSkillType.BOOSTER, PetSkillType.NINJA, PetSkillType.NOVA, PetSkillType.NONE,
            PetSkillType.SAMURAI, PetSkillType.BOOSTER, PetSkillType.BABARIAN_TORNADO, PetSkillType.BOMB, PetSkillType.NOVA,
            PetSkillType.CRITICAL, PetSkillType.NONE, PetSkillType.NONE, PetSkillType.BOMB, PetSkillType.KING,
            PetSkillType.NONE,
        };

        /// <summary>The pets: their data box, the pet panel and tab, the PET and missile prefabs, the pet icons.</summary>
        static void BuildPets(GameParts g)
        {
            // The data box is filled before PetManager is built, because the PET prefabs below are
            // made from dataBox.PetInfos by position.
            var dataBox = Build.Obj("___PetDataBox").Add<PetDataBox>();
            dataBox.PetInfos = Build.ForEach<PetTypeIndex, PetInformations>((type, i) => PetInfo(type, i));

            g.PetImagesHead = Build.UI("PetImagesHead", g.Canvas);
            // Icons come from walking the enum's values, so g.PetImages ends up with one icon per
            // pet type, in the order of those values.
            foreach (PetTypeIndex type in System.Enum.GetValues(typeof(PetTypeIndex)))
            {
                var icon = Build.UI("PetIcon_" + type, g.PetImagesHead).Add<Pets_ONUI>();
                icon.myType = type;
                PetHead(icon.transform, type);
                g.PetImages.Add(icon);
            }

            var pm = Build.Obj("PetManager").Add<PetManager>();
            // Slot i of PetTransforms is built from PetInfos[i], so both arrays share the ForEach
            // order.
            pm.PetTransforms = Build.ForEach<PetTypeIndex, Transform>((type, i) => PetPrefab(dataBox.PetInfos[i]));
            // Eight fixed colours for skill names, stored in this order.
            pm.SkillNameColors = new[]
            {
                Color.red, new Color(1, 0.5f, 0), new Color(0, 1, 1), Color.yellow,
                Color.gray, new Color(0, 0.5f, 1), new Color(0, 1, 0), new Color(1, 0.8f, 0),
            };

            // The pet panel: the top box and one tab per pet.
            RectTransform panel = Build.UI("PetInfoPanel", g.Popups, 0, 0, 1080, 1920);
            pm.InfoPanel = panel;
            pm.Info_BackGroundImage = Build.Image("PetInfoBackGround", panel, 0, 0, 1080, 1920);
            RectTransform box = Build.UI("PetPanelBox", panel, 40, 160, 1000, 1600);
            pm.PanelBoxImage = box;
            // This button and the ones below name PetManager's methods as strings, so those
            // strings must follow any rename of the methods. The close button passes false here;
            // the tab's open button passes true.
            Build.Button("PetPanelCloseButton", box, pm, "SetInformationPanel", false, 880, 1500, 100, 100);

            RectTransform top = Build.UI("PetTopBox", box, 0, 1000, 1000, 480);
            pm.TopBoxTransform = top;
            pm.TopLevelText = Build.Text("PetTopLevelText", top, "", 20, 400);
            pm.TopNameText = Build.Text("PetTopNameText", top, "", 340, 400);
            pm.TopIconHeadImage = Build.Image("PetTopHead", top, 20, 180);
            pm.TopIconFaceImage = Build.Image("PetTopFace", pm.TopIconHeadImage.transform);
            pm.SkillNameText = Build.Text("PetSkillNameText", top, "", 20, 100);
            pm.BeforeLevelText = Build.Text("PetBeforeLevelText", top, "", 340, 320);
            pm.BeforeDmgText = Build.Text("PetBeforeDmgText", top, "", 340, 260);
            pm.BeforeSpdText = Build.Text("PetBeforeSpdText", top, "", 340, 200);
            pm.AfterLevelText = Build.Text("PetAfterLevelText", top, "", 660, 320);
            pm.AfterDmgText = Build.Text("PetAfterDmgText", top, "", 660, 260);
            pm.AfterSpdText = Build.Text("PetAfterSpdText", top, "", 660, 200);
            // The upgrade button and the mix button below are built on exactly the same rectangle
            // inside the top box.
            Button upgrade = Build.Button("PetUpgradeButton", top, pm, "DoUpgrade", null, 600, 20, 360, 140);
            pm.TopUpgradeButtonImage = upgrade.image;
            pm.TopCostText = Build.Text("PetTopCostText", upgrade.transform);
            Button mix = Build.Button("PetMixButton", top, pm, "DoMix", null, 600, 20, 360, 140);
            pm.TopMixButtonImage = mix.image;
            pm.TopMatImage = Build.Image("PetTopMatImage", mix.transform);
            pm.TopMatText = Build.Text("PetTopMatText", mix.transform);

            RectTransform tabs = Build.UI("PetTabs", box, 0, 0, 1000, 980);
            // One PetTapColumn per pet type, appended to PetManager's list in ForEach order.
            pm.PetTapColumnsList.AddRange(Build.ForEach<PetTypeIndex, PetTapColumn>((type, i) => PetTab(tabs, type)));

            // The pet tab: the sub-button that opens the panel, and the row the owned pets' columns go in.
            Button open = Build.Button("PetPanelButton", g.SubButtons[1], pm, "SetInformationPanel", true, 0, 0, 200, 80);
            pm.PetPanelTapImage = Build.Image("PetPanelTapImage", open.transform, 0, 0, 80, 80, "plus").transform;
            pm.SubButtonHead = g.SubButtonHead;
            // The row is built zero wide. The grid lays out 256 by 420 cells, the same size as the
            // column prefab, 20 apart, and an AutoGridSizing sits beside it.
            RectTransform columnHead = Build.UI("PetColumnHead", g.Tabs[1], 0, 0, 0, 420);
            var grid = columnHead.Add<GridLayoutGroup>();
            grid.cellSize = new Vector2(256, 420);
            grid.spacing = new Vector2(20, 0);
            columnHead.Add<AutoGridSizing>();
            pm.ColumnHead = columnHead;
            // The column prefab is built once and kept as ColumnObject, not placed under
            // ColumnHead.
            pm.ColumnObject = PetColumnPrefab();

            var missiles = Build.Obj("MissileAndSkillManager").Add<MissileAndSkillManager>();
            // Each missile prefab gets its own speed; the three witcher missiles are given 0.
            missiles.MagicianBlueMissile = MissilePrefab(MissileType.MAGICIAN_1, 8);
            missiles.MagicianGreenMissile = MissilePrefab(MissileType.MAGICIAN_2, 8);
            missiles.MagicianRedMissile = MissilePrefab(MissileType.MAGICIAN_3, 8);
            missiles.ArrowMissile = MissilePrefab(MissileType.ARROW, 12);
            missiles.FairyMissile_1 = MissilePrefab(MissileType.FAIRY_1, 6);
            missiles.FairyMissile_2 = MissilePrefab(MissileType.FAIRY_2, 6);
            missiles.FairyMissile_3 = MissilePrefab(MissileType.FAIRY_3, 6);
            missiles.PreistMissile_1 = MissilePrefab(MissileType.PREIST_1, 8);
            missiles.PreistMissile_2 = MissilePrefab(MissileType.PREIST_2, 8);
            missiles.PreistMissile_3 = MissilePrefab(MissileType.PREIST_3, 8);
            missiles.WitcherMissile_1 = MissilePrefab(MissileType.WITCHER_1, 0);
            missiles.WitcherMissile_2 = MissilePrefab(MissileType.WITCHER_2, 0);
            missiles.WitcherMissile_3 = MissilePrefab(MissileType.WITCHER_3, 0);
            missiles.NinJaMissile = MissilePrefab(MissileType.NINJA, 10);
            missiles.SamuraiMissile = MissilePrefab(MissileType.SAMURAI, 6);
        }

        /// <summary>Kind k (0..20) and tier t (0..2) of a pet: the star level rises with both, the ore with the kind,
        /// the damage along the enum; ranged pets hit from further and more slowly.</summary>
        static PetInformations PetInfo(PetTypeIndex type, int i)
        {
            // Worked example for i = 22: kind = 7 and tier = 1. The attack comes from
            // PetKindAttacks[7], star = 7 / 7 + 1 = 2, MixMatType = 7 * 9 / 21 = 3, MixMatCount =
            // 500 * 3 = 1500, and DamageDefault = 10 * 23 = 230.
            int kind = i / 3, tier = i % 3;
            bool melee = PetKindAttacks[kind] == PetAttackType.MELEE;
            // Integer division sorts kinds 0-6, 7-13 and 14-20 into base stars 0, 1 and 2. Adding
            // tier 0-2 gives star values from 0 to 4.
            var star = (StarLevel)(kind / 7 + tier);
            return new PetInformations
            {
                PetName = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(type.ToString().Replace('_', ' ').ToLowerInvariant()),
                myType = type,
                myStarLevel = star,
                MixMatType = (MaterialTypes)(kind * 9 / 21),
                MixMatCount = 500 * ((int)star + 1),
                DamageDefault = 10 * (i + 1),
                SkillCoolTimeDefault = 10,
                AtkSpeedDefault = melee ? 1f : 1.5f,
                MovSpeedDefault = 2,
                AttackRange = melee ? 1f : 4f,
            };
        }

        /// <summary>A pet's icon: "Head" with its "Face", as Pets_ONUI and PetTapColumn find them.</summary>
        static void PetHead(Transform parent, PetTypeIndex type)
        {
            // The sprites are looked up by "PetHead_" and "PetFace_" plus the member name. The
            // Face is a child of the Head, placed 10 up.
            Image head = Build.Image("Head", parent, 0, 0, 100, 100, "PetHead_" + type);
            Build.Image("Face", head.transform, 0, 10, 60, 40, "PetFace_" + type);
        }

        static PetTapColumn PetTab(Transform parent, PetTypeIndex type)
        {
            Image boxImage = Build.Image("PetTab_" + type, parent, 0, 0, 130, 130);
            var tab = boxImage.Add<PetTapColumn>();
            tab.myType = type;
            tab.BoxImage = boxImage;
            tab.CanMakeImage = Build.Image("CanMakeImage", boxImage.transform, 0, 0, 30, 30, "canmake");
            tab.NameText = Build.Text("NameText", boxImage.transform);
            tab.LevelText = Build.Text("LevelText", boxImage.transform);
            PetHead(boxImage.transform, type);
            // ButtonReal is created with no target or method. As the tab's last child, it is drawn
            // over the picture and texts.
            Build.Button("ButtonReal", boxImage.transform);
            return tab;
        }

        /// <summary>A PET prefab: the body with its animator and sprites, a body for physics and a collider under its
        /// feet; booster and tornado pets carry their particles.</summary>
        static Transform PetPrefab(PetInformations info)
        {
            // Kind comes from the enum's integer value here, while PetInfo uses the ForEach
            // position. The two agree only while PetTypeIndex values run 0, 1, 2 … in declaration
            // order.
            int kind = (int)info.myType / 3;
            GameObject go = Build.Prefab("PET_" + info.myType);
            var pet = go.Add<PET>();
            pet.myType = info.myType;
            pet.myStarLevel = info.myStarLevel;
            pet.myAttackType = PetKindAttacks[kind];
            pet.mySkillType = PetKindSkills[kind];
            // The body is Dynamic, so physics moves and drops the pet onto the ground collider.
            Build.Body(go, RigidbodyType2D.Dynamic, 1f, 1f);
            Build.Circle(go, 0.3f, false, 0, 0.3f);
            SpriteRenderer body = Build.SpriteObj("Body", go.transform, 0, 0, "PetBody_" + info.myType);
            body.Add<Animator>();
            SpriteRenderer face = Build.SpriteObj("Face", body.transform, 0, 0.5f, "PetFace_" + info.myType);
            // SpriteObj already placed the face at y 0.5. This line sets the position again to add
            // a small -0.005 z offset from the body.
            face.transform.localPosition = new Vector3(0, 0.5f, -0.005f);
            // Only BOOSTER and BABARIAN_TORNADO pets get particle objects; every other pet leaves
            // these fields unset.
            if (pet.mySkillType == PetSkillType.BOOSTER) pet.myBuffParticle = Build.Particles("BuffParticle", go.transform);
            if (pet.mySkillType == PetSkillType.BABARIAN_TORNADO)
                pet.myTornadoParticles = new[] { Build.Particles("TornadoParticle1", go.transform), Build.Particles("TornadoParticle2", go.transform) };
            return go.transform;
        }

        /// <summary>The pet tab's column (MainPetColumn), with its upgrade button wired for tap and hold.</summary>
        static Transform PetColumnPrefab()
        {
            RectTransform rect = Build.UI("PetColumn", null, 0, 0, 256, 420);
            // Built with no parent and flagged as a prefab.
            rect.gameObject.IsPrefab = true;
            var column = rect.Add<MainPetColumn>();
            column.NameText = Build.Text("PetNameText", rect, "", 0, 375, 256, 40);
            column.LevelText = Build.Text("PetLevelText", rect, "", 0, 335, 256, 40);
            column.StarsTransform = new RectTransform[5];
            // The five 40-wide stars start at x 20 and step by 44: 20, 64, 108, 152, 196. The last
            // one ends at 236, inside the 256-wide column.
            for (int i = 0; i < 5; i++) column.StarsTransform[i] = Build.Image("Star" + i, rect, 20 + 44 * i, 290, 40, 40, "star").rectTransform;
            column.HeadImage = Build.Image("Head", rect, 78, 180);
            column.FaceImage = Build.Image("Face", column.HeadImage.transform);
            column.DamageText = Build.Text("PetDamageText", rect, "", 0, 130, 256, 40);
            column.ButtonImage = Build.Image("ButtonBox", rect, 0, 0, 256, 120, "button");
            column.CostText = Build.Text("PetCostText", column.ButtonImage.transform, "", 0, 40, 256);
            // The button covers the same 256 by 120 area as ButtonBox. ButtonImage is the separate
            // box image, and the button, built after it, is drawn on top.
            column.myButton = Build.Button("PetColumnButton", rect, column, "DoUpgrade", null, 0, 0, 256, 120);
            // Besides the tap that calls DoUpgrade, Hold ties OnButtonPressing and OnButtonUp to
            // the same button.
            Build.Hold(column.myButton, column, "OnButtonPressing", "OnButtonUp");
            return rect;
        }

        /// <summary>A missile prefab: its type and speed, a trigger collider and a body that gravity leaves alone.</summary>
        static Transform MissilePrefab(MissileType type, float speed)
        {
            GameObject go = Build.Prefab("Missile_" + type);
            var missile = go.Add<Missile>();
            missile.myType = type;
            missile.mySpeed = speed;
            // A kinematic body is not moved by forces, so the missile's own speed must carry it.
            // The trigger circle reports overlaps without pushing anything.
            Build.Body(go, RigidbodyType2D.Kinematic, 0f);
            Build.Circle(go, 0.2f, true);
            return go.transform;
        }
    }
}
