/*
 * Tracks running counters for each mission type, derives a goal that grows with how often that
 * mission has been cleared, and drives the mission panel and its notification dot. Counters and
 * clear levels load from ObscuredPrefs in Awake, and DoMission or DoLevelUp write each change back
 * at once. GameManager events, a one-second playtime timer in Update and outside callers all feed
 * DoMission. DoMission then refreshes the matching panel column or, with the panel closed, may
 * light the dot. Columns and the dot check both read GetCurrent and GetTarget, and a goal counts
 * as met once current reaches target.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    public static MissionManager Inst;

    [Space(10)]
    private ObscuredInt TOTAL_CLEAR_STAGE;
    private ObscuredInt TOTAL_BREAK_BLOCK;
    private ObscuredInt TOTAL_UPGRADE_WEAPON;
    private ObscuredInt TOTAL_TORCH_UPGRADE;
    private ObscuredInt TOTAL_UPGRADE_PET;
    private ObscuredInt TOTAL_PURCHASE_BOX;
    private ObscuredInt TOTAL_BOX_PURCHASE_COUNT;
    private ObscuredInt BOX_OPEN_COUNT;
    private ObscuredInt WATCH_ADS_COUNT;
    private ObscuredInt PLAYTIME;

    /// <summary>
    /// Holds one clear level per MissionType, indexed by (int)type; Awake replaces whatever the
    /// Inspector holds.
    /// </summary>
    public ObscuredInt[] MissionClearLevels;
    /// <summary>
    /// Seconds left until the next playtime tick; Update counts it down.
    /// </summary>
    private float SavedTime;
    public Sprite ButtonDisable;
    public Sprite ButtonEnable;
    public Sprite[] BoxSprites;

    /// <summary>
    /// Each column carries its own myType. InitAllColumns and DoLevelUp find columns by that type.
    /// OnJoinMain and DoMission instead refresh the column at index (int)type, so they hit the
    /// right column only when the list is ordered by enum value.
    /// </summary>
    public List<MissionColumn> MissionColumnsList = new List<MissionColumn>();
    [Header("UI")]
    public Transform MissionPanel;
    public Transform PanelBox;
    public RectTransform GridHead;
    public Image BackgroundImage;
    public Image DotImage;
    /// <summary>
    /// Clear levels are stored under this prefix plus the type's number, for example
    /// MISSION_LEVELS3 for the type whose value is 3.
    /// </summary>
    string DB_MISSION_LEVELS = "MISSION_LEVELS";
    string DB_TOTAL_CLEAR_STAGE = "TOTAL_CLEAR_STAGE";
    string DB_TOTAL_BREAK_BLOCK = "TOTAL_BREAK_BLOCK";
    string DB_TOTAL_UPGRADE_WEAPON = "TOTAL_UPGRADE_WEAPON";
    string DB_TOTAL_TORCH_UPGRADE = "TOTAL_TORCH_UPGRADE";
    string DB_TOTAL_UPGRADE_PET = "TOTAL_UPGRADE_PET";

    string DB_TOTAL_BOX_PURCHASE_COUNT = "TOTAL_BOX_PURCHASE_COUNT";
    string DB_BOX_OPEN_COUNT = "BOX_OPEN_COUNT";
    string DB_WATCH_ADS_COUNT = "WATCH_ADS_COUNT";
    string DB_PLAYTIME = "PLAYTIME";


    /// <summary>
    /// This flag is static so other scripts can check whether the panel is open; DoMission reads it
    /// to choose between refreshing a column and checking the dot.
    /// </summary>
    public static bool MissionPanelIsOn = false;

    //_____________________________FUNCTIONS_______________________________

    private void Awake()
    {
        // Each handler turns one game event into a DoMission call, except OnJoinMain, which
        // rebuilds the panel state.
        GameManager.OnJoinMain += OnJoinMain;
        GameManager.OnAddPet += OnAddPet;
        GameManager.OnUpgradeWeapon += OnUpgradeWeapon;
        GameManager.OnStageSuccess += OnStageSuccess;

        // The array is sized from the enum so every value has a slot. Indexing by (int)type
        // elsewhere relies on the enum's values running from 0 to count minus 1.
        MissionClearLevels = new ObscuredInt[System.Enum.GetValues(typeof(MissionType)).Length];
        Inst = this;
        SavedTime = 1;


        for (int i = 0; i < MissionClearLevels.Length; i++)
        {
            // A missing key means the mission has never been cleared, so it starts at level 0; the
            // counters below default to 0 in the same way.
            MissionClearLevels[i] = ObscuredPrefs.HasKey(DB_MISSION_LEVELS + i) ? ObscuredPrefs.GetInt(DB_MISSION_LEVELS + i) : 0;
        }
        TOTAL_CLEAR_STAGE = ObscuredPrefs.HasKey(DB_TOTAL_CLEAR_STAGE) ? ObscuredPrefs.GetInt(DB_TOTAL_CLEAR_STAGE) : 0;
        TOTAL_BREAK_BLOCK = ObscuredPrefs.HasKey(DB_TOTAL_BREAK_BLOCK) ? ObscuredPrefs.GetInt(DB_TOTAL_BREAK_BLOCK) : 0;
        TOTAL_UPGRADE_WEAPON = ObscuredPrefs.HasKey(DB_TOTAL_UPGRADE_WEAPON) ? ObscuredPrefs.GetInt(DB_TOTAL_UPGRADE_WEAPON) : 0 ;
        TOTAL_TORCH_UPGRADE = ObscuredPrefs.HasKey(DB_TOTAL_TORCH_UPGRADE) ? ObscuredPrefs.GetInt(DB_TOTAL_TORCH_UPGRADE) : 0;
        TOTAL_UPGRADE_PET = ObscuredPrefs.HasKey(DB_TOTAL_UPGRADE_PET) ?  ObscuredPrefs.GetInt(DB_TOTAL_UPGRADE_PET) : 0;


        TOTAL_BOX_PURCHASE_COUNT = ObscuredPrefs.HasKey(DB_TOTAL_BOX_PURCHASE_COUNT) ? ObscuredPrefs.GetInt(DB_TOTAL_BOX_PURCHASE_COUNT) : 0;
        BOX_OPEN_COUNT = ObscuredPrefs.HasKey(DB_BOX_OPEN_COUNT) ? ObscuredPrefs.GetInt(DB_BOX_OPEN_COUNT) : 0;
        WATCH_ADS_COUNT = ObscuredPrefs.HasKey(DB_WATCH_ADS_COUNT) ? ObscuredPrefs.GetInt(DB_WATCH_ADS_COUNT) : 0;
        PLAYTIME = ObscuredPrefs.HasKey(DB_PLAYTIME) ? ObscuredPrefs.GetInt(DB_PLAYTIME) : 0;
    }

    // The events are static and outlive this scene, so they must let go of it.
    private void OnDestroy()
    {
        GameManager.OnJoinMain -= OnJoinMain;
        GameManager.OnAddPet -= OnAddPet;
        GameManager.OnUpgradeWeapon -= OnUpgradeWeapon;
        GameManager.OnStageSuccess -= OnStageSuccess;
    }



    void OnJoinMain()
    {

        // Every column is refreshed from saved state before the panel is hidden, so the values are
        // current when it is next shown.
        for (int i = 0; i < MissionColumnsList.Count; i++)
        {
            MissionType type = MissionColumnsList[i].myType;
            int indexType = (int)type;
            int Level = GetLevel(type);
            int Current = GetCurrent(type);
            int Target = GetTarget(type);
            MissionColumnsList[indexType].Reset(Level, Current, Target);
        }
        MissionPanel.gameObject.SetActive(false);
        MissionPanelIsOn = false;
        for (int i = MissionColumnsList.Count - 1; i >= 0; i--)
        {
            MissionColumnsList[i].DoClose();
        }
        
        // The dot is recomputed from scratch here because the panel is closed at this point.
        CheckDotsAll();
    }

    void OnAddPet()
    {
        DoMission(MissionType.PET_UPGRADE_ALL);
    }
    void OnStageSuccess()
    {
        Inst.DoMission(MissionType.CLEARSTAGE);

    }
    void OnUpgradeWeapon()
    {
        DoMission(MissionType.WEAPON_UPGRADE_ALL);
    }


    /// <summary>
    /// Adds one to the counter for myType and saves it right away, so progress survives a quit
    /// between calls. PLAYER_LEVEL has no counter here; GetCurrent reads its progress from
    /// LevelManager.
    /// </summary>
    public void DoMission(MissionType myType)
    {
        switch (myType)
        {
            case MissionType.PLAYER_LEVEL:


                break;
            case MissionType.BREAK_BLOCK_ALL:
                TOTAL_BREAK_BLOCK++;
                ObscuredPrefs.SetInt(DB_TOTAL_BREAK_BLOCK, TOTAL_BREAK_BLOCK);

                break;
            case MissionType.CLEARSTAGE:
                TOTAL_CLEAR_STAGE++;
                ObscuredPrefs.SetInt(DB_TOTAL_CLEAR_STAGE, TOTAL_CLEAR_STAGE);

               
                break;
            case MissionType.WEAPON_UPGRADE_ALL:
                TOTAL_UPGRADE_WEAPON++;
                ObscuredPrefs.SetInt(DB_TOTAL_UPGRADE_WEAPON, TOTAL_UPGRADE_WEAPON);

                break;
            case MissionType.TORCH_UPGRADE:
                TOTAL_TORCH_UPGRADE++;
                ObscuredPrefs.SetInt(DB_TOTAL_TORCH_UPGRADE, TOTAL_TORCH_UPGRADE);
                break;
            case MissionType.PET_UPGRADE_ALL:
                TOTAL_UPGRADE_PET++;
                ObscuredPrefs.SetInt(DB_TOTAL_UPGRADE_PET, TOTAL_UPGRADE_PET);
                break;
            case MissionType.BOX_PURCHASE:
                TOTAL_BOX_PURCHASE_COUNT++;
                ObscuredPrefs.SetInt(DB_TOTAL_BOX_PURCHASE_COUNT, TOTAL_BOX_PURCHASE_COUNT);
                break;
            case MissionType.BOX_OPEN:
                BOX_OPEN_COUNT++;
                ObscuredPrefs.SetInt(DB_BOX_OPEN_COUNT, BOX_OPEN_COUNT);
                break;
            case MissionType.WATCH_ADS:
                WATCH_ADS_COUNT++;
                ObscuredPrefs.SetInt(DB_WATCH_ADS_COUNT, WATCH_ADS_COUNT);
                break;
            case MissionType.PLAYTIME:
                PLAYTIME++;
                // DoTimeTick reaches this case once per second, so this save also runs every
                // second.
                ObscuredPrefs.SetInt(DB_PLAYTIME, PLAYTIME);
                break;
        }
        // While the panel is closed this can only turn the dot on. A goal that is no longer
        // complete does not clear it here; CheckDotsAll does that. While it is open the dot stays
        // hidden.
        if (!MissionPanelIsOn)
        {
            CheckDot(myType);
            return;
        }
        // The open panel shows the new count at once; this depends on the column order noted at
        // MissionColumnsList.
        int indType = (int)myType;
        int Lev = GetLevel(myType);
        int Cur = GetCurrent(myType);
        int Targ = GetTarget(myType);
        MissionColumnsList[indType].Reset(Lev, Cur, Targ);
       
    }

    void CheckDot(MissionType type)
    {
        // A goal is complete once the counter reaches its target. For example, BREAK_BLOCK_ALL at
        // level 0 has a target of 500, so the 500th block lights the dot. The tutorial is told of
        // every complete goal found, even when the dot was already lit.
        int Cur = GetCurrent(type);
        int Targ = GetTarget(type);
        bool Complete = Cur >= Targ;
        if (Complete)
        {
            SetDot(true);
            TutorialManager.Inst.CheckClearTuto4(true);
        }
    }

    void CheckDotsAll()
    {
        // Clearing first leaves the dot lit only if at least one column's goal is still complete.
        // A dot that was lit and still applies goes off and back on, so SetDot plays the clear
        // sound again.
        SetDot(false);
        for (int i = 0; i < MissionColumnsList.Count; i++)
        {
           CheckDot(MissionColumnsList[i].myType);
        }
    }

    void SetDot(bool tru)
    {
        // The sound plays only on the switch from hidden to shown, so several complete goals in
        // one pass give a single sound.
        if (tru)
        {
            if (!DotImage.enabled)
            {
                DotImage.enabled = true;
                SoundManager.Inst.OnMissionClear();
            }
        }
        else
        {
            if (DotImage.enabled)
            {
                DotImage.enabled = false;
            }
        }
    }

    public void SetMissionPanel(bool tru)
    {
        MissionPanel.gameObject.SetActive(tru);
        MissionPanelIsOn = tru;
        SoundManager.Inst.OnButtonPress();
        if (tru)
        {
            TutorialManager.Inst.CheckClearTuto4(false);
            // The box starts at 95% size with a clear backdrop. Over 0.7 seconds it grows to full
            // size with an overshooting ease while the backdrop fades to 80% alpha.
            PanelBox.localScale = Vector3.one * 0.95f;
            BackgroundImage.color = Color.clear;
            // Stops any scale tween still running on the box, so reopening quickly does not leave
            // two tweens fighting over its scale.
            PanelBox.DOKill();
            float duration = 0.7f;
            PanelBox.DOScale(Vector3.one, duration).SetEase(Ease.OutBack);
            BackgroundImage.DOFade(0.8f, duration);
            // Moves the grid head back to y = 0 and keeps its x.
            GridHead.anchoredPosition = new Vector2(GridHead.anchoredPosition.x, 0);
            InitAllColumns();
            // The dot is hidden here; closing the panel runs CheckDotsAll, which brings it back if
            // any goal is complete.
            SetDot(false);
        }
        else
        {
            for (int i = MissionColumnsList.Count - 1; i >= 0; i--)
            {
                MissionColumnsList[i].DoClose();
            }
            CheckDotsAll();
        }
    }
    private void Update()
    {
        // Time.deltaTime is scaled, so a time scale of 0 stops playtime from counting. The tick
        // fires on the frame after the countdown drops to 0 or below, and the overshoot is
        // dropped. With 0.3-second frames the timer goes 1, 0.7, 0.4, 0.1, -0.2, and the next
        // frame ticks, so one count spans 1.5 seconds.
        if ( SavedTime > 0)
        {
            SavedTime -= Time.deltaTime * 1;
        }
        else
        {
            DoTimeTick();
        }
    }
    void DoTimeTick()
    {
        SavedTime = 1;
        DoMission(MissionType.PLAYTIME);
    }
    void InitAllColumns()
    {
        // Columns are looked up by their own type here, so this works whatever order the list has.
        for (int i = MissionColumnsList.Count - 1; i >= 0; i--)
        {
            MissionType type = MissionColumnsList[i].myType;
            MissionColumnsList[i].Reset(GetLevel(type), GetCurrent(type), GetTarget(type));
        }
    }

    /// <summary>
    /// Raises the clear level, saves it under the same key Awake reads and reports it to analytics.
    /// Counters are not reset, so the next goal is measured against the running total. For example,
    /// clearing CLEARSTAGE at level 0 (target 5) with 5 stages leaves 5 toward a new target of 15.
    /// Every column with this type is refreshed.
    /// </summary>
    public void DoLevelUp(MissionType type)
    {
        int indType = (int)type;
        MissionClearLevels[indType]++;
        ObscuredPrefs.SetInt(DB_MISSION_LEVELS + indType.ToString(), MissionClearLevels[indType]);
        UnityAnalyticsManager.Inst.OnClearMission(type, MissionClearLevels[indType]);

        for (int i = MissionColumnsList.Count - 1; i >= 0; i--)
        {
            if (MissionColumnsList[i].myType.Equals(type))
            {
                MissionColumnsList[i].Reset(GetLevel(type), GetCurrent(type), GetTarget(type));

            }
        }
    }

    int GetLevel(MissionType type)
    {
        return MissionClearLevels[(int)type];
    }
    public int GetCurrent(MissionType type)
    {
        // Types with no branch below leave Current at 0.
        int Current = 0;
        switch (type)
        {
            case MissionType.PLAYER_LEVEL:
                Current = LevelManager.Inst.USER_LEVEL;
                break;
            case MissionType.BREAK_BLOCK_ALL:
                Current = TOTAL_BREAK_BLOCK;
                break;
            case MissionType.CLEARSTAGE:
                Current = TOTAL_CLEAR_STAGE;
                break;
            default:
                if (type.Equals(MissionType.WEAPON_UPGRADE_ALL))
                {

                    Current = TOTAL_UPGRADE_WEAPON;

                }
                else if (type.Equals(MissionType.TORCH_UPGRADE))
                {
                    Current = TOTAL_TORCH_UPGRADE;
                }
                else if (type.Equals(MissionType.PET_UPGRADE_ALL))
                {
                    Current = TOTAL_UPGRADE_PET;
                }
                else if (type.Equals(MissionType.BOX_PURCHASE))
                {
                    Current = TOTAL_BOX_PURCHASE_COUNT;
                }
                else if (type.Equals(MissionType.BOX_OPEN))
                {
                    Current = BOX_OPEN_COUNT;
                }
                else if (type.Equals(MissionType.WATCH_ADS))
                {
                    Current = WATCH_ADS_COUNT;
                }
                else if (type.Equals(MissionType.PLAYTIME))
                {
                    Current = PLAYTIME;
                }
                break;
        }
        // Player level is reported one higher than USER_LEVEL, so a USER_LEVEL of 4 reads as 5 and
        // meets the level-0 target of 5.
        if (type.Equals(MissionType.PLAYER_LEVEL))
        {
            Current++;
        }
        return Current;
    }
    public int GetTarget(MissionType type)
    {
        int Target = 0;
        // A negative saved level is treated as 0, so the first tier applies.
        int Lev = MissionClearLevels[(int)type];
        if (Lev < 0)
        { Lev = 0; }
        // Each type has its own table, with a few fixed tiers followed by targets that grow with
        // the level. BREAK_BLOCK_ALL gives 500, 2000, then 5000 at level 2 and 10000 at level 3.
        // CLEARSTAGE gives 5, 15, 50, then 100 at level 3 and 200 at level 4.
        switch (type)
        {
            case MissionType.PLAYER_LEVEL: // target is player level
                if (Lev.Equals(0))
                {
                    Target = 5;
                }
                else
                {
                    Target = Lev * 10;
                }
                break;
            case MissionType.BREAK_BLOCK_ALL:
                if (Lev.Equals(0))
                {
                    Target = 500;
                }
                else if (Lev.Equals(1))
                {
                    Target = 2000;
                }
                else
                {
                    Target = (Lev - 1) * 5000;
                }
                break;
            case MissionType.CLEARSTAGE:
                if (Lev.Equals(0))
                {
                    Target = 5;
                }
                else if (Lev.Equals(1))
                {
                    Target = 15;
                }
                else if (Lev.Equals(2))
                {
                    Target = 50;
                }
                else
                {
                    Target = (Lev - 2) * 100;
                }

                break;
            default:
                if (type.Equals(MissionType.WEAPON_UPGRADE_ALL)) // WEAPON TARGGET UPGRADE
                {
                    if (Lev.Equals(0))
                    {
                        Target = 50;
                    }
                    else if (Lev.Equals(1))
                    {
                        Target = 100;
                    }
                    else
                    {
                        // Level 2 gives 200 and level 3 gives 400; PET_UPGRADE_ALL below uses the
                        // same table.
                        Target = (Lev - 1) * 200;
                    }

                }
                else if (type.Equals(MissionType.TORCH_UPGRADE))
                {
                    if (Lev.Equals(0))
                    {
                        Target = 5;
                    }
                    else
                    {
                        Target = Lev * 10;
                    }
                }
                else if (type.Equals(MissionType.PET_UPGRADE_ALL))
                {
                    if (Lev.Equals(0))
                    {
                        Target = 50;
                    }
                    else if (Lev.Equals(1))
                    {
                        Target = 100;
                    }
                    else
                    {
                        Target = (Lev - 1) * 200;
                    }

                }
                else if (type.Equals(MissionType.BOX_PURCHASE))
                {
                    Target = (Lev + 1) * 10;
                }
                else if (type.Equals(MissionType.BOX_OPEN))
                {
                    Target = (Lev + 1) * 10;
                }
                else if (type.Equals(MissionType.WATCH_ADS))
                {
                    Target = (Lev + 1) * 15;
                }
                else if (type.Equals(MissionType.PLAYTIME))
                {

                    // Counted in playtime ticks: 500 at level 0, then 2000 at level 1 and 3000 at
                    // level 2.
                    if (Lev.Equals(0))
                    {
                        Target = 500;
                    }
                    else
                    {
                        Target = (Lev + 1) * 1000;
                    }

                }
                break;
        }
        // A type with no case keeps a Target of 0, which any count meets, so CheckDot treats it as
        // complete.
        return Target;
    }
    /// <summary>
    /// Maps a level to a reward box tier: below 2 is WOOD, 2 to 4 is IRON, 5 to 8 is SILVER, and 9
    /// or above is GOLD. Negative levels fall in WOOD.
    /// </summary>
    public GachaBoxType GetRewardBoxType(int Lev)
    {
        GachaBoxType gachaType = GachaBoxType.WOOD;
        if (Lev < 2)
        {
            gachaType = GachaBoxType.WOOD;
        }
        else if (Lev >=2 && Lev < 5)
        {
            gachaType = GachaBoxType.IRON;
        }
        else if (Lev >= 5 && Lev < 9)
        {
            gachaType = GachaBoxType.SILVER;
        }
        else if (Lev >= 9)
        {
            gachaType = GachaBoxType.GOLD;
        }

        return gachaType;
    }

}
