/*
 * Builds the play area. This covers a StageDataBox with one StageInformation per BigBlockTypes
 * value, two floor prefabs, seven block layouts in three sets, and the physical block-group
 * prefab. A StageManager is wired to these and to the top bar's stage text and minimap. It then
 * adds side walls, clouds and a PlayerController with one sword per WeaponType, and calls
 * BuildLevel and BuildCoins, which fill LevelManager and CoinManager. BuildCoins stores its
 * manager on g, so anything that reads g.CoinManager must run after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>The stage: its data box, floors, block layouts and block group; the player's swords; the level
        /// bar and level-up box; the coins that fly to the gold and EXP counters.</summary>
        static void BuildStage(GameParts g)
        {
            var data = Build.Obj("___StageDataBox").Add<StageDataBox>();
            // Entry i is named "Mine i+1" and takes its sprites from block_i and block_top_i;
            // entry 0, for example, is "Mine 1" with block_0.
            data.BlocksLevelInfos = Build.ForEach<BigBlockTypes, StageInformation>((type, i) => new StageInformation
            {
                StageName = "Mine " + (i + 1),
                myBigBlockType = type,
                BlockSprites = Build.Sprite("block_" + i),
                BlockSpritesTop = Build.Sprite("block_top_" + i),
            });
            // Both floors come from Floor with identical contents; only their names differ.
            data.StageArchiOnStart = Floor("StageArchiOnStart").transform;
            data.StageArchitectures = Floor("StageArchitecture").transform;
            // Layouts for stages below 50, 50 to 149, and 150 on; '#' is a block, rows from the top.
            data.BlockFramesFirst = new[]
            {
                Blocks("BlocksFirstA", "########", "########", "########"),
                Blocks("BlocksFirstB", "..####..", ".######.", "########"),
                Blocks("BlocksFirstC", "###..###", "########", "########"),
            };
            data.BlockFramesSecond = new[]
            {
                Blocks("BlocksSecondA", "##########", "##########", "##########", "##########"),
                Blocks("BlocksSecondB", "...####...", "..######..", ".########.", "##########"),
            };
            data.BlockFramesLast = new[]
            {
                Blocks("BlocksLastA", "##########", "##########", "##########", "##########", "##########"),
                Blocks("BlocksLastB", "####..####", "##########", "##########", "##########", "##########"),
            };

            // The group is a dynamic body; angular drag 2 is set on the Rigidbody2D that Body
            // returns.
            GameObject group = Build.Prefab("BlockGroup");
            group.Add<BlockGroup>();
            Build.Body(group, RigidbodyType2D.Dynamic, 1f, 0.5f).angularDrag = 2f;

            var stage = Build.Obj("StageManager").Add<StageManager>();
            stage.BlockGroupObject = group.transform;
            stage.MainCamera = g.MainCamera.transform;
            stage.dataBox = data;
            stage.StageText = Build.Text("StageText", g.Top, "", 390, 60);
            // The minimap bar is 960 wide. Minimap_Image sits at its far end (x 960) and
            // MinimapCurrentRect at its start, carrying the player and meet icons 30 apart
            // vertically.
            RectTransform minimap = Build.Image("Minimap", g.Top, 60, 10, 960, 30).rectTransform;
            stage.Minimap_CurrentText = Build.Text("Minimap_CurrentText", minimap, "", 0, -40, 100);
            stage.Minimap_TargetText = Build.Text("Minimap_TargetText", minimap, "", 860, -40, 100);
            stage.Minimap_Image = Build.Image("Minimap_Image", minimap, 960, 0, 30, 30);
            stage.MinimapCurrentRect = Build.UI("MinimapCurrentRect", minimap, 0, 0, 30, 30);
            stage.PlayerImage = Build.Image("PlayerImage", stage.MinimapCurrentRect, 0, 0, 30, 30).rectTransform;
            stage.MeetImage = Build.Image("MeetImage", stage.MinimapCurrentRect, 0, 30, 30, 30).rectTransform;

            // Walls just off the left and right edges of the view; and clouds drifting over it.
            Build.Box(Build.Obj("LeftWall", null, 0, 0, Enums.LAYER_LEFTWALL), 1, 200).Add<SetWallPosition>().isLeft = true;
            // Only the left wall sets isLeft; the right wall keeps the component's default.
            Build.Box(Build.Obj("RightWall", null, 0, 0, Enums.LAYER_RIGHTWALL), 1, 200).Add<SetWallPosition>();
            // Two clouds, whose holders sit at x = 2 + 6 * i, that is 2 and 8, both at height 10.
            for (int i = 0; i < 2; i++)
                Build.SpriteObj("Cloud", Build.Obj("CloudHolder" + i, null, 2 + 6 * i, 10).transform, 0, 0, "cloud").Add<CloudHover>();

            var player = Build.Obj("PlayerController").Add<PlayerController>();
            // One sword per WeaponType, each passed its position so Sword can choose the trail
            // type.
            player.SwordRenderers = Build.ForEach<WeaponType, SwordObject>((type, i) => Sword(type, i));

            // The level and coin parts are built last, after StageManager and the player.
            BuildLevel(g);
            BuildCoins(g);
        }

        /// <summary>A floor: background, ground on layer 11, torches and the swipe hint. The ground's top is 5.5 below
        /// the floor's origin, so that after StageManager's camera reset it is at y = -1, where the game's own code
        /// puts it (the nova line, the witcher's hits, the pets' spawns).</summary>
        static GameObject Floor(string name)
        {
            GameObject floor = Build.Prefab(name);
            var arch = floor.Add<StageArchitecture>();
            SpriteRenderer background = Build.SpriteObj("BackGroundImage", floor.transform, 0, 0, "floor_background");
            // The ground object sits at y -6 and its 10-high box is shifted 4.5 down. Its top is
            // therefore at -6 - 4.5 + 5 = -5.5 from the floor's origin, the figure in the summary.
            GameObject ground = Build.Obj("GroundCollider", floor.transform, 0, -6f, Enums.LAYER_GROUND);
            // Thick and wide, so what falls onto it from far above still lands.
            Build.Box(ground, 40, 10, false, 0, -4.5f);
            arch.FloorText = Build.WorldText("FloorText", floor.transform, "", -4.5f, -6f);
            // Local helper: places a torch sprite 2.5 below the origin at x, with fire and spark
            // particles, a light child and the given type.
            Torch MakeTorch(string torchName, TorchType type, float x)
            {
                var torch = Build.SpriteObj(torchName, floor.transform, x, -2.5f, "torch").Add<Torch>();
                torch.myType = type;
                torch.myParticleSys = new[] { Build.Particles("Fire", torch.transform), Build.Particles("Sparks", torch.transform) };
                Build.SpriteObj("Light", torch.transform, 0, 0.3f, "torch_light").Add<LightHandler>();
                return torch;
            }
            arch.myTorches = new Torch[9];
            // The nine torches step by 1.1 from x -4.5 (-4.5, -3.4, … up to 4.3 for i = 8). Their
            // types are the TorchType values 2 to 10, cast from i + 2.
            for (int i = 0; i < 9; i++) arch.myTorches[i] = MakeTorch("Torch_" + (TorchType)(i + 2), (TorchType)(i + 2), -4.5f + 1.1f * i);
            arch.CoinTorches = new Torch[9];
            arch.EXPTorches = new Torch[9];
            // Coin and EXP torches reuse the same nine x positions, so each of those positions
            // holds three torches.
            for (int i = 0; i < 9; i++)
            {
                arch.CoinTorches[i] = MakeTorch("CoinTorch" + i, TorchType.COIN, -4.5f + 1.1f * i);
                arch.EXPTorches[i] = MakeTorch("EXPTorch" + i, TorchType.EXP, -4.5f + 1.1f * i);
            }
            // Renders keeps the background and a ground sprite placed at the ground collider's y
            // of -6.
            arch.Renders = new[] { background, Build.SpriteObj("Ground", floor.transform, 0, -6f, "floor_ground") };
            GameObject hint = Build.Obj("SwipeTutorial", floor.transform, 0, -1.5f);
            hint.Add<TrailRenderer>();
            arch.TutorialObject = hint.Add<SwipeTutorialObjects>();
            return floor;
        }

        /// <summary>A block layout: a BlockHead whose children are blocks on layer 10, one unit apart, the bottom row
        /// at the head's height. Each block has a "Body" (EnemyBody) holding its HP text.</summary>
        static Transform Blocks(string name, params string[] rows)
        {
            GameObject head = Build.Prefab(name);
            head.Add<BlockHead>();
            int n = 0;
            for (int r = 0; r < rows.Length; r++)
            {
                // y counts from the bottom: with three rows, row 0 gets y 2 and the last row y 0.
                int y = rows.Length - 1 - r;
                for (int c = 0; c < rows[r].Length; c++)
                {
                    if (rows[r][c] != '#') continue;
                    // x centres each row on the head; in an 8-wide row, columns 0 to 7 land at
                    // -3.5 to 3.5. n runs across the whole layout, so names go Block0, Block1, …
                    // in reading order.
                    GameObject block = Build.Obj("Block" + n++, head.transform, c - (rows[r].Length - 1) / 2f, y, Enums.LAYER_ENEMY);
                    Build.Box(block, 1, 1);
                    var enemy = block.Add<Enemy>();
                    // A block is a top block when it is in the first row or the cell above it is
                    // not '#'. In BlocksFirstB, the block at row 1, column 1 is a top block
                    // because row 0 has '.' there. Reading rows[r - 1][c] requires each row to be
                    // at least as long as the row below it.
                    enemy.isTop = r == 0 || rows[r - 1][c] != '#';
                    GameObject body = Build.Obj("Body", block.transform);
                    body.Add<SpriteRenderer>();
                    body.Add<EnemyBody>();
                    Build.WorldText("HP", body.transform);
                }
            }
            return head.transform;
        }

        /// <summary>The sword a swipe spawns: a trigger circle on a kinematic body, its look on "Body".</summary>
        static SwordObject Sword(WeaponType type, int index)
        {
            GameObject root = Build.Prefab("Sword_" + type, Enums.LAYER_PLAYER);
            Build.Body(root, RigidbodyType2D.Kinematic, 0);
            Build.Circle(root, 0.3f, true);
            var sword = root.Add<SwordObject>();
            sword.myType = type;
            // Every fifth weapon burns with a flame instead of leaving a trail.
            sword.myTrailType = index % 5 == 4 ? TrailObjectBodyType.ParticleSystem : TrailObjectBodyType.TrailRenderer;
            // With index % 5 == 4, the weapons at positions 4, 9, 14 … get a ParticleSystem body.
            // The rest get a TrailRenderer with a time of 0.2.
            GameObject body = Build.Obj("Body", root.transform);
            if (sword.myTrailType == TrailObjectBodyType.TrailRenderer) body.Add<TrailRenderer>().time = 0.2f;
            else body.Add<ParticleSystem>();
            sword.DespawnTime = 0.5f;
            return sword;
        }

        /// <summary>The level bar, the level-up button and box, and the reward coins that fall onto a wall on layer 18.</summary>
        static void BuildLevel(GameParts g)
        {
            var level = Build.Obj("LevelManager").Add<LevelManager>();
            level.LevelText = Build.Text("LevelText", g.Top, "", 40, 110, 150);
            level.FillProgress = Build.Image("FillProgress", g.Top, 200, 115, 600, 30, "exp_bar");
            // The bar starts empty, and the flash overlay on the same rectangle starts disabled.
            level.FillProgress.fillAmount = 0;
            level.FlashImage = Build.Image("FlashImage", g.Top, 200, 115, 600, 30);
            level.FlashImage.enabled = false;
            level.ButtonDisableSprite = Build.Sprite("levelup_disable");
            level.ButtonEnableSprite = Build.Sprite("levelup_enable");
            // The level-up button and the box's close button both call SetLevelUpPanel, with true
            // and false.
            level.LevelUpButton = Build.Button("LevelUpButton", g.Top, level, nameof(LevelManager.SetLevelUpPanel), true, 820, 100, 200, 60);
            level.LevelUpImage = Build.Image("LevelUpImage", level.LevelUpButton.transform, 0, 0, 200, 60, "levelup_icon");
            level.StandardCoinImage = Build.Sprite("coin_reward");
            level.DoubleCoinImage = Build.Sprite("coin_reward_double");

            level.LevelUpBox = Build.Image("LevelUpBox", g.Popups, 140, 600, 800, 700).rectTransform;
            level.LightImage = Build.Image("LightImage", level.LevelUpBox, 250, 350, 300, 300, "light").rectTransform;
            level.MoneyImage = Build.Image("MoneyImage", level.LevelUpBox, 300, 400, 200, 200, "money").rectTransform;
            Build.Text("LevelUpTitle", level.LevelUpBox, "LEVEL UP!", 300, 620);
            Button bonus = Build.Button("GetBonus", level.LevelUpBox, level, nameof(LevelManager.GetBonus), null, 80, 80, 300, 120);
            level.GetBonusText = Build.Text("GetBonusText", bonus.transform, "", 20, 30, 260);
            Button triple = Build.Button("GetDouble", level.LevelUpBox, level, nameof(LevelManager.GetDouble), null, 420, 80, 300, 120);
            level.GetDoubleText = Build.Text("GetDoubleText", triple.transform, "", 20, 30, 260);
            Build.Button("LevelUpClose", level.LevelUpBox, level, nameof(LevelManager.SetLevelUpPanel), false, 700, 600, 100, 100);

            level.PoolingRewardCoinHead = Build.UI("PoolingRewardCoinHead", g.Canvas, 0, 0, 1080, 1920);
            // Twenty pooled reward coins on LAYER_REWARDCOIN. Each has a static body and a circle
            // collider built disabled, so it takes no part in collisions until something enables
            // it.
            for (int i = 0; i < 20; i++)
            {
                RectTransform rect = Build.UI("RewardCoin" + i, level.PoolingRewardCoinHead, 0, 0, 60, 60);
                rect.gameObject.layer = Enums.LAYER_REWARDCOIN;
                rect.Add<Image>();
                Build.Body(rect.gameObject, RigidbodyType2D.Static);
                Build.Circle(rect.gameObject, 30).enabled = false;
                rect.Add<Coin>().myType = CoinType.REWARD;
            }
            // The wall's box is 1080 by 40 and offset by half its size, (540, 20).
            RectTransform wall = Build.UI("RewardWall", g.Canvas, 0, 260, 1080, 40);
            wall.gameObject.layer = Enums.LAYER_REWARDWALL;
            Build.Box(wall.gameObject, 1080, 40, false, 540, 20);
        }

        /// <summary>CoinManager's coins, ore icons and hover marks; the bag part adds its rows.</summary>
        static void BuildCoins(GameParts g)
        {
            // The manager is kept on g as well as in the local variable, so later builders can
            // reach it through GameParts.
            var coins = g.CoinManager = Build.Obj("CoinManager").Add<CoinManager>();
            coins.UICamera = g.UICamera;
            // The cast throws unless UIManager's CoinImageTransform is a RectTransform.
            coins.CoinImage = (RectTransform)g.UI.CoinImageTransform;
            coins.EXPEndPos = Build.UI("EXPEndPos", g.Top, 500, 130, 10, 10);
            coins.CoinSprite = Build.Sprite("coin");
            coins.MatSprites = Build.ForEach<MaterialTypes, Sprite>((type, i) => Build.Sprite("mat_" + type));
            coins.CoinImagesHead = Build.UI("CoinImagesHead", g.Canvas, 0, 0, 1080, 1920);
            // As many coins as the largest layout has blocks, so a swipe that breaks them all pays for each.
            for (int i = 0; i < 50; i++) Build.Image("Coin" + i, coins.CoinImagesHead, 0, 0, 50, 50, "coin").Add<Coin>().myType = CoinType.NORMAL;
            coins.EXPImagesHead = Build.UI("EXPImagesHead", g.Canvas, 0, 0, 1080, 1920);
            // Only ten EXP coins are pooled, against fifty gold coins.
            for (int i = 0; i < 10; i++) Build.Image("EXPCoin" + i, coins.EXPImagesHead, 0, 0, 50, 50, "exp").Add<Coin>().myType = CoinType.EXP;

            // The MatText prefab carries an empty SpriteRenderer child named IconSpriteRenderer.
            GameObject matText = Build.Prefab("MatText");
            matText.Add<MatText>();
            Build.SpriteObj("IconSpriteRenderer", matText.transform);
            coins.MatTextObj = matText.transform;

            var hovers = new List<Transform>();
            foreach (MaterialTypes type in Enum.GetValues(typeof(MaterialTypes)))
            {
                // STONE and every value from BOX_WOOD on are skipped. MatHoverObject is therefore
                // shorter than MatSprites, and each position in it is shifted from its enum value
                // by the number of skipped types before it.
                if (type == MaterialTypes.STONE || type >= MaterialTypes.BOX_WOOD) continue;
                GameObject hover = Build.Prefab("MatHover_" + type);
                hover.Add<SpriteRenderer>().sprite = Build.Sprite("hover_" + type);
                hover.Add<MatHoverObject>();
                hovers.Add(hover.transform);
            }
            coins.MatHoverObject = hovers.ToArray();
        }
    }
}
