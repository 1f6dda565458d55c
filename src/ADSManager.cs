/*
 * Shows rewarded video ads and runs the timed rewards they grant: three buffs, two free potion
 * offers and a recurring EXP bonus. One persistent instance requests an ad at startup. ShowVideo
 * records which reward is pending, and the ad's rewarded event hands that reward, one frame later,
 * to DoReward, which dispatches it to another manager or to a local reward method. When
 * DataManager.NoADS is set, the reward is granted at once. Scene UI is re-bound from a
 * TempADSConnection object each time the main scene is joined, and Update does nothing before
 * that. Each reward starts a countdown that Update lowers by frame time; at zero the countdown
 * runs the matching release path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

/// <summary>
/// Picks the branch in DoReward; NONE matches no case, so it only sends the analytics event.
/// </summary>
public enum VideoCallbackType
{ 
    NONE, LEVELUP_DOUBLE, DAILY, EXP_REWARD, GACHA_ONEMORE,
    POTION_ONE, POTION_TRIPLE
}

public class ADSManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; other scripts such as SwordObject read buff state through it.
    /// </summary>
    public static ADSManager Inst;

    /// <summary>
    /// Inspector values here are overwritten in OnJoinMain by the scene's connection object.
    /// </summary>
    public MainPotionColumns MainPotionColumn;
    public MainADSColumn FreePotionColumn;
    public MainADSColumn FreePotion3Column;
    public MainADSColumn RedColumn;
    public MainADSColumn GreenColumn;
    public MainADSColumn YellowColumn;

    [Space(20)]
    public Transform FreeEXPButton;

    #region Conditions

    /// <summary>
    /// Seconds between EXP button appearances, counted only while the button is hidden.
    /// </summary>
    float EXPMaxTime = 180f;
    bool EXPIsOn;

    /// <summary>
    /// Each buff lasts 180 seconds from its latest activation, so activating it again restarts the
    /// full time.
    /// </summary>
    float BuffTargetTime = 180f;
    bool DamageBuff;
    bool PetBuff;
    bool GoldBuff;
    /// <summary>
    /// After a claim, the single free potion offer stays locked for 60 seconds and the triple offer
    /// for 200 seconds.
    /// </summary>
    private float FreePotionTime = 60;
    private bool FreePotionIsChecking;
    private float FreePotion3Time = 200;
    private bool FreePotion3IsChecking;

    public Image PetBuffImage;
    public Image DamageBuffImage;
    public Image GoldBuffImage;

    public Text RedLeftTimeText;
    public Text GreenLeftTimeText;
    public Text YellowLeftTimeText;

    #endregion
    #region Times
    float EXPCurrentTime;
    private float FreePotion_CurrentTime;
    private float FreePotion3_CurrentTime;
    float Red_CurrentTime;
    float Green_CurrentTime;
    float Yellow_Currenttime;
    #endregion

    private RewardBasedVideoAd rewardBasedVideo;
    TempADSConnection Connection;
    public const string Android_STRING = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    public const string IOS_STRING = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
    /// <summary>
    /// Update returns early until OnJoinMain has filled in the UI references it writes to.
    /// </summary>
    private bool CheckJoinedGameScene = false;

    private void Awake()
    {
        // A second copy, from a later load of its scene, removes itself before it subscribes.
        if (Inst != null) { Destroy(gameObject); return; }
        Inst = this;
        // The manager outlives scene loads, so this subscription stays and re-runs the binding on
        // every join of the main scene.
        GameManager.OnJoinMain += OnJoinMain;
        DontDestroyOnLoad(this.gameObject);

        // Pauses the Unity app on iOS while a full-screen ad is displayed.
        MobileAds.SetiOSAppPauseOnBackground(true);
        // The SDK's shared rewarded ad object; handlers are attached once, because a duplicate
        // manager returns before reaching here.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Requesting at startup gives the ad time to load before the first ShowVideo.
        RequestRewardBasedVideo();
    }

    void OnJoinMain()
    {
        // Needs an active object with exactly this name and a TempADSConnection component in the
        // joined scene.
        Connection = GameObject.Find("TempADSConnection").GetComponent<TempADSConnection>();
        CheckJoinedGameScene = true;

        #region 연결
        MainPotionColumn = Connection.MainPotionColumn;
        FreePotionColumn = Connection.FreePotionColumn;
        FreePotion3Column = Connection.FreePotion3Column;
        RedColumn = Connection.RedColumn;
        GreenColumn = Connection.GreenColumn;
        YellowColumn = Connection.YellowColumn;
        FreeEXPButton = Connection.FreeEXPButton;

        PetBuffImage = Connection.PetBuffImage;
        DamageBuffImage = Connection.DamageBuffImage;
        GoldBuffImage=  Connection.GoldBuffImage;

        RedLeftTimeText = Connection.RedLeftTimeText;
        GreenLeftTimeText = Connection.GreenLeftTimeText;
        YellowLeftTimeText = Connection.YellowLeftTimeText;

        #endregion

        // The buff indicators show only the buffs still running, the EXP button starts hidden, and
        // the EXP countdown restarts at its full 180 seconds.
        RedLeftTimeText.enabled = DamageBuff;
        GreenLeftTimeText.enabled = PetBuff;
        YellowLeftTimeText.enabled = GoldBuff;

        PetBuffImage.gameObject.SetActive(PetBuff);
        DamageBuffImage.gameObject.SetActive(DamageBuff);
        GoldBuffImage.gameObject.SetActive(GoldBuff);
        SetEXP(false);

        EXPCurrentTime = EXPMaxTime;

        ResetPotionColumns();

        FreePotionColumn.DoGraphics();
        FreePotion3Column.DoGraphics();

        ResetMainPotionColumn();
    }

    #region 보상형 비디오 콜백 
    /// <summary>
    /// Shared between ShowVideo and the delayed reward coroutine; calling ShowVideo again before
    /// the reward arrives replaces it.
    /// </summary>
    VideoCallbackType currentVideoType;

    public void ShowVideo(VideoCallbackType type)
    {
        currentVideoType = type;

        // Without ads the reward is granted at once, skipping the OnStartADS and OnADSFin sound
        // calls.
        if (DataManager.NoADS)
        {
            DoReward(currentVideoType);
            return;
        }

        if (rewardBasedVideo.IsLoaded())
        {
            SoundManager.Inst.OnStartADS();
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// These handlers are subscribed in Awake but take no action.
    /// </summary>
    private void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
    }

    private void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
    }

    private void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
    }

    private void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        // A new ad is requested after every close, so a later ShowVideo can find one loaded.
        RequestRewardBasedVideo();

        // The coroutine is started by name, so the string must match the method name exactly; a
        // rename fails only at runtime.
        StartCoroutine("DelayOnSound");
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward is granted one frame later through the coroutine rather than inside the SDK
        // callback.
        StartCoroutine("DelayGetRewards");
        Debug.Log("******************************" + currentVideoType);
    }

    IEnumerator DelayOnSound()
    {
        yield return null;
        SoundManager.Inst.OnADSFin();
    }

    IEnumerator DelayGetRewards()
    {
        yield return null;
        SoundManager.Inst.OnADSFin();
        DoReward(currentVideoType);
    }

    /// <summary>
    /// The analytics event is sent for every type before dispatch; a type without a case does
    /// nothing more.
    /// </summary>
    void DoReward(VideoCallbackType type)
    {
        UnityAnalyticsManager.Inst.SendShowVideoEvent(type);
        switch (type)
        {
            case VideoCallbackType.LEVELUP_DOUBLE:
                LevelManager.Inst.Reward_Callback();
                break;

            case VideoCallbackType.DAILY:
                DailyRewardManager.Inst.Reward_Callback();
                break;

            case VideoCallbackType.EXP_REWARD:
                GetEXPReward();
                break;

            case VideoCallbackType.GACHA_ONEMORE:
                GachaManager.Inst.GachaReward_Callback();
                break;

            case VideoCallbackType.POTION_ONE:
                GetFreePotionReward();
                break;

            case VideoCallbackType.POTION_TRIPLE:
                GetFreePotion3Reward();
                break;
        }
    }

    #endregion

    #region Binding Callback Buttons

    /// <summary>
    /// The request always uses the Android_STRING ad unit.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        string adUnitId = string.Empty;
        adUnitId = Android_STRING;

        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void ShowFreePotionVideo()
    {
        ShowVideo(VideoCallbackType.POTION_ONE);
    }

    public void ShowFreePotion3Video()
    {
        ShowVideo(VideoCallbackType.POTION_TRIPLE);
    }

    public void ShowEXPVideo()
    {
        ShowVideo(VideoCallbackType.EXP_REWARD);
    }

    /// <summary>
    /// Grants one potion, locks the offer for 60 seconds through SetFreePotionCount, and shakes the
    /// main potion counter.
    /// </summary>
    void GetFreePotionReward()
    {
        FreePotionIsChecking = true;
        FreePotion_CurrentTime = FreePotionTime;
        DataManager.OnGetPotion(true, 1);
        SoundManager.Inst.OnGachaReward();
        FreePotionColumn.DoCountVideoColumn();
        MainPotionColumn.OnADSReward();
    }

    /// <summary>
    /// Same as the single offer, but grants three potions and locks for 200 seconds.
    /// </summary>
    void GetFreePotion3Reward()
    {
        FreePotion3IsChecking = true;
        FreePotion3_CurrentTime = FreePotion3Time;
        DataManager.OnGetPotion(true, 3);
        SoundManager.Inst.OnGachaReward();
        FreePotion3Column.DoCountVideoColumn();
        MainPotionColumn.OnADSReward();
    }

    /// <summary>
    /// Hides the button and restarts the 180-second wait; Update resumes counting because EXPIsOn
    /// is now false.
    /// </summary>
    public void GetEXPReward()
    {
        SetEXP(false);
        SoundManager.Inst.OnReward();
        LevelManager.Inst.EXPReward_Callback();
        EXPCurrentTime = EXPMaxTime;
    }

    /// <summary>
    /// While DamageBuff is true, SwordObject doubles its hit damage and spawns an extra hit
    /// particle.
    /// </summary>
    public void RedBuffReward()
    {
        SoundManager.Inst.OnDrinkBuffPotion();
        DamageBuff = true;
        DamageBuffImage.gameObject.SetActive(true);
        Red_CurrentTime = BuffTargetTime;
        RedColumn.DoADS();
        RedLeftTimeText.enabled = true;
        WeaponManager.Inst.SetADS();
    }

    public void GreenBuffReward()
    {
        SoundManager.Inst.OnDrinkBuffPotion();
        PetBuff = true;
        PetBuffImage.gameObject.SetActive(true);
        Green_CurrentTime = BuffTargetTime;
        GreenColumn.DoADS();
        GreenLeftTimeText.enabled = true;
        PetManager.Inst.SetADS();
    }

    public void YellowBuffReward()
    {
        SoundManager.Inst.OnDrinkBuffPotion();
        GoldBuff = true;
        GoldBuffImage.gameObject.SetActive(true);
        Yellow_Currenttime = BuffTargetTime;
        YellowLeftTimeText.enabled = true;
        YellowColumn.DoADS();
        TorchManager.Inst.OnStartBuff();
    }

    /// <summary>
    /// Undoes the matching reward method; any other PotionTypes value only plays the end sound.
    /// </summary>
    public void RealeaseBuff(PotionTypes type)
    {
        SoundManager.Inst.OnBuffEnd();
        switch (type)
        {
            case PotionTypes.RED_POTION:
                DamageBuff = false;
                DamageBuffImage.gameObject.SetActive(false);
                RedColumn.RealeaseADS();
                WeaponManager.Inst.SetADS();
                RedLeftTimeText.enabled = false;
                break;
            case PotionTypes.GREEN_POTION:
                PetBuff = false;
                PetBuffImage.gameObject.SetActive(false);
                GreenColumn.RealeaseADS();
                PetManager.Inst.SetADS();
                GreenLeftTimeText.enabled = false;
                break;
            case PotionTypes.YELLOW_POTION:
                GoldBuff = false;
                GoldBuffImage.gameObject.SetActive(false);
                YellowColumn.RealeaseADS();
                TorchManager.Inst.OnBuffRealease();
                YellowLeftTimeText.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Clears the checking flag so the countdown stops, then hands the column its release call.
    /// </summary>
    private void RealeaseFreePotions(bool isTriple)
    {
        if (isTriple)
        {
            FreePotion3IsChecking = false;
            FreePotion3Column.RealeaseADS();
        }
        else
        {
            FreePotionIsChecking = false;
            FreePotionColumn.RealeaseADS();
        }
    }
    #endregion

    /// <summary>
    /// Counts down only while the buff is on. The N0 text rounds, so 179.6 shows as "180". Release
    /// happens on the first frame the timer is at or below zero.
    /// </summary>
    void SetRedCount()
    {
        if (!DamageBuff) return;

        if (Red_CurrentTime > 0)
        {
            Red_CurrentTime -= Time.deltaTime * 1;
            RedColumn.DoCountText(Red_CurrentTime);
            RedLeftTimeText.text = Red_CurrentTime.ToString("N0");
        }
        else
        {
            RealeaseBuff(PotionTypes.RED_POTION);
        }
    }

    void SetGreenCount()
    {
        if (!PetBuff) return;

        if (Green_CurrentTime > 0)
        {
            Green_CurrentTime -= Time.deltaTime * 1;
            GreenColumn.DoCountText(Green_CurrentTime);
            GreenLeftTimeText.text = Green_CurrentTime.ToString("N0");
        }
        else
        {
            RealeaseBuff(PotionTypes.GREEN_POTION);
        }
    }

    void SetYellowCount()
    {
        if (!GoldBuff) return;

        if (Yellow_Currenttime > 0)
        {
            Yellow_Currenttime -= Time.deltaTime * 1;
            YellowColumn.DoCountText(Yellow_Currenttime);
            YellowLeftTimeText.text = Yellow_Currenttime.ToString("N0");
        }
        else
        {
            RealeaseBuff(PotionTypes.YELLOW_POTION);
        }
    }

    /// <summary>
    /// Works like the buff countdowns but updates only the column, with no separate left-time text.
    /// </summary>
    void SetFreePotionCount()
    {
        if (!FreePotionIsChecking) return;

        if (FreePotion_CurrentTime > 0)
        {
            FreePotion_CurrentTime -= Time.deltaTime * 1;
            FreePotionColumn.DoCountText(FreePotion_CurrentTime);
        }
        else
        {
            RealeaseFreePotions(false);
        }
    }

    void SetFreePotion3Count()
    {
        if (!FreePotion3IsChecking) return;

        if (FreePotion3_CurrentTime > 0)
        {
            FreePotion3_CurrentTime -= Time.deltaTime * 1;
            FreePotion3Column.DoCountText(FreePotion3_CurrentTime);
        }
        else
        {
            RealeaseFreePotions(true);
        }
    }

    /// <summary>
    /// Each countdown runs once per frame, and each returns at once when its flag is off.
    /// </summary>
    private void Update()
    {
        if (!CheckJoinedGameScene) return;

        SetRedCount();
        SetGreenCount();
        SetYellowCount();
        SetFreePotion3Count();
        SetFreePotionCount();
        {
            // While the button is shown, EXPIsOn stays true and the countdown pauses until
            // GetEXPReward resets it.
            if (!EXPIsOn)
            {
                if (EXPCurrentTime > 0)
                {
                    EXPCurrentTime -= Time.deltaTime * 1;
                }
                else
                {
                    SetEXP(true);
                }
            }
        }
    }

    /// <summary>
    /// Plays the popup sound only when showing the button, not when hiding it.
    /// </summary>
    void SetEXP(bool tru)
    {
        EXPIsOn = tru;

        FreeEXPButton.gameObject.SetActive(tru);

        if (tru) SoundManager.Inst.OnEXPRewardPopup();
    }

    #region SETTER
    /// <summary>
    /// Read-only views of the buff flags; SwordObject uses DamageBuffEnable for damage and
    /// particles.
    /// </summary>
    public bool DamageBuffEnable()
    {
        return DamageBuff;
    }

    public bool PetbuffEnable()
    {
        return PetBuff;
    }

    public bool CoinBuffEnable()
    {
        return GoldBuff;
    }
    #endregion

    /// <summary>
    /// Staggers the five columns by one animation duration each; with a duration of 0.1 the delays
    /// are 0, 0.1, 0.2, 0.3 and 0.4 seconds.
    /// </summary>
    public void OnChangeTap()
    {
        float Delay_Count = Enums.MainPanelAnimationDurationTime;
        float first_Delay = 0;

        UIManager.Inst.DoColumnEnableAnimation(FreePotionColumn.myRect, first_Delay);
        UIManager.Inst.DoColumnEnableAnimation(FreePotion3Column.myRect, Delay_Count);

        UIManager.Inst.DoColumnEnableAnimation(RedColumn.myRect, Delay_Count*2);
        UIManager.Inst.DoColumnEnableAnimation(GreenColumn.myRect, Delay_Count * 3);
        UIManager.Inst.DoColumnEnableAnimation(YellowColumn.myRect, Delay_Count * 4);

        ResetPotionColumns();
    }

    public void ResetPotionColumns()
    {
        RedColumn.DoGraphics();
        GreenColumn.DoGraphics();
        YellowColumn.DoGraphics();
    }

    /// <summary>
    /// Refreshes the potion count text from DataManager.POTION.
    /// </summary>
    public void ResetMainPotionColumn()
    {
        MainPotionColumn.Reset();
    }
}
