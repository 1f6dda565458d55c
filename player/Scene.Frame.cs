/*
 * Builds the camera, the scene managers, the canvas with the main screen, the five-tab bar, the
 * popups and the loading panel. It stores the shared parts in GameParts (canvas, main and top
 * areas, tabs, sub-button areas, popups, UIManager) for the later builders, so it must run before
 * them. The UI is laid out in 1080 x 1920 canvas units from the bottom-left corner. Children added
 * later under the same parent are drawn on top, which orders the main screen, popups, loading
 * panel and scene-change image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>
        /// The order sets each tab's index, which is both the argument its button passes and the
        /// TogglePanelTypes value of its panel.
        /// </summary>
        static readonly string[] TabNames = { "WEAPON", "PETS", "BAG", "TORCH", "BOOSTER" };

        /// <summary>The cameras, the pool, the canvas and the main screen that UIManager drives.</summary>
        static void BuildFrame(GameParts g)
        {
            // The world view is 11 units wide (x -0.5..10.5, GameManager.GetMinX/GetMaxX) on a 1080 x 1920 screen.
            GameObject cam = Build.Obj("Main Camera");
            // x 5 centres the view on -0.5 to 10.5, and z -10 puts the camera in front of the
            // world at z 0.
            cam.transform.position = new Vector3(5, 2.25f, -10);
            g.MainCamera = cam.Add<Camera>();
            // The orthographic size is half the view height: half of 11 units across, scaled by
            // the screen's aspect. On 1080 x 1920 that is 5.5 × 1920 / 1080 ≈ 9.78.
            g.MainCamera.orthographicSize = 11f / 2f * Screen.height / Screen.width;
            g.Pool = Build.Obj("PoolingManager").transform;
            Build.Obj("BackGround").Add<BackGroundManager>();
            Build.Obj("FPSDisplay").Add<FPSDisplay>();

            var colors = Build.Obj("ColorSaver").Add<ColorSaver>();
            colors.WhiteClear = new Color(1, 1, 1, 0);
            colors.ToggleEnableColor = new Color(1f, 0.8f, 0.2f, 1);
            colors.ToggleDisableColor = Color.gray;
            colors.HomeButtonEnableColor = Color.white;
            colors.MatNoneUse = Color.gray;
            colors.EnergyBallColorPack = new[] { Color.red, Color.yellow, Color.white };

            g.Canvas = Canvas(out g.UICamera);
            g.Main = Build.UI("Main", g.Canvas, 0, 0, 1080, 1920);
            // Top runs from y 1650 with a height of 270, ending at the 1920 top edge.
            g.Top = Build.UI("Top", g.Main, 0, 1650, 1080, 270);

            var ui = Build.Obj("UIManager").Add<UIManager>();
            g.UI = ui;
            // The bottom UI stays below the ground line (about 640 up), so that no block is hidden behind it.
            ui.DownPanelBGImage = Build.Image("DownPanelBGImage", g.Main, 0, 0, 1080, 630);
            ui.CoinImageTransform = Build.Image("CoinImage", g.Top, 40, 180, 60, 60, "coin").transform;
            ui.GoldText = Build.Text("GoldText", g.Top, "", 110, 180);
            ui.CoinTextPoolHead = Build.UI("CoinTextPoolHead", g.Top, 110, 180, 300, 60);
            // Ten pooled texts are made, all at the head's origin with the default 300 x 60 size.
            for (int i = 0; i < 10; i++) Build.Text("PooledText" + i, ui.CoinTextPoolHead).Add<PooledText>();

            // The panels of the five tabs, in a scroll view; each tab button passes its index.
            RectTransform scroll = Build.UI("Scroll", g.Main, 0, 100, 1080, 430);
            ui.Scroll = scroll.Add<ScrollRect>();
            g.Tabs = new RectTransform[TabNames.Length];
            ui.toggleGrids = new TogglePanels[TabNames.Length];
            // One RectTransform is stored both in GameParts and in UIManager.
            g.ToggleHead = ui.ToggleHead = Build.UI("ToggleHead", g.Main, 0, 0, 1080, 100);
            g.SubButtonHead = ui.SubButtonHead = Build.UI("SubButtonHead", g.Main, 0, 540, 1080, 80);
            g.SubButtons = new RectTransform[TabNames.Length];
            for (int i = 0; i < TabNames.Length; i++)
            {
                // All five panels sit at the same place in the scroll view.
                g.Tabs[i] = Build.UI(TabNames[i] + "Panel", scroll, 0, 0, 1080, 430);
                ui.toggleGrids[i] = g.Tabs[i].Add<TogglePanels>();
                ui.toggleGrids[i].myType = (TogglePanelTypes)i;
                // Tab buttons are 216 wide at x 216 × i, so five of them fill the 1080 width; i is
                // passed as SetMainToggle's argument.
                Button tab = Build.Button("Tab_" + TabNames[i], ui.ToggleHead, ui, nameof(UIManager.SetMainToggle), i, 216 * i, 0, 216, 100);
                // The icon is centred in the tab: 68 + 80 / 2 = 108, half of 216.
                Build.Image("Icon", tab.transform, 68, 10, 80, 80, "tab_" + TabNames[i]);
                g.SubButtons[i] = Build.UI("SubButtons_" + TabNames[i], ui.SubButtonHead, 0, 0, 1080, 80);
            }

            // Popups is added after Main, so every popup draws over the main screen.
            g.Popups = Build.UI("Popups", g.Canvas, 0, 0, 1080, 1920);
            ui.ButtonDisableSprite = Build.Sprite("button_disable");
            ui.ButtonEnableSprite = Build.Sprite("button_enable");
            ui.ButtonNonEquipSprite = Build.Sprite("button_nonequip");
            ui.ButtonOpenSprite = Build.Sprite("button_open");
            ui.ButtonGoldButton = Build.Sprite("button_gold");

            ui.RateUsPanel = Build.UI("RateUsPanel", g.Popups, 0, 0, 1080, 1920);
            ui.RateUsBGImage = Build.Image("RateUsBGImage", ui.RateUsPanel, 0, 0, 1080, 1920);
            ui.RateUsBox = Build.Image("RateUsBox", ui.RateUsPanel, 140, 700, 800, 500).rectTransform;
            Build.Text("RateUsText", ui.RateUsBox, "Do you like digging? Please rate us!", 50, 350, 700);
            Build.Button("RateUsOpen", ui.RateUsBox, ui, nameof(UIManager.OpenRateUs), null, 80, 50);
            // The stored false is the argument DoRateUs gets on "later"; QuitNo below calls
            // SetQuitPanel(false) the same way.
            Build.Button("RateUsLater", ui.RateUsBox, ui, nameof(UIManager.DoRateUs), false, 520, 50);

            ui.QuitPanel = Build.UI("QuitPanel", g.Popups, 0, 0, 1080, 1920);
            ui.QuitPanelBGImage = Build.Image("QuitPanelBGImage", ui.QuitPanel, 0, 0, 1080, 1920);
            ui.QuitPanelBox = Build.Image("QuitPanelBox", ui.QuitPanel, 140, 700, 800, 500).rectTransform;
            Build.Text("QuitText", ui.QuitPanelBox, "Quit the game?", 250, 350);
            Build.Button("QuitYes", ui.QuitPanelBox, ui, nameof(UIManager.OpenQuit), null, 80, 50);
            Build.Button("QuitNo", ui.QuitPanelBox, ui, nameof(UIManager.SetQuitPanel), false, 520, 50);

            RectTransform loading = Build.UI("LoadingPanel", g.Canvas, 0, 0, 1080, 1920);
            ui.loadingPanel = loading.Add<LoadingPanel>();
            ui.loadingPanel.myTransform = loading;
            // The panel's own Image is added to the panel object rather than to a child.
            ui.loadingPanel.myImage = loading.Add<Image>();
            ui.loadingPanel.LoadingImage = Build.Image("LoadingImage", loading, 440, 900, 200, 200);
            ui.loadingPanel.LoadingText = Build.Text("LoadingPanelText", loading, "", 390, 800);
            ui.loadingPanel.RandomSprites = Build.Sprites("loading", 3);

            // Added last under the canvas, so this black full-screen image draws above everything
            // else.
            ui.ChangeSceneImage = Build.Image("ChangeSceneImage", g.Canvas, 0, 0, 1080, 1920);
            ui.ChangeSceneImage.color = Color.black;
        }
    }
}
