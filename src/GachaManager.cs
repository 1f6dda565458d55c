/*
 * Runs a box-opening roulette. DoGacha fills the columns with gold, material or pet rewards and
 * opens the panel. DoSpin starts a highlight that Update steps across the columns with decaying
 * power, and GetReward grants the column it stops on. After the first reward, one extra spin can
 * be requested through an ad; GachaReward_Callback then marks the won column and respins while
 * skipping it. Spin state (power, selected index, previous winner) lives in fields shared by these
 * methods, so DoGacha must run before DoSpin for each box, and DoClose resets the columns and
 * hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class GachaManager : MonoBehaviour
{
    public static GachaManager Inst;
    [Header("GachaUI")]
    public RectTransform PetImagesHead;
    /// <summary>
    /// Pooled pet images; each one is shown under a column when needed and returned under
    /// PetImagesHead when the panel closes.
    /// </summary>
    public List<Pets_ONUI> PetImagesList = new List<Pets_ONUI>();
    public Transform GachaPanel;
    public Transform GachaBox;
    public RectTransform GachaButtonTransform;
    public RectTransform GachaSpinMoreButtonTransform;
    public RectTransform GachaCloseButtonTransform;
    public GachaColumn[] GachaColumns;
    public Image Gacha_BackGroundImage;
    public Image GachaBoxImage;
    public Image GachaFlashImage;
    public Button GachaButton;
    [Space(10)]
    public Sprite[] GachaBoxImages;
    public Sprite GachaDisableColor;
    public Sprite GachaEnableColor;
    public Sprite GachaGotColor;

    /// <summary>
    /// Spin tuning: power starts at PowerStart and is multiplied by MultiplePow every frame, and
    /// the highlight ticks once the accumulated power passes TickStop.
    /// </summary>
    float PowerStart = 2f;
    float TickStop = 1.5f;
    float MultiplePow = 0.9825f;
    /// <summary>
    /// Set once the first reward of the current box has been shown, so the spin-more button is
    /// offered only once per DoGacha.
    /// </summary>
    bool DidOneMore = false;

    /// <summary>
    /// Highest valid column index, recomputed in Awake from GachaColumns.
    /// </summary>
    int IndexMax = 4;
    /// <summary>
    /// Column won on the previous spin, which the next spin skips; -1 means nothing is skipped.
    /// </summary>
    int BeforeIndex = -1;

    private Sequence GachaButtonSequence;
    private Sequence GachaOneMoreButtonTransformSequence;
    private bool didFirstGacha;
    float SpinMoreAnchorX = -222f;
    float CloseAnchorX = 222f;
    bool isSpinning;
    float CurrentPower;
    float TempPower;

    int SelectedIndex = 0;
    float CloseAnchorXDidOneMore;
    private void Awake()
    {
        Inst = this;

        float DefTime = 0.4f;
        float SubTime = 0.6f;

        {
            // Idle pulse for the spin button: it scales to 1.125 over 0.4s, then bounces back to 1
            // over 0.6s after a 0.4s delay, looping forever. Auto-kill is off and the sequence
            // starts paused, so Restart and Pause can reuse it for every box.
            GachaButtonSequence = DOTween.Sequence();
            GachaButtonSequence.Append(GachaButtonTransform.DOScale(Vector3.one * 1.125f, DefTime).SetEase(Ease.OutSine));
            GachaButtonSequence.Append(GachaButtonTransform.DOScale(Vector3.one, SubTime).SetEase(Ease.OutBounce).SetDelay(DefTime));
            GachaButtonSequence.SetLoops(-1, LoopType.Restart);
            GachaButtonSequence.SetAutoKill(false);
            GachaButtonSequence.Pause();
        }
        {
            GachaOneMoreButtonTransformSequence = DOTween.Sequence();
            GachaOneMoreButtonTransformSequence.Append(GachaSpinMoreButtonTransform.DOScale(Vector3.one * 1.125f, DefTime).SetEase(Ease.OutSine));
            GachaOneMoreButtonTransformSequence.Append(GachaSpinMoreButtonTransform.DOScale(Vector3.one, SubTime).SetEase(Ease.OutBounce).SetDelay(DefTime));
            GachaOneMoreButtonTransformSequence.SetLoops(-1, LoopType.Restart);
            GachaOneMoreButtonTransformSequence.SetAutoKill(false);
            GachaOneMoreButtonTransformSequence.Pause();
        }


        // With five columns this is 4.
        IndexMax = GachaColumns.Length - 1;

        SetOffGacha();

        // The saved key decides whether the next box uses the first-time all-pet layout in
        // SetGachaItems.
        didFirstGacha = ObscuredPrefs.HasKey("didFirstGacha") ? true : false;

    }
    void InitPetImageList()
    {
        // Hides every image and reparents it back under the head, undoing GivePetImage.
        for (int i = 0; i < PetImagesList.Count; i++)
        {
            PetImagesList[i].gameObject.SetActive(false);
            PetImagesList[i].DoParent(PetImagesHead);
        }
    }
    public void GivePetImage(PetTypeIndex type,Transform tp)
    {
        // Only the first image whose type matches is moved to tp, so each type appears under one
        // parent at a time.
        for (int i = 0; i < PetImagesList.Count; i++)
        {
            if (PetImagesList[i].myType == type)
            {
                PetImagesList[i].gameObject.SetActive(true);
                PetImagesList[i].DoParent(tp);
                break;
            }
        }
    }
    public void DoGacha(GachaBoxType type)
    {
        MissionManager.Inst.DoMission(MissionType.BOX_OPEN);
        SoundManager.Inst.OnGachaOpen();
        DataManager.OnUseBox(type);

        // Clearing the flag keeps Update idle until the spin button calls DoSpin.
        isSpinning = false;
        GachaBoxImage.sprite = GachaBoxImages[(int)type];
        
        
        GachaPanel.gameObject.SetActive(true);

        
        GachaButtonTransform.gameObject.SetActive(true);
        GachaSpinMoreButtonTransform.gameObject.SetActive(false);
        GachaCloseButtonTransform.gameObject.SetActive(false);

        GachaFlashImage.enabled = false;
        GachaFlashImage.color = ColorSaver.Inst.WhiteClear;

        Gacha_BackGroundImage.color = Color.clear;
        // The box starts slightly shrunk and bounces to full size over 1s while the background
        // fades to half alpha over 0.5s. Earlier tweens are killed first, so reopening
        // mid-animation does not stack them.
        GachaBox.localScale = Vector3.one * 0.95f;
        GachaBox.transform.DOKill();
        Gacha_BackGroundImage.DOKill();

        // A fresh box has no previous winner, so the first spin may land on any column.
        BeforeIndex = -1;
        GachaButtonSequence.Restart(true,-1);

        float DefTime = 1f;
        Gacha_BackGroundImage.DOFade(0.5f, DefTime / 2);
        GachaBox.DOScale(Vector3.one, DefTime).SetEase(Ease.OutBounce);
        DidOneMore = false;

        SetGachaItems(type);
        
    }

    void SetGachaItems(GachaBoxType type)
    {
        // CTList always holds five entries and is indexed by column, so GachaColumns must not have
        // more than five columns.
        List<GachaColumnType> CTList = new List<GachaColumnType>();
        if (didFirstGacha)
        {
            CTList.Add(GachaColumnType.GOLD);
            CTList.Add(GachaColumnType.GOLD);
            CTList.Add(GachaColumnType.JEWEL);
            CTList.Add(GachaColumnType.PET);
            CTList.Add(GachaColumnType.PET);
            GachaColumnType temp;
            int ran;
            // Fisher-Yates shuffle: Random.Range with int arguments excludes the max, so ran falls
            // between i and Count-1, which gives every order an equal chance.
            for (int i = 0; i < CTList.Count; i++)
            {
                temp = CTList[i];
                ran = UnityEngine.Random.Range(i, CTList.Count);
                CTList[i] = CTList[ran];
                CTList[ran] = temp;
            }
            PetTypeIndex[] randomCharacters = PetManager.Inst.DataBox.GetGachaCharacters(type);
            MaterialTypes[] mats = GetMatRewards(type);

            // Separate counters hand out pets and materials in order. With two PET slots and one
            // JEWEL slot, randomCharacters needs at least two entries, and only mats[0] is used.
            int petCount = 0;
            int matCount = 0;
            for (int i = 0; i < GachaColumns.Length; i++)
            {
                switch (CTList[i])
                {
                    case GachaColumnType.GOLD:
                        GachaColumns[i].InitGold(GetGoldReward(type));
                        break;
                    case GachaColumnType.JEWEL:
                        MaterialTypes matType = mats[matCount];
                        GachaColumns[i].InitMat(matType, GetMatCount(matType));
                        matCount++;
                        break;
                    case GachaColumnType.PET:
                        PetTypeIndex petType = randomCharacters[petCount];
                        // The second argument tells the column whether the pet is already owned,
                        // meaning its level is above 0.
                        GachaColumns[i].InitPet(petType, DataManager.PET_LEVELS[(int)petType] > 0);
                        petCount++;
                        break;
                }
            }
        }
        else
        {
            CTList.Add(GachaColumnType.PET);
            CTList.Add(GachaColumnType.PET);
            CTList.Add(GachaColumnType.PET);
            CTList.Add(GachaColumnType.PET);
            CTList.Add(GachaColumnType.PET);

            // The flag is saved before the columns are filled, so the all-pet layout is given only
            // once even if this box is never spun.
            didFirstGacha = true;
            ObscuredPrefs.SetBool("didFirstGacha", didFirstGacha);



            // One pet per column, so this array must be at least as long as GachaColumns.
            PetTypeIndex[] randomCharacters = PetManager.Inst.DataBox.GetGachaCharactersOnFirst();
            for (int i = 0; i < GachaColumns.Length; i++)
            {
                PetTypeIndex petType = randomCharacters[i];
                GachaColumns[i].InitPet(petType, DataManager.PET_LEVELS[(int)petType] > 0);
            }
        }


    }

    public void DoSpin()
    {
        // Float Random.Range includes both ends. Example at 0.98: power falls from 2 to below 0.05
        // after about ln(0.025)/ln(0.98) ≈ 183 frames, so a factor closer to 1 gives a longer
        // spin.
        MultiplePow = Random.Range(0.975f, 0.9825f);

        isSpinning = true;

        GachaButtonSequence.Pause();

        GachaButtonTransform.gameObject.SetActive(false);
        GachaSpinMoreButtonTransform.gameObject.SetActive(false);
        GachaCloseButtonTransform.gameObject.SetActive(false);
        
        CurrentPower = PowerStart;
        // The highlight starts on the first column of every spin.
        SelectedIndex = 0;
        SetColumns(SelectedIndex);
    }
    void Update()
    {

        if (!isSpinning) return;

        // Decay is applied per frame, not per second, so the spin length depends on the frame
        // rate.
        if (CurrentPower > 0.05f)
        {
            CurrentPower *= MultiplePow; //Update됨과 동시에 파워 감소

            TempPower += CurrentPower; //Power 누적
            // Early on, a single frame adds more than 1.5 (2 × 0.98 = 1.96), so the highlight
            // moves every frame. As the power shrinks, each step needs several frames, which slows
            // the highlight down.
            if (TempPower > TickStop) //Ticking Interval
            {
                SelectedIndex++;


                // Skips last spin's winner. Example with IndexMax 4 and BeforeIndex 4: from 3 the
                // index goes to 4, matches, becomes 5 and wraps to 0.
                if (SelectedIndex.Equals(BeforeIndex)) SelectedIndex++;
                if (SelectedIndex > IndexMax)
                {

                    // Wraps to 1 instead of 0 when column 0 was the previous winner.
                    SelectedIndex = BeforeIndex.Equals(0) ? 1 : 0;
                }
                SetColumns(SelectedIndex);
                TempPower = 0;
            }

        }
        else {
            CurrentPower = 0;
            isSpinning = false;
            // Power at or below 0.05 ends the spin, and the column left at SelectedIndex becomes
            // the reward.
            GetReward();
        }
        

    }
    void SetColumns(int Index)
    {
        for (int i = 0; i < GachaColumns.Length; i++)
        {
            // Rewarded columns keep their state and are neither highlighted nor dimmed.
            if (GachaColumns[i].isRewarded) continue;
            if (i.Equals(Index))
            {
                GachaColumns[i].SetSelected();
                SoundManager.Inst.OnGachaTick();

            }
            else GachaColumns[i].SetNonSelected();
        }
    }
    void GetReward()
    {
        SoundManager.Inst.OnGachaReward();



        GachaFlashImage.DOKill();


        // The flash shows fully white and then fades out over 1s; its earlier fade is killed first
        // so the two do not overlap.
        GachaFlashImage.enabled = true;
        GachaFlashImage.color = Color.white;


        var current = GachaColumns[SelectedIndex];
        current.OnRewarded();
        // Moving the winning column to the last sibling draws it above the other columns.
        current.transform.SetAsLastSibling();
        


        float DefTime = 1f;
        GachaFlashImage.DOFade(0, DefTime).SetEase(Ease.InSine);
        // After the extra spin, only the close button is shown, at CloseAnchorXDidOneMore. After
        // the first spin, the close and spin-more buttons are placed at 222 and -222, and the
        // spin-more pulse starts 0.5s later.
        if (DidOneMore)
        {
            GachaCloseButtonTransform.anchoredPosition = new Vector2(CloseAnchorXDidOneMore, GachaCloseButtonTransform.anchoredPosition.y);
        }
        else
        {
            GachaCloseButtonTransform.anchoredPosition = new Vector2(CloseAnchorX, GachaCloseButtonTransform.anchoredPosition.y);
            GachaSpinMoreButtonTransform.anchoredPosition = new Vector2(SpinMoreAnchorX, GachaSpinMoreButtonTransform.anchoredPosition.y);
            DidOneMore = true;

            GachaSpinMoreButtonTransform.gameObject.SetActive(true);

            DOVirtual.DelayedCall(DefTime / 2, () => {
                GachaOneMoreButtonTransformSequence.Restart(true, -1);
            });
        }

        GachaCloseButtonTransform.gameObject.SetActive(true);


    }
    public void DoOneMore()
    {
        // The respin itself runs in GachaReward_Callback, not here.
        ADSManager.Inst.ShowVideo(VideoCallbackType.GACHA_ONEMORE);

    }
    /// <summary>
    /// Marks the won column and records it in BeforeIndex so the next spin skips it, then starts a
    /// new spin. DidOneMore is already true, so GetReward will show only the close button
    /// afterwards.
    /// </summary>
    public void GachaReward_Callback()
    {
        MissionManager.Inst.DoMission(MissionType.WATCH_ADS);
        GachaColumns[SelectedIndex].SetGot();
        BeforeIndex = SelectedIndex;
        SelectedIndex = -1;
        DoSpin();
    }
    public void DoClose()
    {
        // Stops the spin-more pulse; the spin button's pulse was already paused by DoSpin.
        GachaOneMoreButtonTransformSequence.Pause();

        for (int i = 0; i < GachaColumns.Length; i++)
        {
            GachaColumns[i].SetOnClose();
        }
        SetOffGacha();
    }

    void SetOffGacha()
    {
        // Pet images go back under PetImagesHead before the panel is hidden.
        InitPetImageList();
        GachaPanel.gameObject.SetActive(false);
    }

    MaterialTypes[] GetMatRewards(GachaBoxType type)
    {
        // Two materials per box tier; a box type not listed leaves both entries at the enum's
        // default value.
        MaterialTypes[] RewardMats = new MaterialTypes[2];
        switch (type)
        {
            case GachaBoxType.WOOD:
                RewardMats[0] = MaterialTypes.BRONZE;
                RewardMats[1] = MaterialTypes.IRON;
                break;
            case GachaBoxType.IRON:
                RewardMats[0] = MaterialTypes.GOLD;
                RewardMats[1] = MaterialTypes.EMERALD;
                break;
            case GachaBoxType.SILVER:
                RewardMats[0] = MaterialTypes.TOPAZ;
                RewardMats[1] = MaterialTypes.RUBY;
                break;
            case GachaBoxType.GOLD:
                RewardMats[0] = MaterialTypes.DIAMOND;
                RewardMats[1] = MaterialTypes.SNOW;
                break;
        }

        return RewardMats;
    }
    int GetMatCount(MaterialTypes type)
    {
        int result = 0;

        switch (type)
        {
            case MaterialTypes.BRONZE:
                // Int Random.Range excludes 3, so this yields 300 or 600. DIAMOND gives 200 or
                // 400, SNOW gives 100 or 200, and unlisted types give 0.
                result = Random.Range(1, 3) * 300;
                break;
            case MaterialTypes.IRON:
                result = Random.Range(1, 3) * 300;
                break;
            case MaterialTypes.GOLD:
                result = Random.Range(1, 3) * 300;
                break;
            case MaterialTypes.EMERALD:
                result = Random.Range(1, 3) * 300;
                break;
            case MaterialTypes.TOPAZ:
                result = Random.Range(1, 3) * 300;
                break;
            case MaterialTypes.RUBY:
                result = Random.Range(1, 3) * 300;
                break;
            case MaterialTypes.DIAMOND:
                result = Random.Range(1, 3) * 200;
                break;
            case MaterialTypes.SNOW:
                result = Random.Range(1, 3) * 100;
                break;
        }
        return result;
    }
    int GetGoldReward(GachaBoxType type)
    {
        int result = 0;
        switch (type)
        {
            case GachaBoxType.WOOD:
                // The upper bound is exclusive, so WOOD gives 50000 to 99999; unlisted box types
                // give 0.
                result = Random.Range(50000, 100000);
                break;
            case GachaBoxType.IRON:
                result = Random.Range(300000, 500000);
                break;
            case GachaBoxType.SILVER:
                result = Random.Range(1000000, 2000000);
                break;
            case GachaBoxType.GOLD:
                result = Random.Range(10000000, 20000000);
                break;
        }
        return result;
    }
}
