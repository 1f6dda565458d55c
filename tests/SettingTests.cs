/*
 * Clicks through the settings, no-ads and booster panels of a started game and checks the saved
 * flags, sprites, audio, analytics events and opened URLs they leave. AudioSource.Heard and
 * Analytics.Events collect what the game played and reported, so a test clears or reads them
 * around the clicks it cares about. UnityPurchasing.AnswerPaid sets how the purchase answers and
 * is called before the buy click. The back-key test opens four panels and checks the order in
 * which back closes them before the quit panel appears.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Settings, the no-ads purchase on the billing stand-in, the back key and quit panel, sounds
/// and analytics.</summary>
public class SettingTests
{
    [Fact]
    public void MutingSavesFlipsTheIconAndSilences()
    {
        // Both mutes are clicked, so the sprite and source checks cover sound effects and music.
        var game = TestGame.Start().Do("wait 3", "click SettingButton", "click SFXButton", "click BGMButton");
        SettingManager settings = SettingManager.Inst;

        Assert.True(SoundManager.Inst.SFXmuted);
        Assert.Same(settings.OffSprite, settings.SFXImage.sprite);
        Assert.Same(settings.OffSprite, settings.BGMImage.sprite);
        Assert.True(SoundManager.Inst.BGMSource.mute);
        // Clearing the record first means any sound from the next clicks would show up.
        AudioSource.Heard.Clear();
        game.Do("click SettingCloseButton", "click MissionButton");
        Assert.Empty(AudioSource.Heard);

        // The mute flags are saved, so after a restart even the settings click plays no sound.
        game.Do("quit").Restart().Do("wait 3", "click SettingButton");
        Assert.True(SoundManager.Inst.SFXmuted);
        Assert.True(SoundManager.Inst.BGMmuted);
        Assert.Same(SettingManager.Inst.OffSprite, SettingManager.Inst.SFXImage.sprite);
        Assert.Empty(AudioSource.Heard);

        // Unmuting sound effects saves false and lets the close click sound again.
        game.Do("click SFXButton", "click SettingCloseButton");
        Assert.False(ObscuredPrefs.GetBool("SFXmuted"));
        Assert.Same(SettingManager.Inst.OnSprite, SettingManager.Inst.SFXImage.sprite);
        Assert.Contains("ButtonPress", AudioSource.Heard);
    }

    [Fact]
    public void TheLinksOpenTheirAddressesAndRestoreFindsNothing()
    {
        var game = TestGame.Start().Do("wait 3", "click SettingButton", "click RateUsButton", "click FacebookButton", "click RestoreButton");

        // Rate Us and Facebook each open one URL; Restore opens none.
        Assert.Equal(2, Application.OpenedURLs.Count);
        Assert.Contains("details?id=", Application.OpenedURLs[0]);
        Assert.Contains("opened URL: " + Application.OpenedURLs[1], game.Output.ToString());
        Assert.False(DataManager.NoADS);
        Assert.False(LoadingPanel.LoadingPanelIsOn);
    }

    [Fact]
    public void ThePurchaseStaysUnpaid()
    {
        // The loading panel covers the purchase while the store answers.
        var game = TestGame.Start().Do("wait 3", "click NoADSButton", "click NoADSBuyButton");
        Assert.True(LoadingPanel.LoadingPanelIsOn);

        // After 2 s the panel is gone but nothing is bought, and the buy button is still shown.
        game.Do("wait 2");
        Assert.False(LoadingPanel.LoadingPanelIsOn);
        Assert.False(DataManager.NoADS);
        Assert.False(ObscuredPrefs.HasKey("NOADS"));
        Assert.Contains("NoADSBuyButton", game.Screen());
    }

    [Fact]
    public void APayingStoresReceiptIsRefused()
    {
        var game = TestGame.Start().Do("wait 3", "click NoADSButton");
        // The store is set to answer paid before the buy click; no transaction event may follow.
        UnityPurchasing.AnswerPaid(true);
        game.Do("click NoADSBuyButton", "wait 2");

        Assert.False(LoadingPanel.LoadingPanelIsOn);
        Assert.False(DataManager.NoADS);
        Assert.False(ObscuredPrefs.HasKey("NOADS"));
        Assert.DoesNotContain(UnityEngine.Analytics.Analytics.Events, e => e.StartsWith("transaction"));
    }

    [Fact]
    public void BehindTheCheckNoADSRewardsVideosAtOnce()
    {
        var game = TestGame.Start().Do("wait 3", "click NoADSButton");
        // PurchaseNoADS is called directly, past the store, to reach the no-ads state.
        DataManager.PurchaseNoADS();
        game.Do("wait 1");

        Assert.False(InappManager.Inst.InappPanelIsOn);
        Assert.DoesNotContain("NoADSBuyButton", game.Screen());
        Assert.Equal(Vector3.one, InappManager.Inst.NoADSButtonRect.localScale);

        game.Do("click Tab_BOOSTER", "click FreePotionButton");
        // With no-ads set, the free potion is paid at once: no video is shown.
        Assert.Equal(3, (int)DataManager.POTION);
        Assert.Equal(0, RewardBasedVideoAd.Instance.Shown);
    }

    [Fact]
    public void AVideoPausesTheMusicAndIsReported()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_BOOSTER");
        // Invoking the button directly starts the video; while it plays the music source is
        // disabled.
        ADSManager.Inst.FreePotionColumn.myButton.onClick.Invoke();
        Assert.False(SoundManager.Inst.BGMSource.enabled);

        // One second later the video has ended, the music is back, and the reward sound and the ad
        // event are recorded.
        game.Do("wait 1");
        Assert.True(SoundManager.Inst.BGMSource.enabled);
        Assert.Contains("ADS_포션", UnityEngine.Analytics.Analytics.Events);
        Assert.Contains("GachaReward", AudioSource.Heard);
    }

    [Fact]
    public void TheBackKeyWalksThePanelsInOrderAndThenQuits()
    {
        var game = TestGame.Start().Do("wait 3", "click Tab_PETS", "click PetPanelButton", "click SettingButton", "click NoADSButton", "click MissionButton");

        // Opened as pets, settings, no-ads, mission; back closes mission, then pets, then
        // settings, then no-ads.
        game.Do("back");
        Assert.False(MissionManager.MissionPanelIsOn);
        Assert.True(PetManager.PetPanelIsOn);
        game.Do("back");
        Assert.False(PetManager.PetPanelIsOn);
        Assert.True(SettingManager.SettingPanelIsOn);
        game.Do("back");
        Assert.False(SettingManager.SettingPanelIsOn);
        Assert.True(InappManager.Inst.InappPanelIsOn);
        game.Do("back");
        Assert.False(InappManager.Inst.InappPanelIsOn);
        Assert.DoesNotContain("QuitYes", game.Screen());

        // With no panel left, back opens the quit panel, and a second back closes it.
        game.Do("back");
        Assert.Contains("QuitYes", game.Screen());
        game.Do("back");
        Assert.DoesNotContain("QuitYes", game.Screen());

        // Quitting through the panel ends the player and saves the time the offline reward reads.
        game.Do("back", "click QuitYes");
        Assert.True(game.Player.Ended);
        Assert.True(ObscuredPrefs.HasKey("SavedTime"));
    }
}
