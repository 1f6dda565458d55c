/*
 * One pet row in the pets panel. Initilize binds it to a pet type, sets the icon from
 * GachaManager's pet images and fills in stars, level, cost and damage through SetStats.
 * DoGraphics enables the upgrade button only while DataManager.GOLD covers PetManager's cost, and
 * it reruns on every GameManager.OnGetCoin event. DoUpgrade spends that cost, adds one level and
 * flashes the texts. Holding the button repeats the upgrade through Update after a short delay,
 * until gold runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class MainPetColumn : MonoBehaviour
{
    public PetTypeIndex myType;
    public StarLevel myStarLevel;

    [HideInInspector]
    public RectTransform myRect;
    Transform myTransform;
    public RectTransform[] StarsTransform;


    [Space(10f)]
    public Image ButtonImage, HeadImage, FaceImage;
    
    public Text DamageText;
    public Text LevelText, NameText, CostText;
    public Button myButton;

    int myIndex;

    Color FlashColor = Color.yellow;
    /// <summary>
    /// Each flash runs FlashTime out and FlashTime back, so an upgrade flash takes 0.2 seconds in
    /// all.
    /// </summary>
    float FlashTime = 0.1f;

    float CurrentTime;
    /// <summary>
    /// With RepeatTime 0.02 and at most one upgrade per Update, at 60 fps the countdown goes 0.02,
    /// 0.0033, -0.0133 and fires every third frame, about 20 upgrades a second.
    /// </summary>
    float RepeatTime = 0.02f;
    float StartDelay = 0.5f;
    bool ButtonIsPressing;

    void Awake()
    {
        // The handler is subscribed here and removed in OnDestroy, so each coin event redraws the
        // button's affordability.
        GameManager.OnGetCoin += DoGraphics;

        myRect = GetComponent<RectTransform>();
        myTransform = transform;
    }

    // The events are static and outlive this scene, so they must let go of it.
    void OnDestroy()
    {
        GameManager.OnGetCoin -= DoGraphics;
    }

    private void Start()
    {
        NameText.text = GetInfo().PetName;
        DoGraphics();
    }

    public void DoParent(Transform tp)
    {
        myTransform.SetParent(tp);
        myTransform.localScale = Vector3.one;
        // Scale and position are reset so the row sits at the new parent's anchor, wherever it was
        // before.
        myRect.anchoredPosition3D = Vector3.zero;
    }

    public void Initilize(PetTypeIndex type)
    {
        myType = type;
        myIndex = (int)myType;
        SetIconImages(type);
        SetStats();
    }

    void SetIconImages(PetTypeIndex type)
    {
        Pets_ONUI petImage = GachaManager.Inst.PetImagesList[(int)type];
        
        Sprite HeadSprite = petImage.GetHeadSprite();
        Sprite FaceSprite = petImage.GetFaceSprite();
        Vector2 FaceLocalPos = petImage.GetFaceLocalPos();

        HeadImage.sprite = HeadSprite;
        FaceImage.sprite = FaceSprite;
        
        HeadImage.SetNativeSize();
        FaceImage.SetNativeSize();

        FaceImage.rectTransform.anchoredPosition = FaceLocalPos;
        
    }

    public void DoGraphics()
    {
        // The redraw is skipped while another panel is shown. The button keeps its last look until
        // SetStats runs or a coin event arrives after the panel is back.
        if (UIManager.Inst.GetCurrentToggle() != TogglePanelTypes.PETS) return;

        if (PurchaseAble())
        {
            ButtonImage.sprite = UIManager.Inst.ButtonEnableSprite;
            myButton.gameObject.SetActive(true);
            CostText.color = Color.white;
        }
        else
        {
            ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
            myButton.gameObject.SetActive(false);
            CostText.color = Color.gray;
        }
    }

    public void SetStats()
    {
        int Level = GetMyLevel();
        myStarLevel = GetInfo().myStarLevel;
        SetStarBox();
        long Cost = PetManager.Inst.DataBox.GetCost(Level, myStarLevel);

        SetLevelText();
        SetCostText(Cost);
        SetADS();

        DoGraphics();
    }

    void SetLevelText()
    {
        LevelText.text = string.Format("LV.{0}", GetMyLevel());
    }
    void SetCostText(long Cost)
    {
        CostText.gameObject.SetActive(true);
        CostText.text = GameManager.parseInt(PetManager.Inst.TakeCost(GetMyLevel(), myStarLevel));
    }
    void SetDamageText()
    {
        DamageText.text = string.Format("{0}", GetDamage());
    }

    int GetDamage()
    {
        int UpgradedDamage = PetManager.Inst.FindDamage(false, myType);
        // A pet buff doubles the shown damage, so 40 becomes 80.
        return ADSManager.Inst.PetbuffEnable() ? UpgradedDamage * 2 : UpgradedDamage;
    }

    void SetNameText()
    {
        NameText.text = PetManager.Inst.DataBox.FindInfo(myType).PetName;
    }

    public void DoUpgrade()
    {
        // The check is repeated here so that a call made while gold is short changes nothing.
        if (!PurchaseAble()) return;
        SoundManager.Inst.OnUpgrade();
        DataManager.SetGold(false, PetManager.Inst.TakeCost(GetMyLevel(), myStarLevel));
        DataManager.AddPetLevel(myType, 1);
        SetStats();
        UpgradeAnimation();
    }

    void UpgradeAnimation()
    {
        // Running tweens are killed and color and scale are reset first. Rapid repeated upgrades
        // then restart the flash from the base look instead of stacking.
        DamageText.DOKill();
        LevelText.DOKill();
        DamageText.transform.DOKill();
        LevelText.transform.DOKill();

        DamageText.transform.localScale = Vector3.one;
        LevelText.transform.localScale = Vector3.one;

        // The damage text's base color follows the pet buff, matching SetADS.
        DamageText.color = ADSManager.Inst.PetbuffEnable() ? Color.yellow : Color.white;
        LevelText.color = Color.white;
        DamageText.DOColor(FlashColor, FlashTime).SetLoops(2, LoopType.Yoyo);
        LevelText.DOColor(FlashColor, FlashTime).SetLoops(2, LoopType.Yoyo);

        DamageText.transform.DOScale(Vector3.one * 1.2f, FlashTime).SetLoops(2, LoopType.Yoyo);
        LevelText.transform.DOScale(Vector3.one * 1.2f, FlashTime).SetLoops(2, LoopType.Yoyo);
    }

    bool PurchaseAble()
    {
        return DataManager.GOLD >= PetManager.Inst.TakeCost(GetMyLevel(), myStarLevel);
    }

    int GetMyLevel()
    {
        return DataManager.PET_LEVELS[myIndex];
    }

    public void SetColumnPosition(float X)
    {
        myRect.anchoredPosition = new Vector2(X, 0f);
    }

    public void OnButtonPressing()
    {
        ButtonIsPressing = true;
        // Each new press restarts the 0.5-second hold delay before repeating begins.
        StartDelay = 0.5f;
        CurrentTime = RepeatTime;
    }

    public void OnButtonUp()
    {
        ButtonIsPressing = false;
    }

    private void Update()
    {
        if (!ButtonIsPressing) return;
        if(StartDelay > 0f)
        {
            StartDelay -= Time.deltaTime * 1f;
        }
        else
        {
            if(CurrentTime > 0f)
            {
                CurrentTime -= Time.deltaTime * 1f;
            }
            else
            {
                if (PurchaseAble())
                {
                    DoUpgrade();
                    CurrentTime = RepeatTime;
                }
                else
                {
                    // Running out of gold ends the hold, and a new press is needed to resume.
                    ButtonIsPressing = false;
                }
            }
        }
    }

    PetInformations GetInfo()
    {
        return PetManager.Inst.DataBox.FindInfo(myType);
    }

    void SetStarBox()
    {
        int StarCount = (int)myStarLevel;

        for (int i = 0; i < StarsTransform.Length; i++)
        {
            // Stars up to and including the star level show, so level 0 shows one star and level 2
            // shows the first three.
            StarsTransform[i].gameObject.SetActive(i <= StarCount);
        }
    }

    public void SetADS()
    {
        bool PetBonusEnable = ADSManager.Inst.PetbuffEnable();
        DamageText.color = PetBonusEnable ? Color.yellow : Color.white;
        SetDamageText();
    }
}
