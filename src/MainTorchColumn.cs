/*
 * Drives one row of the torch upgrade panel. It reads the torch's saved level from DataManager,
 * works out the next upgrade's cost and what the torch yields, and shows a buy button only while
 * the player can afford it. SetStats is the single refresh path: it caches the price in
 * CurrentCost, which PurchaseAble and DoPurchase then read, so it must run (through Init) before
 * any purchase. DoPurchase spends the currency, raises the level, plays a flash, reports the
 * mission and refreshes the row. Holding the button repeats purchases from Update for every type
 * except COIN and EXP.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainTorchColumn : MonoBehaviour
{
    [HideInInspector] public RectTransform myRect;
    public TorchType myType;

    [Space(10)]
    public Image ButtonImage;

    public Image IconImage;

    public Text NameText;
    public Text LevelText;
    public Text InfoText;
    public Text CostText;

    public Button myButton;

    /// <summary>
    /// Cached in Awake from myType and used to index DataManager.TORCH_LEVELS, so the enum's values
    /// must match that array's slots.
    /// </summary>
    private int myIndex;
    /// <summary>
    /// Only COIN and EXP are compared against this cap; with a value of 9, a saved level of 9 or
    /// above counts as maxed.
    /// </summary>
    private int MaxLevel = 9;

    /// <summary>
    /// Price of the next upgrade, written only by SetCostText; PurchaseAble and DoPurchase read
    /// this cached value rather than recomputing it.
    /// </summary>
    private int CurrentCost;
    /// <summary>
    /// Stays false for every type other than COIN and EXP, because SetStats assigns it only for
    /// those two.
    /// </summary>
    private bool isMax;
    private Color FlashColor = Color.yellow;

    /// <summary>
    /// Each flash tween runs for this long toward the flash colour or scale and the same again
    /// back, 0.2 s in all.
    /// </summary>
    private float FlashTime = 0.1f;

    private float CurrentTime;
    /// <summary>
    /// Hold-to-repeat timing: once the button has been held for StartDelay (0.5 s), a purchase is
    /// attempted each time CurrentTime has counted down from RepeatTime (0.02 s).
    /// </summary>
    private float RepeatTime = 0.02f;
    private bool ButtonIsPressing;
    private float StartDelay = 0.5f;

    private void Awake()
    {
        myIndex = (int)myType;
        myRect = GetComponent<RectTransform>();
    }

    public void Init()
    {
        SetStats();
    }

    public void SetStats()
    {
        // isMax must be settled before the level and cost texts are written, because both read it.
        if (myType.Equals(TorchType.COIN) || myType.Equals(TorchType.EXP))
        {
            isMax = GetLevel() >= MaxLevel ? true : false;
        }
        SetLevelText();
        // SetCostText runs before DoGraphics so that PurchaseAble compares against the cost of the
        // current level, not a stale one.
        SetCostText();
        SetInfoText();

        DoGraphics();
    }

    public void DoGraphics()
    {
        // A maxed torch hides the buy button and skips the affordability check altogether.
        if (isMax)
        {
            ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
            myButton.gameObject.SetActive(false);
            return;
        }
        if (PurchaseAble())
        {
            ButtonImage.sprite = UIManager.Inst.ButtonEnableSprite;
            myButton.gameObject.SetActive(true);
        }
        else
        {
            ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
            myButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Affordability is not checked here. The hold loop in Update calls PurchaseAble first, and
    /// DoGraphics keeps the button hidden when that check fails. The charge uses CurrentCost from
    /// the last SetStats, so it is the price of the level being left.
    /// </summary>
    public void DoPurchase()
    {
        // COIN and EXP are paid in gold. Every other type spends the material of the same name,
        // with DIA mapped to MaterialTypes.DIAMOND. A type with no case spends nothing but is
        // still levelled up below.
        switch (myType)
        {
            case TorchType.COIN:
                DataManager.SetGold(false, CurrentCost);
                break;

            case TorchType.EXP:
                DataManager.SetGold(false, CurrentCost);
                break;

            case TorchType.STONE:
                DataManager.UseMaterial(MaterialTypes.STONE, CurrentCost);
                break;

            case TorchType.BRONZE:
                DataManager.UseMaterial(MaterialTypes.BRONZE, CurrentCost);
                break;

            case TorchType.IRON:
                DataManager.UseMaterial(MaterialTypes.IRON, CurrentCost);
                break;

            case TorchType.GOLD:
                DataManager.UseMaterial(MaterialTypes.GOLD, CurrentCost);
                break;

            case TorchType.EMERALD:
                DataManager.UseMaterial(MaterialTypes.EMERALD, CurrentCost);
                break;

            case TorchType.TOPAZ:
                DataManager.UseMaterial(MaterialTypes.TOPAZ, CurrentCost);
                break;

            case TorchType.RUBY:
                DataManager.UseMaterial(MaterialTypes.RUBY, CurrentCost);
                break;

            case TorchType.DIA:
                DataManager.UseMaterial(MaterialTypes.DIAMOND, CurrentCost);
                break;

            case TorchType.SNOW:
                DataManager.UseMaterial(MaterialTypes.SNOW, CurrentCost);
                break;

            default:
                break;
        }

        // UPGRADE
        DataManager.AddTorchLevel(myType);
        SoundManager.Inst.OnUpgrade();

        DoUpgradeAnimation();

        MissionManager.Inst.DoMission(MissionType.TORCH_UPGRADE);

        // Refreshing last recomputes CurrentCost for the new level and decides again whether the
        // button stays visible.
        SetStats();
    }

    private void DoUpgradeAnimation()
    {
        // Killing running tweens and resetting the scale first keeps rapid repeated purchases from
        // stacking tweens or starting from an already enlarged size.
        InfoText.DOKill();
        LevelText.DOKill();
        InfoText.transform.DOKill();
        LevelText.transform.DOKill();
        InfoText.transform.localScale = Vector3.one;
        LevelText.transform.localScale = Vector3.one;

        // The base colour matches the one SetInfoText picks, so the two-loop yoyo (out to yellow
        // and back) ends on the normal colour. For example, with the coin buff active the info
        // text returns to yellow.
        if (myType.Equals(TorchType.COIN) || myType.Equals(TorchType.EXP))
        {
            InfoText.color = ADSManager.Inst.CoinBuffEnable() ? Color.yellow : Color.white;
        }
        else
        {
            InfoText.color = Color.white;
        }
        LevelText.color = Color.white;

        InfoText.DOColor(FlashColor, FlashTime).SetLoops(2, LoopType.Yoyo);
        LevelText.DOColor(FlashColor, FlashTime).SetLoops(2, LoopType.Yoyo);
        InfoText.transform.DOScale(Vector3.one * 1.2f, FlashTime).SetLoops(2, LoopType.Yoyo);
        LevelText.transform.DOScale(Vector3.one * 1.2f, FlashTime).SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// Compares the balance of this torch's currency against the cached CurrentCost; a type with no
    /// case yields false.
    /// </summary>
    private bool PurchaseAble()
    {
        bool isMoneyEnough = false;
        switch (myType)
        {
            case TorchType.COIN:
                isMoneyEnough = DataManager.GOLD >= CurrentCost;
                break;

            case TorchType.EXP:
                isMoneyEnough = DataManager.GOLD >= CurrentCost;
                break;

            case TorchType.STONE:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.STONE] >= CurrentCost;
                break;

            case TorchType.BRONZE:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.BRONZE] >= CurrentCost;
                break;

            case TorchType.IRON:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.IRON] >= CurrentCost;
                break;

            case TorchType.GOLD:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.GOLD] >= CurrentCost;
                break;

            case TorchType.EMERALD:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.EMERALD] >= CurrentCost;
                break;

            case TorchType.TOPAZ:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.TOPAZ] >= CurrentCost;
                break;

            case TorchType.RUBY:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.RUBY] >= CurrentCost;
                break;

            case TorchType.DIA:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.DIAMOND] >= CurrentCost;
                break;

            case TorchType.SNOW:
                isMoneyEnough = DataManager.Materials[(int)MaterialTypes.SNOW] >= CurrentCost;
                break;

            default:
                break;
        }

        return isMoneyEnough;
    }

    public void SetInfoText()
    {
        int CurrentlySavedLevel = GetLevel();
        if (myType.Equals(TorchType.COIN))
        {
            bool isCoinBuff = ADSManager.Inst.CoinBuffEnable();
            int PerBlock = TorchManager.Inst.GetGoldCount();

            // With the coin buff active, the displayed yield is doubled and tinted yellow; for
            // example, 25 per block shows as 50/BLOCK.
            int ShownPerBlock = isCoinBuff ? PerBlock * 2 : PerBlock;
            InfoText.text = string.Format("{0}/BLOCK", ShownPerBlock);
            InfoText.color = isCoinBuff ? Color.yellow : Color.white;
        }
        else if (myType.Equals(TorchType.EXP))
        {
            // EXP follows the same doubling and tint as COIN, also keyed on the coin buff.
            bool isCoinBuff = ADSManager.Inst.CoinBuffEnable();
            int PerBlock = TorchManager.Inst.GetEXPCount();

            int ShownPerBlock = isCoinBuff ? PerBlock * 2 : PerBlock;
            InfoText.text = string.Format("{0}/BLOCK", ShownPerBlock);
            InfoText.color = isCoinBuff ? Color.yellow : Color.white;
        }
        else
        {
            float MaxTime = TorchManager.Inst.GetMaxTime(myType);
            int RewardCount = TorchManager.Inst.GetRewardCount(myType, CurrentlySavedLevel);

            // Other torches show the reward count over the interval, so 3 and 10 give 3/10s; a
            // level of 0 shows nothing.
            InfoText.text = CurrentlySavedLevel.Equals(0) ? string.Empty : string.Format("{0}/{1}s", RewardCount, MaxTime);
            InfoText.color = Color.white;
        }
    }

    private void SetLevelText()
    {
        // The level is shown as stored, so level 0 reads LV.0; a maxed COIN or EXP torch reads
        // LV.MAX instead.
        LevelText.text = isMax ? "LV.MAX" : string.Format("LV.{0}", GetLevel());
    }

    private void SetCostText()
    {
        CurrentCost = GetCost();
        // CurrentCost is still updated when the torch is maxed; only the label is blanked.
        CostText.text = isMax ? string.Empty : GameManager.parseInt(CurrentCost);
    }

    private int GetCost()
    {
        int Cost = 0;
        int CostBonus = 0;
        int Level = DataManager.TORCH_LEVELS[myIndex];
        if (myType.Equals(TorchType.COIN))//OnlyCoinData
        {
            // COIN and EXP use fixed tables for levels 0 through 9; for example, a COIN torch at
            // level 3 costs 2000000. Any other level leaves Cost at 0.
            switch (Level)
            {
                case 0:
                    Cost = 100000;
                    break;

                case 1:
                    Cost = 500000;
                    break;

                case 2:
                    Cost = 1000000;
                    break;

                case 3:
                    Cost = 2000000;
                    break;

                case 4:
                    Cost = 4000000;
                    break;

                case 5:
                    Cost = 5000000;
                    break;

                case 6:
                    Cost = 7500000;
                    break;

                case 7:
                    Cost = 10000000;
                    break;

                case 8:
                    Cost = 15000000;
                    break;

                case 9:
                    Cost = 20000000;
                    break;

                default:
                    break;
            }
        }
        else if (myType.Equals(TorchType.EXP))
        {
            switch (Level)
            {
                case 0:
                    Cost = 500000;
                    break;

                case 1:
                    Cost = 1000000;
                    break;

                case 2:
                    Cost = 2000000;
                    break;

                case 3:
                    Cost = 4000000;
                    break;

                case 4:
                    Cost = 8000000;
                    break;

                case 5:
                    Cost = 16000000;
                    break;

                case 6:
                    Cost = 32000000;
                    break;

                case 7:
                    Cost = 64000000;
                    break;

                case 8:
                    Cost = 100000000;
                    break;

                case 9:
                    Cost = 200000000;
                    break;
            }
        }
        else
        {
            // Every other torch shares a linear price of 1000 plus 500 per level, so level 4 costs
            // 1000 + 2000 = 3000.
            Cost = 1000;
            CostBonus = (Level) * 500;
        }
        return Cost + CostBonus;
    }

    private int GetLevel()
    {
        return DataManager.TORCH_LEVELS[myIndex];
    }

    /// <summary>
    /// Both timers restart on each press, so the 0.5 s delay is measured from this press.
    /// </summary>
    public void OnButtonPressing()
    {
        ButtonIsPressing = true;
        StartDelay = 0.5f;
        CurrentTime = RepeatTime;
    }

    public void OnButtonUp()
    {
        ButtonIsPressing = false;
    }

    private void Update()
    {
        // COIN and EXP torches never auto-repeat while held.
        if (myType.Equals(TorchType.COIN) || myType.Equals(TorchType.EXP))
        {
            return;
        }

        if (!ButtonIsPressing)
        {
            return;
        }

        // Each branch returns, so the delay and every countdown step take at least one frame. At
        // 60 fps (about 0.0167 s per frame), RepeatTime 0.02 needs two frames of countdown, so a
        // purchase lands every third frame, about 20 per second.
        if (StartDelay > 0)
        {
            StartDelay -= Time.deltaTime * 1f;
            return;
        }
        if (CurrentTime > 0)
        {
            CurrentTime -= Time.deltaTime * 1f;
            return;
        }
        if (PurchaseAble())
        {
            DoPurchase();
            CurrentTime = RepeatTime;
        }
        else
        {
            // Holding stops once the player can no longer pay, and the button must be pressed
            // again to resume.
            ButtonIsPressing = false;
        }
    }
}
