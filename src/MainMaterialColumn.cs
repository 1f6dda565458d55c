/*
 * One inventory row for a material or box type. As a buy column, its button spends MyCost of the
 * material and grants a box whose tier depends on the material. Otherwise the button opens a box
 * of the matching gacha type, and the row shows how many are held. DoGraphics enables the button
 * from DataManager.Materials at myIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMaterialColumn : MonoBehaviour
{
    public MaterialTypes myType;
    public int MyCost;

    [HideInInspector]
    public RectTransform myRect;

    [Space(10f)]
    public Image ButtonImage;
    public Text CountText;
    public Button myButton;
    int myIndex;

    public bool isBuyColumn;

    void Awake()
    {
        // The enum's integer value is used directly as the index into DataManager.Materials.
        myIndex = (int)myType;
        myRect = GetComponent<RectTransform>();
    }

    private void Start()
    {
        if (isBuyColumn)
        {
            myButton.onClick.AddListener(()=> {
                DoPurchase();
            });
        }
        else
        {
            myButton.onClick.AddListener(() => {
                // A material type outside the four box cases opens a wood box.
                GachaBoxType type = GachaBoxType.WOOD;
                switch (myType)
                {
                    case MaterialTypes.BOX_WOOD: type = GachaBoxType.WOOD; break;
                    case MaterialTypes.BOX_IRON: type = GachaBoxType.IRON; break;
                    case MaterialTypes.BOX_SILVER: type = GachaBoxType.SILVER; break;
                    case MaterialTypes.BOX_GOLD: type = GachaBoxType.GOLD; break;
                }
                GachaManager.Inst.DoGacha(type);
            });
        }
        DoGraphics();
    }

    void DoPurchase()
    {
        SoundManager.Inst.OnMixSuccess();
        // The cost is spent before the box is granted. The button is redrawn afterward so that it
        // hides once fewer than MyCost remain.
        DataManager.UseMaterial(myType, MyCost);
        MissionManager.Inst.DoMission(MissionType.BOX_PURCHASE);
        // Stone and bronze give wood boxes; iron, gold and emerald give iron; ruby and topaz give
        // silver; diamond and snow give gold. Any other type gets no box, even though its cost was
        // already spent.
        switch (myType)
        {
            case MaterialTypes.STONE: DataManager.OnGetBox(GachaBoxType.WOOD); break;
            case MaterialTypes.BRONZE: DataManager.OnGetBox(GachaBoxType.WOOD); break;

            case MaterialTypes.IRON: DataManager.OnGetBox(GachaBoxType.IRON); break;
            case MaterialTypes.GOLD: DataManager.OnGetBox(GachaBoxType.IRON); break;
            case MaterialTypes.EMERALD: DataManager.OnGetBox(GachaBoxType.IRON); break;

            case MaterialTypes.RUBY: DataManager.OnGetBox(GachaBoxType.SILVER); break;
            case MaterialTypes.TOPAZ: DataManager.OnGetBox(GachaBoxType.SILVER); break;

            case MaterialTypes.DIAMOND: DataManager.OnGetBox(GachaBoxType.GOLD); break;
            case MaterialTypes.SNOW: DataManager.OnGetBox(GachaBoxType.GOLD); break;
        }
        DoGraphics();
    }

    public void DoGraphics()
    {
        if (HasThis())
        {
            // Buy columns use the enable sprite and box columns the gold button sprite.
            ButtonImage.sprite = isBuyColumn ?UIManager.Inst.ButtonEnableSprite : UIManager.Inst.ButtonGoldButton;
            myButton.gameObject.SetActive(true);
        }
        else
        {
            ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
            myButton.gameObject.SetActive(false);
        }
        SetCountText();
    }

    int GetCount()
    {
        return DataManager.Materials[myIndex];
    }

    bool HasThis()
    {
        bool result = false;
        int Count = GetCount();
        if (isBuyColumn)
        {
            // Buying needs at least the cost, so holding exactly MyCost shows the button.
            result = Count >= MyCost;
        }
        else
        {
            // Opening a box needs only one held.
            result = Count > 0;
        }
        return result;
    }

    void SetCountText()
    {
        // Buy columns leave CountText untouched.
        if (isBuyColumn) return;
        CountText.text = string.Format("x{0}", GetCount());
    }
}
