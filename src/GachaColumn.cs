/*
 * One selectable reward slot in a gacha result row. One of the three Init methods fills it with a
 * gold, material or pet reward, resets it to the unselected look through Init and shows the
 * matching header through SetColumnHead. SetSelected and SetNonSelected toggle the highlight, and
 * Update eases the scale toward 1.2 while the slot is selected. OnRewarded hands the stored reward
 * to DataManager according to myRewardType, and SetOnClose or SetGot return the slot to a resting
 * look.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaColumn : MonoBehaviour {
    [HideInInspector]
    public Transform myTransform;

    [HideInInspector]
    public RectTransform myRect;

    public GachaColumnType myRewardType;
    public bool isSelected, isRewarded;
    public Image myBoxImage, SelectedImage, LightImage;
    public Text GetWhatText;

    [Space(5f)]
    public Transform[] RewardHeads;

    public Text RewardText;
    [Header("GOLD")]
    public Image GoldImage;
    [Header("MAT")]
    public Image MatImage;
    [Header("PET")]
    public RectTransform PetTargetPosition;

    [Space(5f)]
    int GoldReward;

    MaterialTypes MatRewardType;
    int RewardMatCount;
    PetTypeIndex PetRewardType;

    int RewardPetLevel;
    bool PetisGot;
    /// <summary>
    /// An owned pet pays out as this many extra levels instead of a new pet: with 5 the text reads
    /// "+LV5" and OnRewarded adds 5 levels.
    /// </summary>
    int PlusLevelOnGot = 5;

    private void Awake()
    {
        myTransform = transform;
        myRect = GetComponent<RectTransform>();
    }

    public void InitGold(int gold)
    {
        myRewardType = GachaColumnType.GOLD;
        GoldReward = gold;
        RewardText.text = "+" + GameManager.parseInt(GoldReward);
        Init();
        SetColumnHead((int)myRewardType);
    }
    public void InitMat(MaterialTypes type, int Count)
    {
        myRewardType = GachaColumnType.JEWEL;
        MatRewardType = type;
        RewardMatCount = Count;
        RewardText.text = "+" + GameManager.parseInt(Count);
        MatImage.sprite = CoinManager.Inst.GetMatImage(type);
        MatImage.SetNativeSize();
        Init();
        SetColumnHead((int)myRewardType);
    }
    public void InitPet(PetTypeIndex type, bool isGot)
    {
        myRewardType = GachaColumnType.PET;
        PetRewardType = type;
        PetisGot = isGot;
        RewardText.text = PetisGot ? string.Format("+LV{0}", PlusLevelOnGot) : "NEW";
        Init();
        SetColumnHead((int)myRewardType);
        GachaManager.Inst.GivePetImage(type, PetTargetPosition);
    }

    /// <summary>
    /// Init also clears isRewarded, so a column reused for a new roll can be rewarded again.
    /// </summary>
    public void Init()
    {
        isSelected = false;
        myBoxImage.sprite = GachaManager.Inst.GachaDisableColor;
        SelectedImage.enabled = false;
        LightImage.gameObject.SetActive(false);
        isRewarded = false;
    }

    void SetColumnHead(int index)
    {
        // Only the header whose array slot equals the reward enum's integer value is shown, so
        // RewardHeads must follow GachaColumnType's order. An index past the end of the array
        // hides every header.
        for (int i = 0; i < RewardHeads.Length; i++)
        {
            bool activeValue = index.Equals(i);
            RewardHeads[i].gameObject.SetActive(activeValue);
        }
    }

    public void SetSelected()
    {
        isSelected = true;
        myBoxImage.sprite = GachaManager.Inst.GachaEnableColor;
        SelectedImage.enabled = true;
    }
    public void SetNonSelected()
    {
        isSelected = false;
        myBoxImage.sprite = GachaManager.Inst.GachaDisableColor;
        SelectedImage.enabled = false;
    }

    public void OnRewarded()
    {
        isRewarded = true;
        SelectedImage.enabled = false;
        LightImage.gameObject.SetActive(true);
        // Only the reward from the last Init call is granted. Fields left over from an earlier
        // roll of another type are ignored.
        switch (myRewardType)
        {
            case GachaColumnType.GOLD:
                DataManager.SetRewardGold(GoldReward);
                break;
            case GachaColumnType.JEWEL:
                DataManager.GetMaterial(MatRewardType, RewardMatCount);
                break;
            case GachaColumnType.PET:
                if (PetisGot)
                {
                    DataManager.AddPetLevel(PetRewardType, PlusLevelOnGot);
                }
                else
                {
                    DataManager.GetRewardPet(PetRewardType);
                }
                break;
        }
    }

    public void SetOnClose()
    {
        // The scale snaps back at once instead of waiting for Update's easing.
        myTransform.localScale = Vector3.one;
        isSelected = false;
        myBoxImage.sprite = GachaManager.Inst.GachaDisableColor;
        SelectedImage.enabled = false;
    }

    public void SetGot()
    {
        myTransform.localScale = Vector3.one;
        isSelected = false;
        LightImage.gameObject.SetActive(false);
        myBoxImage.sprite = GachaManager.Inst.GachaGotColor;
        SelectedImage.enabled = false;
    }

    private void Update()
    {
        // The lerp factor is 22 times the frame time, about 0.37 at 60 fps, so each frame closes
        // roughly a third of the gap to 1.2 or 1. Lerp clamps the factor at 1 on long frames,
        // which snaps the scale straight to the target.
        myTransform.localScale = Vector3.Lerp(myTransform.localScale, 
            isSelected ? Vector3.one * 1.2f : Vector3.one, 
            Time.deltaTime * 22f);
    }
}
