/*
 * Shows one pet slot in the pet grid: its name and level once owned, a black silhouette otherwise,
 * and a marker when enough materials are held to make it. A level above zero counts as owned.
 * SetEnable rereads that level from DataManager and redraws, and clicking the slot hands it to
 * PetManager's popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetTapColumn : MonoBehaviour
{
    private Transform myTransform;
    public PetTypeIndex myType;
    public StarLevel myStarLevel;
    public Text LevelText;
    public Text NameText;

    public Image BoxImage;
    public Image CanMakeImage;
    private Button myButton;

    public Image HeadImage;
    public Image FaceImage;

    [HideInInspector] public bool isEnable;
    [HideInInspector] public bool HasThis;

    public int myLevel;

    private string myName;

    private void Awake()
    {
        myTransform = transform;
        // This relies on child objects named ButtonReal and Head, with Face under Head; if one is
        // missing, Find returns null and GetComponent throws here.
        myButton = myTransform.Find("ButtonReal").GetComponent<Button>();
        HeadImage = myTransform.Find("Head").GetComponent<Image>();
        FaceImage = HeadImage.transform.Find("Face").GetComponent<Image>();
    }

    private void Start()
    {
        myButton.onClick.AddListener(() => { PetManager.Inst.SetPopupColumn(this, true); });
        Init();
    }

    private void Init()
    {
        PetInformations Infos = PetManager.Inst.DataBox.FindInfo(myType);
        myName = Infos.PetName;
        myStarLevel = Infos.myStarLevel;

        // Uses the inspector value of myLevel until SetEnable rereads the saved level.
        HasThis = myLevel > 0;

        SetName(HasThis);
    }

    public void SetEnable(bool tru)
    {
        isEnable = tru;
        myLevel = DataManager.PET_LEVELS[(int)myType];
        HasThis = myLevel > 0;
        SetName(HasThis);

        if (HasThis)
        {
            CanMakeImage.enabled = false;
        }
        else
        {
            // The make marker appears only for pets not yet owned whose material requirement is
            // met.
            CanMakeImage.enabled = MakeAble();
        }

        BoxImage.sprite = tru ? WeaponManager.Inst.EnableSprite : WeaponManager.Inst.DisableSprite;

        HeadImage.color = HasThis ? Color.white : Color.black;
        FaceImage.color = HasThis ? Color.white : Color.black;

        LevelText.enabled = HasThis;
        if (tru)
        {
            LevelText.text = string.Format("LV.{0}", myLevel);
        }
    }

    private void SetName(bool hasThis)
    {
        NameText.text = HasThis ? myName : "????";
    }

    public Vector2 GetFaceAnchorPos()
    {
        return FaceImage.rectTransform.anchoredPosition;
    }

    public bool MakeAble()
    {
        if (HasThis)
        {
            return false;
        }
        int matType = (int)PetManager.Inst.DataBox.FindInfo(myType).MixMatType;
        int Count = PetManager.Inst.DataBox.FindInfo(myType).MixMatCount;

        // For example, a recipe needing 20 of a material is makeable with 20 or more of it.
        return DataManager.Materials[matType] >= Count;
    }
}
