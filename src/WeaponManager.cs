/*
 * Runs the weapon tab: a row of MainWeaponColumn slots, the popup that announces a newly unlocked
 * weapon, and lookups of costs and sprites by WeaponType. Awake finds the shared WeaponDataBox by
 * object name and subscribes to GameManager.OnJoinMain, which hides the popup and initializes
 * every column. When UIManager opens the weapon tab it calls OnChangeTap, which scrolls the grid
 * so the equipped weapon is in view and replays the staggered column pop-in. The sprite and data
 * arrays are indexed by the WeaponType value, so their order must follow that enum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponManager : MonoBehaviour
{
    public static WeaponManager Inst;
    bool isOn;

    // 무기 스탯 보유
    [HideInInspector]
    public WeaponDataBox DataBox;
    public Sprite[] WeaponSprites;

    // 구매 참조용 이미지
    [Space(10)]
    public Sprite DisableSprite;
    public Sprite EnableSprite;

    // 토글용 이미지
    [Space(10)]
    public Sprite TopButtonDisableSprite;

    // 박스 참조용 이미지
    [Space(10)]
    public Sprite BoxEnableSprite;
    public Sprite BoxDisableSprite;

    // 조합 참조용 이미지
    [Space(10)]
    public Sprite MixButtonSprite;

    // 오픈 / 장착 참조용 이미지
    public Sprite UpgradeButtonEnableSprite;
    public Sprite EquipButtonNonEquipSprite;
    public Sprite EquipButtonEquipSprite;



    // 참조용
    [Header("MainTap")]
    public List<MainWeaponColumn> WeaponColumnsList = new List<MainWeaponColumn>();
    public Transform WeaponTapHead;
    public Transform WeaponObjectTransform;
    public RectTransform WeaponGridRect;

    // 무기 도전 미리보기 패널 호출용
    [Header("UI")]
    public Transform NewWeaponPanel;
    public Transform NewWeaponBox;
    public Image BackGroundImage;
    public Image NewWeaponSwordImage;
    public Text NewWeaponNameText;

    // 슬롯 간격
    const float ColumnWidth = 276;

    private void Awake()
    {
        Inst = this;

        GameManager.OnJoinMain += OnJoinMain;

        // Needs an active object named exactly ___WeaponDataBox in the loaded scenes; if there is
        // none, Find returns null and this line throws.
        DataBox = GameObject.Find("___WeaponDataBox").GetComponent<WeaponDataBox>();
    }

    // The events are static and outlive this scene, so they must let go of it.
    private void OnDestroy()
    {
        GameManager.OnJoinMain -= OnJoinMain;
    }

    void OnJoinMain()
    {
        SetOffWeaponPanel();

        // 업글 참조
        for (int i = 0; i < WeaponColumnsList.Count; i++)
        { WeaponColumnsList[i].Initilize();
        }
    }

    public void OnChangeTap()
    {
        float delay = 0;

        // Example: with the equipped index 5, the grid shifts left by 276*3+85 = 913 and animation
        // starts at column 3; at index 2 or below the grid stays at 0 and every column animates.
        int index = (int)PlayerController.CurrentEquip;
        int savedindex = 0;

        if (index > 2)
        {
            int golobalindex = index - 2;
            float scrollX = ColumnWidth * (golobalindex) + 85;
            WeaponGridRect.anchoredPosition =  new Vector2(-scrollX, 0);
            savedindex = golobalindex;
        }
        else
        {
            WeaponGridRect.anchoredPosition = Vector2.zero;
        }

        for (int i = 0; i < WeaponColumnsList.Count; i++)
        {
            // Hidden columns are skipped and do not add to the stagger delay.
            if (WeaponColumnsList[i].gameObject.activeInHierarchy)
            {
                WeaponColumnsList[i].SetStats();
                WeaponColumnsList[i].OnButtonUp();

                // Columns scrolled off to the left are refreshed but not animated; each later
                // column waits Enums.MainPanelAnimationDurationTime longer than the one before.
                if (i >= savedindex)
                {
                    UIManager.Inst.DoColumnEnableAnimation(WeaponColumnsList[i].myRect, delay);
                    delay += Enums.MainPanelAnimationDurationTime;
                }
            }
        }
    }

    void SetMainColumns()
    {
        // Sorts by WeaponType and places columns 276 apart from x 0, so list index then matches
        // the enum order that the scroll in OnChangeTap relies on.
        float posX = 0;

        WeaponColumnsList.Sort(SortList);

        for (int i = 0; i < WeaponColumnsList.Count; i++)
        {
            WeaponColumnsList[i].SetColumnPosition(posX);
            posX += ColumnWidth;
        }
    }

    public void DoEquipOnMain(WeaponType type)
    {
        // Every column redraws after equipping, because the previously equipped column has to
        // change as well.
        PlayerController.Inst.SetEquip(type);
        for (int i = 0; i < WeaponColumnsList.Count; i++)
        {
            WeaponColumnsList[i].SetGraphics();
        }
    }

    public void CheckOnLevelUp()
    {
        // Announces at most one weapon per level-up: the first locked column, in list order, for
        // which HasThis returns true.
        for(int i = 0; i < WeaponColumnsList.Count; i++)
        {
            if (WeaponColumnsList[i].Stats.Equals(ColumnStats.LOCKED) && WeaponColumnsList[i].HasThis())
            {
                Inst.SetNewWeaponPanel(WeaponColumnsList[i].myType);
                WeaponColumnsList[i].SetStats();
                break;
            }
        }
    }

    public long TakeCost(WeaponType type)
    {
        // Indexes by the enum's integer value, so WeaponInfos must be stored in WeaponType order.
        return DataBox.WeaponInfos[(int)type].SavedCost;
    }

    public Sprite TakeWeaponSprite(WeaponType type)
    {
        return WeaponSprites[(int)type];
    }

    private int SortList(MainWeaponColumn columnA, MainWeaponColumn columnB)
    {
        // Orders columns by ascending WeaponType value.
        if (columnA.myType > columnB.myType)
        {
            return 1;
        }
        else if (columnA.myType < columnB.myType)
        {
            return -1;
        }
        return 0;
    }

    public void SetNewWeaponPanel(WeaponType type)
    {
        SoundManager.Inst.OnGetNewSword();

        NewWeaponPanel.gameObject.SetActive(true);

        WeaponInformations tempInfo = DataBox.FindInfo(type);
        NewWeaponNameText.text = tempInfo.WeaponName;

        NewWeaponSwordImage.sprite = WeaponSprites[(int)type];
        // SetNativeSize resizes the image to each sprite's own pixel size, since weapon sprites
        // can differ in size.
        NewWeaponSwordImage.SetNativeSize();

        BackGroundImage.color = Color.clear;

        // Only the box's tween is killed; the backdrop fade restarts from clear on each call.
        NewWeaponBox.DOKill();

        NewWeaponBox.localScale = Vector3.one * 0.3f;
        BackGroundImage.DOFade(0.7f, 0.7f);
        NewWeaponBox.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutSine);
    }

    public void SetOffWeaponPanel()
    {
        NewWeaponPanel.gameObject.SetActive(false);
    }

    public void SetADS()
    {
        for(int i = 0; i < WeaponColumnsList.Count; i++)
        {
            WeaponColumnsList[i].SetADS();
        }
    }
}

/// <summary>
/// Display states of a weapon column; CheckOnLevelUp only looks for LOCKED.
/// </summary>
public enum ColumnStats
{
    IDLE,
    ON,
    ON_NOMONEY,
    NON_EQUIP,
    LOCKED,
}
