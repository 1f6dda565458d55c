/*
 * Keeps the player's level and experience saved in ObscuredPrefs, shows them as a level label and
 * a smoothed fill bar, and runs the level-up flow. AddEXP adds experience and turns on a pulsing
 * level-up button once CurrentEXP reaches TargetEXP. Opening the panel prices the reward, and
 * GetBonus or Reward_Callback then pays it through a pooled coin burst before DoLevelUp advances
 * the level. OnJoinMain, subscribed in Awake, resets the display each time the main screen is
 * joined.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelManager : MonoBehaviour
{

    public static LevelManager Inst;


    private string DB_LEVEL = "USER_LEVEL";
    private string DB_CurrentEXP = "CurrentEXP";
    public ObscuredInt USER_LEVEL ;
    private ObscuredLong CurrentEXP;
    [HideInInspector] public ObscuredLong TargetEXP;
    public float TargetFillAmount;

    public Text LevelText;
    public Image FillProgress;
    public Image FlashImage;

    public Sprite ButtonDisableSprite;
    public Sprite ButtonEnableSprite;
    private Transform ButtonTp ;
    public Button LevelUpButton;
    public Image LevelUpImage ;
    private Sequence LevelUpButtonAnimationSequence;
    private bool isAnimating;

    [Space(20)]
    public Transform PoolingRewardCoinHead;
    private Coin[] RewardCoinArray;
    public Sprite StandardCoinImage;
    public Sprite DoubleCoinImage;
   


    [Header("Box")]
    public RectTransform LevelUpBox;
    public RectTransform LightImage;
    public RectTransform MoneyImage;
    public Text GetBonusText;
    public Text GetDoubleText;
    private int RewardCost;
    public bool LevelUpPanelIsOn;

    /// <summary>
    /// Multiplier for the ad-watched reward: both the displayed double amount and the gold paid use
    /// RewardCost times 3.
    /// </summary>
    private int ADSRewardPow = 3;

    private Vector2 Smaller = new Vector2(60f , 60f);
    private Vector2 Bigger = new Vector2(80f,80f);

    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        Inst = this;
        GameManager.OnJoinMain += OnJoinMain;

        ButtonTp = LevelUpButton.transform;

        // Every child of the pool head must carry a Coin component, and each starts hidden.
        int ChildCount = PoolingRewardCoinHead.childCount ;
        RewardCoinArray = new Coin[ChildCount] ;
        for (int i = 0; i < ChildCount; i++) 
        {
            RewardCoinArray[i] = PoolingRewardCoinHead.GetChild(i).GetComponent<Coin>();
            RewardCoinArray[i].SetDisable();
        }


        // Missing keys start a new player at stored level 0 with 0 EXP.
        USER_LEVEL = ObscuredPrefs.HasKey(DB_LEVEL) ? ObscuredPrefs.GetInt(DB_LEVEL) :0 ;
        CurrentEXP = ObscuredPrefs.HasKey(DB_CurrentEXP) ? ObscuredPrefs.GetLong(DB_CurrentEXP ) :0 ;


		float OriginalScaleTime = 0.4f;
		float FadeTime = 0.6f;

		// Built once and left paused; SetButtonImage plays it and DoLevelUp pauses it, so the
		// button pulses only while a level-up is available.
		LevelUpButtonAnimationSequence = DOTween.Sequence();

		LevelUpButtonAnimationSequence.Append(ButtonTp.DOScale(Vector3.one * 1.3f , OriginalScaleTime).SetEase(Ease.OutSine));
		LevelUpButtonAnimationSequence.Append(ButtonTp.DOScale(Vector3.one , FadeTime).SetEase(Ease.OutBounce).SetDelay(OriginalScaleTime));
		LevelUpButtonAnimationSequence.SetLoops(-1 , LoopType.Restart);
		LevelUpButtonAnimationSequence.Pause() ;
        isAnimating = false ;


    }

    // The events are static and outlive this scene, so they must let go of it.
    private void OnDestroy()
    {
        GameManager.OnJoinMain -= OnJoinMain;
    }

    private void OnJoinMain()
    {
        TargetFillAmount = 0 ;
        GetTargetEXP();
        SetLevelText();
        SetButtonImage(CurrentEXP >= TargetEXP);
        LevelUpBox.gameObject.SetActive(false);
        LevelUpPanelIsOn = false ;
    }

    private int GetRewardCost()
    {
        // Level 0 gives 10000 here, plus 15000 times the index term, plus 1; with an index of 0
        // the cost is 10001.
        int LevelTerm = (USER_LEVEL + 1) * 10000;
        int SubLevel = (15000) * GameManager.returnInvideIndex(USER_LEVEL, 5) + 1;
        return LevelTerm + SubLevel;
    }
    public void SetLevelUpPanel(bool tru)
    {
        LevelUpBox.gameObject.SetActive(tru);
        LevelUpPanelIsOn = tru;
        if (tru)
        {
            TutorialManager.Inst.CheckClearTuto3(false);
            // RewardCost is only recomputed when the panel opens, so GetBonus and Reward_Callback
            // pay the price shown at that moment.
            RewardCost = GetRewardCost();


            GetBonusText.text = GameManager.parseInt(RewardCost) ;
            GetDoubleText.text = GameManager.parseInt(RewardCost * ADSRewardPow) ;

            SoundManager.Inst.OnButtonPress() ;
        }


       // Killing running tweens first stops repeated open or close calls from stacking animations
       // before the positions and scales are reset.
       LevelUpBox.DOKill();
       LightImage.DOKill();
       MoneyImage.DOKill();
  
        LightImage.localScale = (Vector2.one * 0.5f);    
        LevelUpBox.anchoredPosition = new Vector2(0 , 0) ;
        MoneyImage.localScale = (Vector2.one * 0.8f) ;

        LevelUpBox.DOAnchorPosY(100 , 1f) ;
        LightImage.DOScale(Vector2.one , 1f).SetDelay(0.25f).SetEase(Ease.OutBack);
        MoneyImage.DOScale(Vector2.one , 1f).SetDelay(0.25f).SetEase(Ease.OutBack);
    }

    public void AddEXP(int HowMany)
    {
        CurrentEXP+=HowMany ;
        ObscuredPrefs.SetLong(DB_CurrentEXP, CurrentEXP);

        // Saving happens before the button check, so the total survives even if the level-up is
        // never taken.
        SetButtonImage(CurrentEXP >= TargetEXP );


    }

    private void GetTargetEXP()
    {
        // Tiers: level 9 needs 50 + 270 = 320, level 10 needs 550, level 50 needs 5100; the
        // minimum of 50 keeps the fill-bar division away from zero.
        if(USER_LEVEL < 10) {TargetEXP = 50 + USER_LEVEL * 30; }
        else if(USER_LEVEL >= 10 && USER_LEVEL < 50) { TargetEXP = 50 + USER_LEVEL * 50; }
        else if (USER_LEVEL >= 50) { TargetEXP = 100 + USER_LEVEL * 100; }

    }
    public void GetBonus()
    {
        SpawnRewardCoinImages(false , RewardCost) ;
        DoLevelUp();
        SetLevelUpPanel(false);
        SoundManager.Inst.OnReward();
    }
    public void GetDouble()
    {
        ADSManager.Inst.ShowVideo(VideoCallbackType.LEVELUP_DOUBLE);
    }
    public void Reward_Callback()
    {
        MissionManager.Inst.DoMission(MissionType.WATCH_ADS) ;
        SpawnRewardCoinImages(true , RewardCost) ;
        DoLevelUp();
        SoundManager.Inst.OnReward();
        SetLevelUpPanel(false);
    }
    public void EXPReward_Callback()
    {
       // TargetEXP / 50L is integer division before rounding, so a target of 320 yields 6 EXP
       // pickups.
       int Count = Mathf.RoundToInt(TargetEXP / 50L) ;
        CoinManager.Inst.SpawnRewardEXP(Count); 
    }
    public void SetButtonImage(bool tru)
    {
        LevelUpButton.enabled = tru ;
        LevelUpButton.image.sprite = tru ? ButtonEnableSprite : ButtonDisableSprite ;
        LevelUpImage.color = tru? Color.white : Color.gray;

        // Once the pulse is running, later calls only refresh the look, so the enable sound and
        // tutorial check fire once per available level-up; only DoLevelUp clears the flag.
        if(isAnimating) { return; }

        if(tru) 
        {
            SoundManager.Inst.LevelUpButtonEnable();
            isAnimating = true ;
            ButtonTp.localScale = Vector3.one ;
            LevelUpButtonAnimationSequence.Play();
            TutorialManager.Inst.CheckClearTuto3(true);
        }
    }
    public void DoLevelUp()
    {
        LevelText.transform.DOKill();
        LevelText.transform.localScale = Vector3.one ;
        LevelText.transform.DOPunchScale(Vector3.one , 1f , 10 , 1f);
        LevelUpButtonAnimationSequence.Pause() ;
        ButtonTp.localScale = Vector3.one ;
        isAnimating = false ;

        // The stored level is zero-based; SetLevelText shows it plus one.
        USER_LEVEL+= 1  ;
        ObscuredPrefs.SetInt(DB_LEVEL , USER_LEVEL) ;

        if(USER_LEVEL.Equals(Enums.RateUsPopupLevel) && !UIManager.ShowedRateUs) { UIManager.Inst.DoRateUs(true) ; }


        // The old target is subtracted before GetTargetEXP computes the new one, so surplus
        // carries over: at level 0 with 70 EXP, the level becomes 1, EXP 20, target 80.
        CurrentEXP = CurrentEXP - TargetEXP ;   
        ObscuredPrefs.SetLong(DB_CurrentEXP, CurrentEXP);
        SetLevelText();
        GetTargetEXP();
        DoFlash();
        // Because isAnimating was cleared above, enough carried-over EXP re-enables the button and
        // restarts the pulse straight away.
        SetButtonImage(CurrentEXP >= TargetEXP );
        MissionManager.Inst.DoMission(MissionType.PLAYER_LEVEL) ;
        WeaponManager.Inst.CheckOnLevelUp() ;
    }
    public void SetProgress()
    {
        TargetFillAmount = (float)CurrentEXP / (float)TargetEXP;
    }
    private void Update() 
    {
        // Recomputed every frame, so any value SetProgress writes is replaced on the next Update;
        // the lerp moves the bar about 11 × deltaTime of the remaining gap each frame.
        TargetFillAmount =   (float)CurrentEXP/ (float)TargetEXP;
        FillProgress.fillAmount = Mathf.Lerp(FillProgress.fillAmount, TargetFillAmount, Time.deltaTime * 11f);
    }
    private void DoFlash()
    {
        FlashImage.DOKill();
        FlashImage.enabled = true ;
        FlashImage.color = Color.white ;
        // The white overlay holds for 0.2 s, fades over 0.5 s, then is disabled so it stops
        // drawing.
        FlashImage.DOFade(0 ,0.5f).SetDelay(0.2f).OnComplete(()=> {FlashImage.enabled = false ;});
	}

    private void SetLevelText()
    {
        LevelText.text = string.Format("LV.{0}" , USER_LEVEL + 1);
	}

    public void SpawnRewardCoinImages(bool isDouble , ObscuredLong reward)
    {
        int Count = RewardCoinArray.Length;
        ObscuredLong GiveReward = reward ;

        // The gold is credited once through DataManager; the coins only animate and get no
        // per-coin amount here.
        if(isDouble ) { GiveReward *= ADSRewardPow ; }

        Sprite sprite = isDouble? DoubleCoinImage : StandardCoinImage ;
        Vector2 Scale = isDouble? Bigger : Smaller ;

        DataManager.SetRewardGold(GiveReward);
        // The last argument spreads the coins from 0 toward 1: with 10 coins they get 0, 0.1, …,
        // 0.9.
        for (int i = 0; i < Count; i++) { RewardCoinArray[i].RewardCoinEnable(i, Scale, sprite,Mathf.InverseLerp(0  , Count , i)); }
    }

    /// <summary>
    /// Same steps as SpawnRewardCoinImages: the same multiplier, sprites, sizes and pooled coins.
    /// </summary>
    public void SpawnDailyRewardCoin(bool isDouble , ObscuredLong reward)
    {
        int Count = RewardCoinArray.Length;
        ObscuredLong GiveReward = reward ;

        if(isDouble ) { GiveReward *= ADSRewardPow ; }

        Sprite sprite = isDouble? DoubleCoinImage : StandardCoinImage ;
        Vector2 Scale = isDouble? Bigger : Smaller ;

        DataManager.SetRewardGold(GiveReward);
        for (int i = 0; i < Count; i++) { RewardCoinArray[i].RewardCoinEnable(i, Scale, sprite,Mathf.InverseLerp(0  , Count , i)); }
    }
	
}
