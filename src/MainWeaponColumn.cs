/*
 * Drives one row of the weapon panel. It shows whether the weapon is unlocked at the player's
 * level, its level, damage and next upgrade cost, and which of the upgrade, equip or locked
 * visuals applies. SetStats recomputes these values and then calls SetGraphics, which
 * GameManager.OnGetCoin also triggers so that affordability follows the gold balance. SetGraphics
 * remembers the last visual state in Stats and skips reapplying it when nothing changed. Upgrades
 * come from DoUpgrade, either directly or repeated from Update while the button is held.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainWeaponColumn : MonoBehaviour
{
    [HideInInspector] public RectTransform myRect;
    private Transform myTransform;

    public WeaponType myType;

    [Space(10)]
    public Image BoxImage;

    public Image IconImage;
    public Image ButtonImage;
    public Button myButton;
    public Button EquipButton;

    public Text LevelText;
    public Text NameText;
    public Text DamageText;
    public Text CostText;
    public Text UnlockText;

    [HideInInspector] public int CurrentLevel;
    /// <summary>
    /// Last visual state applied by SetGraphics; Start sets it to IDLE so the next SetGraphics call
    /// applies a state whatever branch it takes.
    /// </summary>
    public ColumnStats Stats;

    /// <summary>
    /// Cached from myType in Awake; it indexes DataManager.WEAPON_LEVELS and DataBox.WeaponInfos.
    /// </summary>
    private int INDEX;

    /// <summary>
    /// Weapon name looked up once in Start and shown only while the weapon is unlocked.
    /// </summary>
    private string TempName;

    private float CurrentTime;
    private float RepeatTime = 0.02f;
    private bool ButtonIsPressing;
    private float StartDelay = 0.5f;

    private void Awake()
    {
        GameManager.OnGetCoin += SetGraphics;
        GameManager.OnStageSuccess += OnStageSuccess;
        myTransform = transform;
        myRect = GetComponent<RectTransform>();
        INDEX = (int)myType;
    }

    // The events are static and outlive this scene, so they must let go of it.
    private void OnDestroy()
    {
        GameManager.OnGetCoin -= SetGraphics;
        GameManager.OnStageSuccess -= OnStageSuccess;
    }

    private void Start()
    {
        EquipButton.onClick.AddListener(() => { DoEquipOnMain(); });
        Stats = ColumnStats.IDLE;
        TempName = WeaponManager.Inst.DataBox.FindInfo(myType).WeaponName;
        SetNameText(HasThis());
    }

    private void OnStageSuccess()
    {
    }

    /// <summary>
    /// SetParent keeps the world transform by default, so scale and anchored position are reset to
    /// place the row at the new parent's anchor at its own size.
    /// </summary>
    public void DoParent(Transform tp)
    {
        myTransform.SetParent(tp);
        myTransform.localScale = Vector3.one;
        myRect.anchoredPosition3D = Vector3.zero;
    }

    public void Initilize()
    {
        SetStats();
    }

    //Buttons

    public void DoUpgrade()
    {
        // Affordability is checked again here because Update can call this on each repeat.
        if (!PurchaseAble())
        {
            return;
        }

        SoundManager.Inst.OnUpgrade();

        // Gold is charged at the cost TakeCost returns before the level is raised; SetStats then
        // recomputes the cost for the new level.
        DataManager.SetGold(false, WeaponManager.Inst.TakeCost(myType));

        DataManager.SetWeaponUpgrade(INDEX);

        SetStats();

        MainUpgradeAnimation();
        TutorialManager.Inst.CheckClearTuto2(false);
    }

    public void DoEquipOnMain()
    {
        WeaponManager.Inst.DoEquipOnMain(myType);
    }

    private void MainUpgradeAnimation()
    {
        DamageText.DOKill();
        LevelText.DOKill();
        DamageText.transform.DOKill();
        LevelText.transform.DOKill();
        DamageText.transform.localScale = Vector3.one;
        LevelText.transform.localScale = Vector3.one;
        // The base colours match those SetADS uses, so the yoyo flash to yellow and back ends on
        // the normal colour.
        DamageText.color = ADSManager.Inst.DamageBuffEnable() ? Color.yellow : Color.white;
        LevelText.color = Color.white;

        Color FlashColor = Color.yellow;
        float duration = 0.1f;

        DamageText.DOColor(FlashColor, duration).SetLoops(2, LoopType.Yoyo);
        LevelText.DOColor(FlashColor, duration).SetLoops(2, LoopType.Yoyo);
        DamageText.transform.DOScale(Vector3.one * 1.2f, duration).SetLoops(2, LoopType.Yoyo);
        LevelText.transform.DOScale(Vector3.one * 1.2f, duration).SetLoops(2, LoopType.Yoyo);
    }

    public void SetGraphics()
    {
        // Rows are skipped while another tab is shown, and their cached Stats stay unchanged until
        // a call arrives while the weapon tab is current.
        if (UIManager.Inst.GetCurrentToggle() != TogglePanelTypes.WEAPON)
        {
            return;
        }

        if (HasThis())
        {
            BoxImage.sprite = WeaponManager.Inst.BoxEnableSprite;

            UnlockText.enabled = false;
            ButtonImage.enabled = true;

            // Only the equipped weapon can be upgraded from this row; other unlocked weapons show
            // an equip button instead of the cost.
            bool isEquip = PlayerController.CurrentEquip.Equals(myType);
            CostText.gameObject.SetActive(isEquip);

            EquipButton.gameObject.SetActive(!isEquip);

            if (isEquip)
            {
                if (PurchaseAble())
                {
                    // Each branch returns early when its state is already applied, so repeated
                    // coin events don't redo sprite swaps. The tutorial check runs only on
                    // entering ON.
                    if (Stats.Equals(ColumnStats.ON))
                    {
                        return;
                    }
                    Stats = ColumnStats.ON;
                    myButton.gameObject.SetActive(true);
                    ButtonImage.sprite = UIManager.Inst.ButtonEnableSprite;
                    CostText.color = Color.white;

                    TutorialManager.Inst.CheckClearTuto2(true);
                }
                else
                {
                    if (Stats.Equals(ColumnStats.ON_NOMONEY))
                    {
                        return;
                    }
                    Stats = ColumnStats.ON_NOMONEY;
                    ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
                    myButton.gameObject.SetActive(false);
                    CostText.color = Color.gray;
                }
            }
            else
            {
                if (Stats.Equals(ColumnStats.NON_EQUIP))
                {
                    return;
                }
                Stats = ColumnStats.NON_EQUIP;
                myButton.gameObject.SetActive(false);
                ButtonImage.sprite = UIManager.Inst.ButtonNonEquipSprite;
                return;
            }
        }
        else
        {
            // These visibility calls run before the state check, so they are applied even when the
            // row was already LOCKED.
            CostText.gameObject.SetActive(false);
            EquipButton.gameObject.SetActive(false);
            if (Stats.Equals(ColumnStats.LOCKED))
            {
                return;
            }
            Stats = ColumnStats.LOCKED;
            BoxImage.sprite = WeaponManager.Inst.BoxDisableSprite;
            SetUnLockText();
            EquipButton.gameObject.SetActive(false);
            myButton.gameObject.SetActive(false);
            CostText.gameObject.SetActive(false);
            UnlockText.enabled = true;
            ButtonImage.enabled = false;
            return;
        }
    }

    //Setters
    public void SetStats()
    {
        bool hasThis = HasThis();

        // The cost for the current level is stored in the data box's SavedCost for this weapon
        // before the texts are drawn.
        int Level = DataManager.WEAPON_LEVELS[INDEX];
        int Cost = WeaponManager.Inst.DataBox.GetCost(myType, Level);
        WeaponManager.Inst.DataBox.WeaponInfos[INDEX].SavedCost = Cost;

        SetLevelText(Level, hasThis);
        SetCostText(Cost);
        SetNameText(hasThis);
        SetADS();
        SetIconImage(hasThis);
        SetGraphics();
    }

    private void SetLevelText(int Level, bool hasThis)
    {
        CurrentLevel = Level;
        if (hasThis)
        {
            // Stored levels are zero-based, so level 0 shows as LV.1.
            LevelText.text = string.Format("LV.{0}", CurrentLevel + 1);
        }
        else
        {
            LevelText.text = string.Empty;
        }
    }

    private void SetCostText(long Cost)
    {
        CostText.gameObject.SetActive(true);
        // The figure shown comes from TakeCost(myType), the same value PurchaseAble and DoUpgrade
        // use.
        CostText.text = GameManager.parseInt(WeaponManager.Inst.TakeCost(myType));
    }

    public void SetADS()
    {
        bool hasThis = HasThis();
        bool isADS = ADSManager.Inst.DamageBuffEnable();
        DamageText.color = isADS ? Color.yellow : Color.white;
        SetDamageText(hasThis);
    }

    private void SetDamageText(bool isUnlock)
    {
        if (!isUnlock)
        {
            DamageText.text = string.Empty;
            return;
        }

        DamageText.text = string.Format("{0}", GetDamage());
    }

    private long GetDamage()
    {
        // With the damage buff active the shown damage is doubled, so 150 shows as 300.
        long Damage = PlayerController.Inst.FindDamage(false, myType);
        if (ADSManager.Inst.DamageBuffEnable())
        {
            Damage *= 2;
        }
        return Damage;
    }

    private void SetNameText(bool isUnlock)
    {
        NameText.text = isUnlock ? TempName : "????";
    }

    private void SetUnLockText()
    {
        // The unlock level is shown one-based, so an unlock level of 4 reads LEVEL 5.
        UnlockText.text = string.Format("UNLOCK\nLEVEL {0}", WeaponManager.Inst.DataBox.GetUnlockLevel(myType) + 1);
    }

    private void SetIconImage(bool isUnlock)
    {
        IconImage.color = isUnlock ? Color.white : Color.black;
    }

    #region Boolean
    private bool PurchaseAble()
    {
        return DataManager.GOLD >= WeaponManager.Inst.TakeCost(myType);
    }

    public bool HasThis()
    {
        // A weapon counts as unlocked once the player's level reaches its unlock level; no
        // separate ownership flag is consulted.
        return LevelManager.Inst.USER_LEVEL >= WeaponManager.Inst.DataBox.GetUnlockLevel(myType);
    }
    #endregion

    public void SetColumnPosition(float X)
    {
        myRect.anchoredPosition = new Vector2(X, 0);
    }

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
        // Uses the same hold-to-repeat timing as the torch rows: 0.5 s before the first repeat,
        // then one attempt each time the 0.02 s countdown runs out, with each step taking at least
        // one frame.
        if (!ButtonIsPressing)
        {
            return;
        }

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
            DoUpgrade();
            CurrentTime = RepeatTime;
        }
        else
        {
            // Holding stops when gold runs short, and a new press is needed to resume.
            ButtonIsPressing = false;
        }
    }
}
