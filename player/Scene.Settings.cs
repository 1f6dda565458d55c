/*
 * Builds the settings panel and the remove-ads panel. The gear button on the main screen and the
 * panel's close button both call SettingManager.SetSettingPanel, with true and false.
 * SettingManager keeps the images of the two sound buttons alongside the On and Off sprites it
 * receives. The no-ads button and panel are stored on a TempInappConnection object, but their
 * open, buy and close buttons call UIManager methods through g.UI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>The settings panel with its gear button, and the no-ads panel with its pulsing main-screen button,
        /// handed to InappManager by "TempInappConnection".</summary>
        static void BuildSettings(GameParts g)
        {
            var settings = Build.Obj("SettingManager").Add<SettingManager>();
            settings.OnSprite = Build.Sprite("SoundOn");
            settings.OffSprite = Build.Sprite("SoundOff");
            Build.Button("SettingButton", g.Main, settings, nameof(SettingManager.SetSettingPanel), true, 940, 1520, 120, 120);

            settings.SettingPanelBGImage = Build.Image("SettingPanel", g.Popups, 0, 0, 1080, 1920, "blank");
            settings.SettingPanel = settings.SettingPanelBGImage.transform;
            settings.SettingPanelBox = Build.UI("SettingBox", settings.SettingPanel, 140, 460, 800, 1000);
            Transform box = settings.SettingPanelBox;
            Build.Text("SettingTitleText", box, "SETTINGS", 250, 900);
            Build.Button("SettingCloseButton", box, settings, nameof(SettingManager.SetSettingPanel), false, 680, 880, 100, 100);
            // The BGM and SFX buttons are the only settings buttons whose images SettingManager
            // keeps; the rate, Facebook and restore buttons are only wired to their methods.
            settings.BGMImage = Build.Button("BGMButton", box, settings, nameof(SettingManager.SetBGMMute), null, 100, 700, 250, 150).image;
            settings.SFXImage = Build.Button("SFXButton", box, settings, nameof(SettingManager.SetSFXMute), null, 450, 700, 250, 150).image;
            Build.Button("RateUsButton", box, settings, nameof(SettingManager.SetRateUs), null, 100, 500, 250, 150);
            Build.Button("FacebookButton", box, settings, nameof(SettingManager.SetFB), null, 450, 500, 250, 150);
            Build.Button("RestoreButton", box, settings, nameof(SettingManager.SetRestore), null, 275, 300, 250, 150);
            settings.FontText = Build.Text("FontText", box, "Font: placeholder", 100, 120, 600);
            settings.CopyRightText = Build.Text("CopyRightText", box, "(c) The studio", 100, 50, 600);

            var connection = Build.Obj("TempInappConnection").Add<TempInappConnection>();
            // The open button targets g.UI, not the connection; the connection only holds
            // references to the button's rect and icon.
            Button open = Build.Button("NoADSButton", g.Main, g.UI, nameof(UIManager.SetNoADSPanel), true, 940, 1260, 120, 120);
            connection.NoADSButtonRect = (RectTransform)open.transform;
            connection.NoADSImage = Build.Image("NoADSImage", open.transform, 10, 10, 100, 100, "noads");
            // The icon is 100 by 100 but scaled to 0.65, so it draws at 65 by 65 inside the
            // 120-wide button.
            connection.NoADSImage.transform.localScale = Vector3.one * 0.65f;

            connection.BackGroundImage = Build.Image("NoADSPanel", g.Popups, 0, 0, 1080, 1920, "blank");
            connection.NoADSPanel = connection.BackGroundImage.transform;
            connection.NoADSBoxImage = Build.Image("NoADSBox", connection.NoADSPanel, 140, 50, 800, 700, "box");
            connection.NoADSBoxRect = connection.NoADSBoxImage.rectTransform;
            Build.Text("NoADSTitleText", connection.NoADSBoxRect, "REMOVE ADS: every video reward at once", 50, 560, 700);
            // The price is a fixed text written here.
            Build.Text("NoADSPriceText", connection.NoADSBoxRect, "3.99$", 300, 400, 200);
            connection.NoADSButtonReal = Build.Button("NoADSBuyButton", connection.NoADSBoxRect, g.UI, nameof(UIManager.DoPurchaseNoADS), null, 250, 150, 300, 150);
            // The close button calls the same SetNoADSPanel as the main-screen button, with false
            // instead of true.
            Build.Button("NoADSCloseButton", connection.NoADSBoxRect, g.UI, nameof(UIManager.SetNoADSPanel), false, 680, 580, 100, 100);
        }
    }
}
