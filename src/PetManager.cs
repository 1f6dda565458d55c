/*
 * Runs the pets in the main scene and the pet panel UI. When GameManager raises OnJoinMain, the
 * main columns are laid out and each pet type with a level above zero is spawned, one per physics
 * step. Spawning takes a pooled pet and either adds a column to the main bar or refreshes the
 * existing one; the bar is then sorted by type and spaced out. In the panel, CurrentPopupTap picks
 * the pet shown in the top box: its icon, level, stats for this level and the next, and either an
 * upgrade button priced in gold or a mix button priced in materials. Stats come from DataBox per
 * type and levels, gold and materials from DataManager, while looping tweens on the upgrade button
 * and panel tab signal that an action is affordable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;
using UnityEngine.UI;

public class PetManager : MonoBehaviour
{
    #region Property

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other code reaches.
    /// </summary>
    public static PetManager Inst;
    /// <summary>
    /// Indexed by (int)PetTypeIndex in SpawnPet and SetTopTexts, so the array order must match the
    /// enum order.
    /// </summary>
    public Transform[] PetTransforms;
    /// <summary>
    /// Kept free of duplicates by AddOnPetList and RemoveOnPetList, and walked for type counts,
    /// stat resets, jumps and viewport saves.
    /// </summary>
    public List<PET> CurrentSpawnedPet = new List<PET>();
    /// <summary>
    /// Holds one column per pet type, because SpawnColumn checks HasSameColumn before adding one.
    /// </summary>
    public List<MainPetColumn> PetColumnsList = new List<MainPetColumn>();

    [HideInInspector]
    public PetDataBox DataBox;

    #endregion

    #region PetPanel

    public Transform PetPanel;

    [Header("TapsTopBox")]
    public List<PetTapColumn> PetTapColumnsList = new List<PetTapColumn>();

    /// <summary>
    /// DoMix, DoUpgrade and OnPetMixSuccess all act on this tap's type, and OnJoinMain sets it to
    /// the first tap so it has a value before the panel opens.
    /// </summary>
    private PetTapColumn CurrentPopupTap;
    public Transform TopBoxTransform;

    [Space(20f)]
    public Text TopLevelText;
    public Text TopNameText;
    public Image TopIconHeadImage;
    public Image TopIconFaceImage;
    public Image TopUpgradeButtonImage;

    public Image TopMixButtonImage;
    public Text TopMatText;
    public Image TopMatImage;
    public Text TopCostText;
    Button TopMixButton;
    Button TopUpgradeButton;

    public Text SkillNameText;
    public Color[] SkillNameColors;

    [Space(10f)]
    public Text BeforeLevelText;
    public Text BeforeDmgText;
    public Text BeforeSpdText;

    public Text AfterLevelText;
    public Text AfterDmgText;
    public Text AfterSpdText;

    [Space(10f)]
    public Transform ColumnObject;
    public RectTransform ColumnHead;
    public Transform PetPanelTapImage;
    public Transform SubButtonHead;
    RectTransform[] SubButtons;

    AutoGridSizing GridSizingScript;

    void Awake()
    {
        Inst = this;
        GameManager.OnAddPet += OnAddPet;
        GameManager.OnStageSuccess += OnStageSuccess;
        GameManager.OnJoinMain += OnJoinMain;
        GameManager.OnPetMixSuccess += OnPetMixSuccess;
        GameManager.OnGetMaterial += OnGetMaterial;

        TopMixButton = TopMixButtonImage.GetComponent<Button>();
        TopUpgradeButton = TopUpgradeButtonImage.GetComponent<Button>();

        // Looked up by object name once; if no such object exists, GetComponent is called on null
        // and Awake throws.
        DataBox = GameObject.Find("___PetDataBox").GetComponent<PetDataBox>();
        GridSizingScript = ColumnHead.GetComponent<AutoGridSizing>();

        // One entry per child of SubButtonHead, in sibling order.
        int count = SubButtonHead.childCount;
        SubButtons = new RectTransform[count];
        for (int i = 0; i < count; i++)
        {
            SubButtons[i] = SubButtonHead.GetChild(i).GetComponent<RectTransform>();
        }


        // Each loop grows the button to 1.05 with OutCirc and then settles it back to 1 with an
        // elastic ease, repeating forever.
        float growTime = 0.4f;
        float settleTime = 0.6f;
        UpgradeButtonAnimation = DOTween.Sequence();
        UpgradeButtonAnimation.Append(TopUpgradeButtonImage.transform.DOScale(Vector3.one * 1.05f, growTime).SetEase(Ease.OutCirc));
        UpgradeButtonAnimation.Append(TopUpgradeButtonImage.transform.DOScale(Vector3.one, settleTime).SetEase(Ease.OutElastic).SetDelay(growTime));
        UpgradeButtonAnimation.SetLoops(-1, LoopType.Restart);
        // DOTween sequences play as soon as they are built, so pausing keeps the button still
        // until SetUpgradeButton finds enough gold.
        UpgradeButtonAnimation.Pause();

        // Same pulse on the tab image's Y scale, up to 1.1; CheckPlusImage decides whether it
        // plays.
        TapImageAnimation = DOTween.Sequence();
        TapImageAnimation.Append(PetPanelTapImage.DOScaleY(1.1f, growTime).SetEase(Ease.OutCirc));
        TapImageAnimation.Append(PetPanelTapImage.DOScaleY(1f, settleTime).SetEase(Ease.OutElastic).SetDelay(growTime));
        TapImageAnimation.SetLoops(-1, LoopType.Restart);
        TapImageAnimation.Pause();
    }

    // The events are static and outlive this scene, so they must let go of it.
    void OnDestroy()
    {
        GameManager.OnAddPet -= OnAddPet;
        GameManager.OnStageSuccess -= OnStageSuccess;
        GameManager.OnJoinMain -= OnJoinMain;
        GameManager.OnPetMixSuccess -= OnPetMixSuccess;
        GameManager.OnGetMaterial -= OnGetMaterial;
    }

    private void OnAddPet()
    {
        ResetAllColumns();
    }

    private void OnStageSuccess()
    {
        DoPetsJump();
    }
    private void OnJoinMain()
    {
        CurrentPopupTap = PetTapColumnsList[0];
        SetMainColumns();
        InfoPanel.gameObject.SetActive(false);
        PetPanelIsOn = false;
        // Spawning starts 0.2 seconds after joining the main scene.
        StartCoroutine(DelaySpawn());
    }

    private IEnumerator DelaySpawn()
    {
        bool HasThis = false;
        yield return new WaitForSeconds(0.2f);
        // The loop index doubles as the PetTypeIndex value, and yielding after each spawn spreads
        // the spawns over successive fixed updates.
        for (int i = 0; i < DataManager.PET_LEVELS.Length; i++)
        {
            if (DataManager.PET_LEVELS[i] > 0)
            {
                HasThis = true;
                SpawnPet((PetTypeIndex)i);
                yield return new WaitForFixedUpdate();
			}
		}

        // Plays the spawn sound if at least one pet was spawned, otherwise the mission-clear
        // sound.
        if (HasThis) { SoundManager.Inst.OnPetSpawned(); }
        else { SoundManager.Inst.OnMissionClear(); }
    }

    private void ResetAllColumns()
    {
        for (int i = 0; i < PetColumnsList.Count; i++)
        {
            PetColumnsList[i].DoGraphics();
        }
    }










    /// <summary>
    /// Opening resets the box to 0.95 scale and the backdrop to clear, then grows the box
    /// elastically over 0.7 s and fades the backdrop to 0.9 over 0.35 s, selecting the first tap
    /// without the top-box bounce. Closing only hides the panel and plays the button sound.
    /// </summary>
    public void SetInformationPanel(bool tru)
    {
        InfoPanel.gameObject.SetActive(tru);
        PetPanelIsOn = tru;
        if (tru)
        {
            PanelBoxImage.localScale = Vector3.one * 0.95f;
            Info_BackGroundImage.color = Color.clear;

            // DOKill(false) stops running tweens without completing them, so a quick reopen starts
            // from the reset values above.
            PanelBoxImage.DOKill(false);
            Info_BackGroundImage.DOKill(false);
            float duration = 0.7f;
            PanelBoxImage.DOScale(Vector3.one, duration).SetEase(Ease.OutElastic);
            Info_BackGroundImage.DOFade(0.9f, duration / 2f);
            SetPopupColumn(PetTapColumnsList[0], false);
        }
        else
        {
            SoundManager.Inst.OnButtonPress();
        }
    }




    /// <summary>
    /// Taps are matched by myType, not by reference, and only the match is enabled; SetTopBox runs
    /// once for that match, so each call also plays the button sound.
    /// </summary>
    public void SetPopupColumn(PetTapColumn column, bool DoAnimation)
    {
        CurrentPopupTap = column;

        for (int i = 0; i < PetTapColumnsList.Count; i++)
        {
            bool equal = PetTapColumnsList[i].myType.Equals(CurrentPopupTap.myType);
            PetTapColumnsList[i].SetEnable(equal);
            if (equal)
            {
                if (DoAnimation)
                {
                    DoTopBoxAnimation();
                }
                SetTopBox(CurrentPopupTap);
            }
        }
    }










    /// <summary>
    /// An unowned pet (HasThis false) is shown as a black silhouette named "????" with the mix
    /// button; an owned pet shows its name and the upgrade button.
    /// </summary>
    void SetTopBox(PetTapColumn currentColumn)
    {
        SoundManager.Inst.OnButtonPress();

        int level = currentColumn.myLevel;
        PetTypeIndex type = currentColumn.myType;
        PetInformations currentInfo = DataBox.FindInfo(type);
        TopLevelText.text = string.Format("LV.{0}", level);
        TopIconHeadImage.sprite = currentColumn.HeadImage.sprite;
        TopIconFaceImage.sprite = currentColumn.FaceImage.sprite;
        // The face offset is copied from the column before SetNativeSize resizes both sprites to
        // their source dimensions.
        TopIconFaceImage.rectTransform.anchoredPosition = currentColumn.GetFaceAnchorPos();
        TopIconHeadImage.SetNativeSize();
        TopIconFaceImage.SetNativeSize();

        bool hasThis = currentColumn.HasThis;
        TopIconHeadImage.color = hasThis ? Color.white : Color.black;
        TopIconFaceImage.color = hasThis ? Color.white : Color.black;

        TopUpgradeButtonImage.gameObject.SetActive(hasThis);
        TopMixButtonImage.gameObject.SetActive(!hasThis);

        SetTopTexts(type, level);

        if (hasThis)
        {
            SetUpgradeButton(level, currentInfo.myStarLevel);
            TopNameText.text = currentInfo.PetName;
        }
        else
        {
            TopNameText.text = "????";
            SetMixButton(currentInfo);
        }
    }

    /// <summary>
    /// The "before" fields describe lev and the "after" fields lev + 1. Only damage changes,
    /// because attack speed is the per-type default on both sides. At level 0 the "before" fields
    /// show dashes.
    /// </summary>
    private void SetTopTexts(PetTypeIndex Type, int lev)
    {

        // Reads the skill from the prefab rather than a spawned pet, so it also works for types
        // the player does not own.
        PET pet = PetTransforms[(int)Type].GetComponent<PET>();
        PetSkillType skillType = pet.mySkillType;
        float atkSpeed = DataBox.FindInfo(Type).AtkSpeedDefault;
        string skillName = GetSkillNameText(skillType);

        if (lev.Equals(0))
        {
            BeforeLevelText.text = string.Format("LV.{0}", lev);
            BeforeDmgText.text = "----";
            BeforeSpdText.text = "----";
            SkillNameText.text = "????";
            SkillNameText.color = Color.white;
        }
        else
        {
            BeforeLevelText.text = string.Format("LV.{0}", lev);
            // FindDamage reads the level from DataManager, not from lev.
            BeforeDmgText.text = string.Format("{0}", FindDamage(false, Type));
            BeforeSpdText.text = string.Format("{0}", atkSpeed);
            SkillNameText.text = skillName;
            SkillNameText.color = GetSkillTextColor(skillType);
        }


        AfterLevelText.text = string.Format("Lv.{0}", lev + 1);

        AfterDmgText.text = string.Format("{0}", FindDamage(true, Type));
        AfterSpdText.text = string.Format("{0}", atkSpeed);
    }

    /// <summary>
    /// SkillNameColors needs at least eight entries; NONE and any type not listed stay white.
    /// </summary>
    Color GetSkillTextColor(PetSkillType skilltype)
    {
        Color color = Color.white;

        switch (skilltype)
        {
            case PetSkillType.NONE: color = Color.white; break;
            case PetSkillType.BOOSTER: color = SkillNameColors[0]; break;
            case PetSkillType.BOMB: color = SkillNameColors[1]; break;
            case PetSkillType.NOVA: color = SkillNameColors[2]; break;
            case PetSkillType.CRITICAL: color = SkillNameColors[3]; break;
            case PetSkillType.NINJA: color = SkillNameColors[4]; break;
            case PetSkillType.SAMURAI: color = SkillNameColors[5]; break;
            case PetSkillType.BABARIAN_TORNADO: color = SkillNameColors[6]; break;
            case PetSkillType.KING: color = SkillNameColors[7]; break;
            default: break;
        }

        return color;
    }

    /// <summary>
    /// A type not listed returns an empty string.
    /// </summary>
    string GetSkillNameText(PetSkillType type)
    {
        string name = string.Empty;

        switch (type)
        {
            case PetSkillType.NONE: name = "----"; break;
            case PetSkillType.BOOSTER: name = "Booster"; break;
            case PetSkillType.BOMB: name = "Bomb"; break;
            case PetSkillType.NOVA: name = "Nova"; break;
            case PetSkillType.CRITICAL: name = "CriticalAttack"; break;
            case PetSkillType.NINJA: name = "Shuriken"; break;
            case PetSkillType.SAMURAI: name = "Lightning Bolt"; break;
            case PetSkillType.BABARIAN_TORNADO: name = "Tornado"; break;
            case PetSkillType.KING: name = "ThunderAttack"; break;
            default: break;
        }

        return name;
    }

    /// <summary>
    /// The button is usable when gold is at least the cost, so a cost of 500 with 499 gold disables
    /// it. Turning off the Button component blocks clicks while the image stays visible.
    /// </summary>
    private void SetUpgradeButton(int Level, StarLevel myStarLevel)
    {
        long cost = TakeCost(Level, myStarLevel);
        bool enough = DataManager.GOLD >= cost;

        TopUpgradeButtonImage.sprite = enough ? WeaponManager.Inst.UpgradeButtonEnableSprite : WeaponManager.Inst.TopButtonDisableSprite;
        TopUpgradeButton.enabled = enough;
        TopCostText.text = GameManager.parseInt(cost);

        if (enough)
        {
            UpgradeButtonAnimation.Play();
        }
        else
        {
            // Scale is reset before pausing so the button is not frozen mid-pulse at up to 1.05.
            TopUpgradeButtonImage.transform.localScale = Vector3.one;
            UpgradeButtonAnimation.Pause();
        }
    }

    /// <summary>
    /// The material icon and count are shown either way; with MixMatCount 3 and 2 held, the mix
    /// button is disabled.
    /// </summary>
    private void SetMixButton(PetInformations currentInfo)
    {
        MaterialTypes matType = currentInfo.MixMatType;
        int count = currentInfo.MixMatCount;

        TopMatImage.sprite = CoinManager.Inst.GetMatImage(matType);
        TopMatImage.SetNativeSize();
        TopMatText.text = string.Format("x{0}", count);

        bool enough = DataManager.Materials[(int)matType] >= count;
        TopMixButtonImage.sprite = enough ? WeaponManager.Inst.MixButtonSprite : WeaponManager.Inst.TopButtonDisableSprite;
        TopMixButton.enabled = enough;
    }




    /// <summary>
    /// Makes no UI change itself; the panel is refreshed in OnPetMixSuccess when GameManager raises
    /// that event.
    /// </summary>
    public void DoMix()
    {
        DataManager.PetMixUpgrade(CurrentPopupTap.myType);
    }







    /// <summary>
    /// Upgrades through the main column of the selected type, then re-reads the level from
    /// DataManager to refresh the top box. If no main column has that type, nothing happens.
    /// </summary>
    public void DoUpgrade()
    {
        PetTypeIndex type = CurrentPopupTap.myType;
        for (int i = 0; i < PetColumnsList.Count; i++)
        {
            if (PetColumnsList[i].myType.Equals(type))
            {
                PetColumnsList[i].DoUpgrade();
                int decidedLevel = GetPetLevel(type);
                TopLevelText.text = string.Format("LV.{0}", decidedLevel);
                SetTopTexts(type, decidedLevel);
                SetUpgradeButton(decidedLevel, CurrentPopupTap.myStarLevel);
                return;
            }

        }

    }


    private void OnPetMixSuccess()
    {
        SoundManager.Inst.OnMixSuccess();
        PetTypeIndex type = CurrentPopupTap.myType;
        // Indexes the tap list by enum value, so PetTapColumnsList must be ordered like
        // PetTypeIndex.
        PetTapColumnsList[(int)type].SetEnable(true);
        SetMainColumns();
        ResetAllColumns();
        // Reselects the same tap with the bounce so the top box switches from the mix view to the
        // owned view.
        SetPopupColumn(CurrentPopupTap, true);
        CheckPlusImage();
    }

    private void OnGetMaterial()
    {
        CheckPlusImage();
    }

    void DoTopBoxAnimation()
    {
        // Killing first and restarting from 1.025 makes rapid repeat selections restart the bounce
        // instead of stacking it.
        TopBoxTransform.DOKill(false);
        TopBoxTransform.localScale = Vector3.one * 1.025f;
        TopBoxTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
    }

    public void OnChangeTap()
    {
        ResetAllColumns();
        DoColumnAnimation();
        CheckPlusImage();
    }
    /// <summary>
    /// Each active column starts one MainPanelAnimationDurationTime later than the previous active
    /// one. Inactive columns are skipped, so with a duration of 0.1 and three active columns the
    /// delays are 0, 0.1 and 0.2.
    /// </summary>
    void DoColumnAnimation()
    {
        float delay = 0f;
        for (int i = 0; i < PetColumnsList.Count; i++)
        {
            if (PetColumnsList[i].gameObject.activeInHierarchy)
            {
                UIManager.Inst.DoColumnEnableAnimation(PetColumnsList[i].myRect, delay);
                delay += Enums.MainPanelAnimationDurationTime;
            }

        }
    }

    #endregion

    #region PetSpawn

    public long TakeCost(int lev, StarLevel starLevel)
    {
        return DataBox.GetCost(lev, starLevel);
    }

    public void SpawnPet(PetTypeIndex type)
    {
        // Spawns at a random x between GameManager's bounds, at y 0.
        Vector3 spawnPos = new Vector3(UnityEngine.Random.Range(GameManager.GetMinX(), GameManager.GetMaxX()), 0, 0);
        // The column is keyed by the spawned pet's own myType, not by the type argument.
        PET pet = EZ_PoolManager.Spawn(PetTransforms[(int)type], spawnPos, Quaternion.identity).GetComponent<PET>();
        pet.InitOnSpawn();
        ParticleManager.Inst.OnSpawnPet(spawnPos);
        SpawnColumn(pet.myType);
    }

    /// <summary>
    /// An existing column for the type only refreshes its stats; a new one comes from the pool, is
    /// parented under ColumnHead, initialized and then triggers a full relayout.
    /// </summary>
    public void SpawnColumn(PetTypeIndex type)
    {
        if (HasSameColumn(type))
        {
            FindColumnByType(type).SetStats();
        }
        else
        {
            MainPetColumn column = EZ_PoolManager.Spawn(ColumnObject, Vector3.zero, Quaternion.identity).GetComponent<MainPetColumn>();
            PetColumnsList.Add(column);
            column.DoParent(ColumnHead.transform);
            column.Initilize(type);
            SetMainColumns();
        }

    }

    private void SetMainColumns()
    {
        // Each column sits a fixed 276 units right of the previous one. With three columns the
        // offsets are 0, 276 and 552. Sorting comes first, so positions follow type order.
        float PosX = 0;
        float columnWidth = 276f;
        PetColumnsList.Sort(SortListByStarCount);
        for (int i = 0; i < PetColumnsList.Count; i++)
        {
            PetColumnsList[i].SetColumnPosition(PosX);

            PetColumnsList[i].OnButtonUp();
            PosX += columnWidth;
        }

        // Runs after every column has its position.
        GridSizingScript.DoScale();
    }

    /// <summary>
    /// Scans the whole list and returns true if any column has the type.
    /// </summary>
    private bool HasSameColumn(PetTypeIndex index)
    {
        bool found = false;
        for (int i = 0; i < PetColumnsList.Count; i++)
        {
            if (PetColumnsList[i].myType.Equals(index))
            {
                found = true;
            }

        }
        return found;
    }







    public void AddOnPetList(PET obj)
    {
        if (!CurrentSpawnedPet.Contains(obj))
        {
            CurrentSpawnedPet.Add(obj);
        }

    }

    public void RemoveOnPetList(PET obj)
    {
        if (CurrentSpawnedPet.Contains(obj))
        {
            CurrentSpawnedPet.Remove(obj);
        }

    }








    /// <summary>
    /// Counts live pets of one type; OnUpgrade uses a count of zero to spawn the first one.
    /// </summary>
    public int GetTypeCount(PetTypeIndex index)
    {
        int count = 0;

        for (int i = 0; i < CurrentSpawnedPet.Count; i++)
        {
            if (CurrentSpawnedPet[i].myType.Equals(index))
            {
                count++;
            }

        }

        return count;
    }



    /// <summary>
    /// Returns the first column of that type, or null when none exists; SpawnColumn calls it only
    /// after HasSameColumn has returned true.
    /// </summary>
    MainPetColumn FindColumnByType(PetTypeIndex type)
    {
        MainPetColumn column = null;
        for (int i = 0; i < PetColumnsList.Count; i++)
        {
            if (PetColumnsList[i].myType.Equals(type))
            {
                column = PetColumnsList[i];
                break;
            }

        }

        return column;
    }


    #endregion



    #region PetStats

    /// <summary>
    /// Damage is the per-type default times the level, or times level + 1 for the preview. For a
    /// default of 5 at level 3 that gives 15 now and 20 next, and a default of 0 is treated as 1.
    /// </summary>
    public int FindDamage(bool isDouble, PetTypeIndex type)
    {
        int expectedLev = isDouble ? GetPetLevel(type) + 1 : GetPetLevel(type);
        int Damage = DataBox.FindInfo(type).DamageDefault;
        if (Damage.Equals(0)) Damage = 1;


        return Damage * expectedLev;
    }

    /// <summary>
    /// Zero defaults fall back to 1 for attack speed, 2 for move speed and 10 for skill cooldown;
    /// attack range has no fallback.
    /// </summary>
    public float FindAtkSpeed(PetTypeIndex type)
    {
        float AtkSpeed = DataBox.FindInfo(type).AtkSpeedDefault;
        if (AtkSpeed.Equals(0)) AtkSpeed = 1;
        return AtkSpeed;
    }
    public float FindMoveSpeed(PetTypeIndex type)
    {
        float MoveSpeed = DataBox.FindInfo(type).MovSpeedDefault;
        if (MoveSpeed.Equals(0)) MoveSpeed = 2f;
        return MoveSpeed;
    }
    public float FindSkillTime(PetTypeIndex type)
    {
        float SkillTime = DataBox.FindInfo(type).SkillCoolTimeDefault;
        if (SkillTime.Equals(0)) SkillTime = 10;
        return SkillTime;
    }
    public float FindAttackRange(PetTypeIndex type)
    {
        return DataBox.FindInfo(type).AttackRange;
    }

    /// <summary>
    /// 펫 레벨업 함수.
    ///  해당 펫이 소환되어 있지 않으면 펫 1개 소환. 이후 해당 타입 모든 펫 데이터 Reset
    /// </summary>
    /// <param name="type"></param>
    public void OnUpgrade(PetTypeIndex type)
    {
        if (GetTypeCount(type).Equals(0))
        {
            SoundManager.Inst.OnPetSpawned();
            SpawnPet(type);
        }

        ResetAllPetStats(type);
    }

    void ResetAllPetStats(PetTypeIndex type)
    {
        for (int i = 0; i < CurrentSpawnedPet.Count; i++)
        {
            if (CurrentSpawnedPet[i].myType.Equals(type))
            {
                CurrentSpawnedPet[i].InitilizeStats();
            }

        }
    }


    #endregion

    #region Tools

    /// <summary>
    /// Orders columns by descending myType, so types 2, 5 and 3 come out as 5, 3, 2. Equal types
    /// compare as 0.
    /// </summary>
    int SortListByStarCount(MainPetColumn columnA, MainPetColumn columnB)
    {
        if (columnA.myType > columnB.myType)
        {
            return -1;
        }
        else if (columnA.myType < columnB.myType)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public void TestSpawnPet()
    {

        // Integer Random.Range excludes the upper bound, so this picks a value from 0 to 62.
        int i = UnityEngine.Random.Range(0, 63);
        PetTypeIndex type = (PetTypeIndex)i;

        DataManager.GetRewardPet(type);

    }


    /// <summary>
    /// Viewport coordinates are stored in CurrentSpawnedPet order, so index i belongs to pet i.
    /// </summary>
    public Vector3[] SavedPetViewPorts()
    {
        Vector3[] saved = new Vector3[CurrentSpawnedPet.Count];

        for (int i = 0; i < CurrentSpawnedPet.Count; i++)
        {
            Vector3 pos = CurrentSpawnedPet[i].GetMyPosition();
            saved[i] = GameManager.MainCamera.WorldToViewportPoint(pos);
        }

        return saved;
    }
    /// <summary>
    /// Expects an array from SavedPetViewPorts taken while the list held the same pets in the same
    /// order, and at least as long as the list.
    /// </summary>
    public void ResetByViewPortAfter(Vector3[] savedPos)
    {
        for (int i = 0; i < CurrentSpawnedPet.Count; i++)
        {
            CurrentSpawnedPet[i].SetPosition(GameManager.MainCamera.ViewportToWorldPoint(savedPos[i]));
        }
    }


    void DoPetsJump()
    {
        for (int i = 0; i < CurrentSpawnedPet.Count; i++)
        {
            CurrentSpawnedPet[i].DoStageSuccessJump();
        }
    }

    /// <summary>
    /// Indexes the level table directly by the enum value.
    /// </summary>
    public int GetPetLevel(PetTypeIndex type)
    {
        return DataManager.PET_LEVELS[(int)type];
    }

    #endregion

    #region PlusImageCheck

    /// <summary>
    /// Outside the PETS toggle the tab pulse is always stopped. On it, the pulse plays if any tap
    /// reports MakeAble, and otherwise stops with its scale reset to 1.
    /// </summary>
    void CheckPlusImage( )
    {
        TogglePanelTypes cur = UIManager.Inst.GetCurrentToggle();

        if (cur != TogglePanelTypes.PETS)
        {
            PetPanelTapImage.localScale = Vector3.one;
            TapImageAnimation.Pause();
            return;
        }

        bool IsPetMakeAble = false;

        for (int i = 0; i < PetTapColumnsList.Count; i++)
        {
            if (PetTapColumnsList[i].MakeAble())
            {
                IsPetMakeAble = true;
            }
        }

        if (IsPetMakeAble)
        {
            TapImageAnimation.Play();
        }
        else
        {
            PetPanelTapImage.localScale = Vector3.one;
            TapImageAnimation.Pause();
        }

    }

    /// <summary>
    /// Forwards the call to every main column.
    /// </summary>
    public void SetADS()
    {
        for (int i = 0; i < PetColumnsList.Count; i++)
        {
            PetColumnsList[i].SetADS();
        }
    }



    #endregion


    #region InformationPanel
    [Header("PetInfoUI")]
    public Transform InfoPanel;
    public Transform PanelBoxImage;
    public Image Info_BackGroundImage;

    Sequence UpgradeButtonAnimation;
    Sequence TapImageAnimation;

    public Color[] PetColumnColors;



    #endregion



    /// <summary>
    /// Mirrors whether InfoPanel is active. Because it is static, it is readable without an
    /// instance and keeps its value until SetInformationPanel or OnJoinMain sets it.
    /// </summary>
    public static bool PetPanelIsOn;

}
