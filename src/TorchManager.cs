/*
 * Pays material rewards from torches on timers and keeps the torch panel columns up to date.
 * Arrays of current and maximum times are indexed by TorchType value; Update counts down each
 * leveled column from index 2 on and calls DoReward when one runs out, which grants the material,
 * restarts the timer and plays the reward on the matching torch of the current stage architecture.
 * GameManager events refresh it: joining main computes gold and resets every timer, while coin and
 * torch changes redraw the columns. The remaining methods derive reward amounts, gold, experience
 * and timer lengths from the saved torch levels.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using EZ_Pooling;

public class TorchManager : MonoBehaviour {

    public static TorchManager Inst;
    /// <summary>
    /// Seconds left for each torch type, counted down in Update.
    /// </summary>
    float[] CurrentTimes;
    /// <summary>
    /// Full timer length per type, set from the torch level when the main scene is joined.
    /// </summary>
    float[] MaxTimes;

    public Transform TorchMatText;
    public Sprite[] RewardSprites;
    /// <summary>
    /// Cached from GetGoldCount when joining main and when a torch is added.
    /// </summary>
    public int CurrentGetGoldCount;
    public List<MainTorchColumn> MainTorchColumnList = new List<MainTorchColumn>();

    void Awake() {
        Inst = this;

        GameManager.OnJoinMain += OnJoinMain;
        GameManager.OnGetCoin += ResetAll;
        GameManager.OnAddTorch += OnAddTorch;

        // Sized by the number of TorchType values so a type cast to int can index them.
        CurrentTimes = new float[System.Enum.GetValues(typeof(TorchType)).Length];
        MaxTimes = new float[System.Enum.GetValues(typeof(TorchType)).Length];
    }

    // The events are static and outlive this scene, so they must let go of it.
    void OnDestroy() {
        GameManager.OnJoinMain -= OnJoinMain;
        GameManager.OnGetCoin -= ResetAll;
        GameManager.OnAddTorch -= OnAddTorch;
    }

    public void OnChangeTap() {
        // ResetAll redraws only on the torch tab; the stagger animation runs either way.
        ResetAll();
        DoColumnAnimation();
    }

    void DoColumnAnimation() {
        // Each active column starts Enums.MainPanelAnimationDurationTime after the previous active
        // one; inactive columns add no delay.
        float DelayTime = 0;
        for(int i = 0; i < MainTorchColumnList.Count; i++) {
            if (MainTorchColumnList[i].gameObject.activeInHierarchy) {
                UIManager.Inst.DoColumnEnableAnimation(MainTorchColumnList[i].myRect, DelayTime);
                DelayTime += Enums.MainPanelAnimationDurationTime;
            }
        }
    }

    void OnJoinMain() {
        CurrentGetGoldCount = GetGoldCount();

        // Every timer starts full, so the first reward comes one whole period after joining.
        ResetAllTimes();
        for (int i = 0; i < MainTorchColumnList.Count; i++) {
            MainTorchColumnList[i].Init();
        }
    }

    void ResetAll() {
        // 토치창으로 넘어와있지 않으면 OnGetCoin은 실행시키지 않는다.
        if (UIManager.Inst.GetCurrentToggle() != TogglePanelTypes.TORCH) return;

        for(int i = 0; i < MainTorchColumnList.Count; i++) {
            MainTorchColumnList[i].DoGraphics();
        }
    }

    void Update() {
        // Starts at 2, so the first two columns are never timed here. Column i's timer is read by
        // index i but reset in DoReward by its type's value, so list order has to match the
        // TorchType values.
        for(int i = 2; i < MainTorchColumnList.Count; i++) {
            // A torch at level 0 is skipped and pays nothing.
            if (DataManager.TORCH_LEVELS[i].Equals(0)) continue;

            // Counts down in seconds; once at or below zero the reward fires and the timer
            // refills, with any overshoot dropped.
            if (CurrentTimes[i] > 0) {
                CurrentTimes[i] -= Time.deltaTime * 1;
            } else { DoReward(MainTorchColumnList[i].myType); }
        }
    }

    void ResetAllTimes() {
        for(int i = 0; i < MainTorchColumnList.Count; i++) {
            // MaxTimes is only written here, so a level change alters the period from the next
            // join of the main scene.
            MaxTimes[i] = GetMaxTime(MainTorchColumnList[i].myType);
            CurrentTimes[i] = MaxTimes[i];
        }
    }

    void DoReward(TorchType type) {
        int intType = (int)type;
        // The timer is refilled first, so the reward fires once per period.
        CurrentTimes[intType] = MaxTimes[intType];
        // The level is read at payout time, so an upgrade raises the amount at once even though
        // the period waits.
        int Lev = DataManager.TORCH_LEVELS[intType];
        int RewardCost = GetRewardCount(type, Lev);
        switch (type) {
            case TorchType.STONE:
                DataManager.GetMaterial(MaterialTypes.STONE, RewardCost);
                break;
            case TorchType.BRONZE:
                DataManager.GetMaterial(MaterialTypes.BRONZE, RewardCost);
                break;
            case TorchType.IRON:
                DataManager.GetMaterial(MaterialTypes.IRON, RewardCost);
                break;
            case TorchType.GOLD:
                DataManager.GetMaterial(MaterialTypes.GOLD, RewardCost);
                break;

            case TorchType.EMERALD:
                DataManager.GetMaterial(MaterialTypes.EMERALD, RewardCost);
                break;
            case TorchType.TOPAZ:
                DataManager.GetMaterial(MaterialTypes.TOPAZ, RewardCost);
                break;
            case TorchType.RUBY:
                DataManager.GetMaterial(MaterialTypes.RUBY, RewardCost);
                break;
            case TorchType.DIA:
                DataManager.GetMaterial(MaterialTypes.DIAMOND, RewardCost);
                break;
            case TorchType.SNOW:
                DataManager.GetMaterial(MaterialTypes.SNOW, RewardCost);
                break;

            default:
                break;
        }
        // Architecture torches are offset by two from TorchType values, matching the two untimed
        // columns; the effect shows the amount just granted.
        StageManager.Inst.CurrentArchitecture.myTorches[intType - 2].DoReward(RewardCost);
    }

    /// <summary>
    /// Level times 50 for STONE and times 30 for each other listed type: level 4 stone gives 200,
    /// level 4 bronze 120; unlisted types give 0.
    /// </summary>
    public int GetRewardCount(TorchType type, int Lev) {
        int RewardCount = 0;
        switch (type) {
            case TorchType.STONE:
                RewardCount = Lev * 50;
                break;
            case TorchType.BRONZE:
                RewardCount = Lev * 30;
                break;
            case TorchType.IRON:
                RewardCount = Lev * 30;
                break;
            case TorchType.GOLD:
                RewardCount = Lev * 30;
                break;

            case TorchType.EMERALD:
                RewardCount = Lev * 30;
                break;
            case TorchType.TOPAZ:
                RewardCount = Lev * 30;
                break;
            case TorchType.RUBY:
                RewardCount = Lev * 30;
                break;
            case TorchType.DIA:
                RewardCount = Lev * 30;
                break;
            case TorchType.SNOW:
                RewardCount = Lev * 30;
                break;

            default:
                break;
        }

        return RewardCount;
    }

    /// <summary>
    /// Coin torch levels 0 to 9 pick from the table below, so level 5 gives 1000; any other level
    /// hits the default and keeps 100.
    /// </summary>
    public int GetGoldCount() {
        int Lev = DataManager.TORCH_LEVELS[(int)TorchType.COIN];
        int gold = 100;

        switch (Lev) {
            case 0:
                gold = 100;
                break;
            case 1:
                gold = 200;
                break;
            case 2:
                gold = 400;
                break;
            case 3:
                gold = 600;
                break;
            case 4:
                gold = 800;
                break;
            case 5:
                gold = 1000;
                break;
            case 6:
                gold = 2000;
                break;
            case 7:
                gold = 3000;
                break;
            case 8:
                gold = 4000;
                break;
            case 9:
                gold = 5000;
                break;
            default:
                break;
        }

        return gold;
    }

    public int GetEXPCount() {
        // Level 0 gives 1; each level adds one.
        return 1 + DataManager.TORCH_LEVELS[(int)TorchType.EXP];
    }

    /// <summary>
    /// The period is 30.1 s minus 0.1 s per level, floored at 10: level 1 gives 30.0, level 50
    /// gives 25.1, and level 201 or higher gives 10.
    /// </summary>
    public float GetMaxTime(TorchType type) {
        int intType = (int)type;
        int Lev = DataManager.TORCH_LEVELS[intType];
        float time = 30.1f;
        float minus = 0;

        float minTime = 10;
        minus = 0.1f * Lev;

        time -= minus;

        if (time < minTime) time = minTime;
        return time;
    }

    public void OnAddTorch() {
        // Recomputes the cached gold amount from the current coin torch level, then redraws if the
        // torch tab is open.
        CurrentGetGoldCount = GetGoldCount();
        ResetAll();
    }

    public void SpawnTorchMatText(Vector2 pos, TorchType type, int RewardCost) {
        // Takes a pooled instance at the given position and sets its type and amount.
        TorchMatText MatText = EZ_PoolManager.Spawn(TorchMatText, pos, Quaternion.identity).GetComponent<TorchMatText>();
        MatText.Init(type, RewardCost);
    }

    public void OnStartBuff() {
        // The first two columns' info text is refreshed at buff start and again at release.
        MainTorchColumnList[0].SetInfoText();
        MainTorchColumnList[1].SetInfoText();
    }
    public void OnBuffRealease() {
        MainTorchColumnList[0].SetInfoText();
        MainTorchColumnList[1].SetInfoText();
    }
}
