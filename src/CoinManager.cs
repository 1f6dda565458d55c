/*
 * Drives the reward and material feedback on the main UI: pooled coin and experience icons that
 * fly to fixed screen points, a blinking bag toggle while any box is held, and redraws of the box
 * and material columns. Awake collects the pooled Coin children and subscribes to
 * GameManager.OnJoinMain. Start caches the toggle graphics and the end positions, which Update
 * then uses every frame. DataManager calls OnGetBox, OnUsedBox and OnGetMaterial after changing
 * its counts, so the columns read the new values. Other managers reach all of this through the
 * static Inst set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using EZ_Pooling;
using CodeStage.AntiCheat.ObscuredTypes;

using DG.Tweening;
using System;

public class CoinManager : MonoBehaviour
{
    public static CoinManager Inst;

    public RectTransform CoinImage;
    public RectTransform EXPEndPos;
    public Transform CoinImagesHead;
    public Transform EXPImagesHead;
    /// <summary>
    /// Filled from the children of CoinImagesHead in Awake, so the pool size is the number of child
    /// objects in the scene.
    /// </summary>
    Coin[] CoinArray;
    Coin[] EXPCoinArray;

    public Transform BoxToggle;
    public Transform MatTextObj;

    public Sprite[] MatSprites;

    public Sprite CoinSprite;

    /// <summary>
    /// Next slot in CoinArray that SpawnCoin hands out; it wraps back to 0 after the last slot.
    /// </summary>
    int CoinIndex = 0;

    [Header("MatHover")]
    public Transform[] MatHoverObject;

    [Header("UI")]
    //상점
    public MainMaterialColumn[] BoxColumns;
    
    public MatColumns[] MainMatColumns;

    public Camera UICamera;

    /// <summary>
    /// Screen-space targets for the flying icons, computed once in Start from UICamera.
    /// </summary>
    public Vector2 CoinEndPosition;
    public Vector2 EXPEndPosition;

    Graphic MatToggleGraphic;
    Graphic MatToggleIconGraphic;

    private void Awake()
    {
        Inst = this;

        GameManager.OnJoinMain += OnJoinMain;

        #region //경험치 오브젝트 할당
        // Each child must carry a Coin component. SetDisable puts every pooled icon into its idle
        // state before any of them is used.
        int EXPCount = EXPImagesHead.childCount;
        EXPCoinArray = new Coin[EXPCount];
        for (int i = 0; i < EXPCount; i++)
        {
            EXPCoinArray[i] = EXPImagesHead.GetChild(i).GetComponent<Coin>();
            EXPCoinArray[i].SetDisable();
        }
        #endregion

        #region //코인 오브젝트 할당
        int CoinCount = CoinImagesHead.childCount;
        CoinArray = new Coin[CoinCount];
        for (int i = 0; i < CoinCount; i++)
        {
            CoinArray[i] = CoinImagesHead.GetChild(i).GetComponent<Coin>();
            CoinArray[i].SetDisable();
        }
        #endregion
    }

    // The events are static and outlive this scene, so they must let go of it.
    private void OnDestroy()
    {
        GameManager.OnJoinMain -= OnJoinMain;
    }

    private void Start()
    {
        // Index 2 of UIManager's toggle arrays is the toggle that blinks. Start runs after the
        // Awake calls of the scene's objects, so UIManager.Inst is already set here.
        MatToggleGraphic = UIManager.Inst.toggleImages[2];
        MatToggleIconGraphic = UIManager.Inst.toggleImageIcons[2];

        CoinEndPosition = GetCoinEndPos();
        EXPEndPosition = GetEXPEndPos();
    }

    /// <summary>
    /// Records whether the endless blink tweens are running, so DoToggleAnimation starts or kills
    /// them only when the state changes, not on every frame.
    /// </summary>
    bool toggleIsAnimating;

    private void Update()
    {
        // While the bag panel is open the blink is off. Otherwise it follows
        // DataManager.ThrowBoxEnable, which is true when any box count is above zero.
        if(UIManager.Inst.GetCurrentToggle().Equals(TogglePanelTypes.BAG))
        {
            DoToggleAnimation(false);
        }
        else
        DoToggleAnimation(DataManager.ThrowBoxEnable());
    }

    void DoToggleAnimation(bool tru)
    {
        if(tru)
        {
            if (toggleIsAnimating) return;
            // SetLoops(-1, Yoyo) tweens the color toward white over 0.5 s and back again,
            // repeating until DOKill stops it.
            MatToggleGraphic.DOColor(Color.white, 0.5f).SetLoops(-1, LoopType.Yoyo);
            MatToggleIconGraphic.DOColor(Color.white, 0.5f).SetLoops(-1, LoopType.Yoyo);
            toggleIsAnimating = true;
        }
        else
        {
            if (!toggleIsAnimating) return;
            // Killing without completing can leave the color mid-fade, so it is set back to white
            // right after.
            MatToggleGraphic.DOKill(false);
            MatToggleIconGraphic.DOKill(false);
            MatToggleGraphic.color = Color.white;
            MatToggleIconGraphic.color = Color.white;
            toggleIsAnimating = false;
        }
    }

    #region //상점
    void OnJoinMain()
    {
        for (int i = 0; i < BoxColumns.Length; i++)
        {
            BoxColumns[i].DoGraphics();
        }
    }

    public void OnChangeTap()
    {
        //=========튜토리얼==========
        TutorialManager.Inst.CheckClearTuto5(false);
        // Each column's entrance waits one more MainPanelAnimationDurationTime than the one
        // before. With a duration of 0.1 and three columns, the delays are 0, 0.1 and 0.2.
        float delayCount = 0;
        for (int i = 0; i < BoxColumns.Length; i++)
        {
            BoxColumns[i].DoGraphics();
            UIManager.Inst.DoColumnEnableAnimation(BoxColumns[i].myRect, delayCount);
            delayCount += Enums.MainPanelAnimationDurationTime;
        }
    }

    #region //박스
    public void OnGetBox(GachaBoxType type)
    {
        // The redraw is skipped while the bag panel is not showing. OnChangeTap and OnJoinMain
        // redraw every column.
        if (UIManager.Inst.GetCurrentToggle() != TogglePanelTypes.BAG) return;
        SetColumnGraphic(BoxToMat(type));
    }

    public void OnUsedBox(GachaBoxType type)
    {
        if (UIManager.Inst.GetCurrentToggle() != TogglePanelTypes.BAG) return;
        SetColumnGraphic(BoxToMat(type));
    }
    #endregion

    #region //재료
    /// <summary>
    /// Any box type not listed in the switch falls back to BOX_WOOD.
    /// </summary>
    MaterialTypes BoxToMat(GachaBoxType type)
    {
        MaterialTypes matType = MaterialTypes.BOX_WOOD;
        switch (type)
        {
            case GachaBoxType.WOOD:
                matType = MaterialTypes.BOX_WOOD;
                break;
            case GachaBoxType.IRON:
                matType = MaterialTypes.BOX_IRON;
                break;
            case GachaBoxType.SILVER:
                matType = MaterialTypes.BOX_SILVER;
                break;
            case GachaBoxType.GOLD:
                matType = MaterialTypes.BOX_GOLD;
                break;
            default:
                break;
        }

        return matType;
    }

    public void OnGetMaterial(MaterialTypes type)
    {
        // Only the first column whose myType matches is refreshed.
        for (int i = 0; i < MainMatColumns.Length; i++)
        {
            if (MainMatColumns[i].myType.Equals(type))
            {
                MainMatColumns[i].OnGetMaterial();
                break;
            }
        }
    }
    #endregion

    void SetColumnGraphic(MaterialTypes type)
    {
        for (int i = 0; i < BoxColumns.Length; i++)
        {
            if (BoxColumns[i].myType.Equals(type))
            {
                BoxColumns[i].DoGraphics();
                break;
            }
        }
    }
    #endregion

    #region CoinSpawn
    public void SpawnRewardEXP(int Piece)
    {
        // Each call counts toward the WATCH_ADS mission before any icon is launched.
        MissionManager.Inst.DoMission(MissionType.WATCH_ADS);

        float delayCount = 0;
        // Every EXP icon gets the same Piece, and each starts 0.02 s after the one before. Ten
        // icons span delays from 0 to 0.18 s.
        for (int i = 0; i < EXPCoinArray.Length; i++)
        {
            EXPCoinArray[i].EXPCoinEnable(Piece, delayCount);
            delayCount += 0.02f;
        }
    }

    public void SpawnCoin(Vector3 pos)
    {
        // Ring buffer: with three coins the slots go 0, 1, 2, 0, so once all three are out, the
        // oldest slot is handed out again.
        CoinArray[CoinIndex].SetEnable(GetCost(), pos);
        CoinIndex++;
        if (CoinIndex >= CoinArray.Length) CoinIndex = 0;
    }

    public int GetCost()
    {
        // An active coin buff doubles the torch's gold per coin, so 50 becomes 100.
        return (ADSManager.Inst.CoinBuffEnable()) ? TorchManager.Inst.CurrentGetGoldCount * 2 : TorchManager.Inst.CurrentGetGoldCount;
    }
    #endregion

    #region 재료
    public void SpawnMat(MaterialTypes type, Vector3 pos)
    {
        // The material is granted immediately with a count of 1, and its icon rises from pos.
        DataManager.GetMaterial(type, 1);
        EZ_PoolManager.Spawn(MatTextObj, pos, Quaternion.identity).GetComponent<MatText>().Init(type, pos);
    }
    #endregion

    Vector2 GetCoinEndPos()
    {
        // WorldToViewportPoint gives values from 0 to 1 across the camera, and multiplying by
        // GameManager.ScreenX and ScreenY scales them. For example, (0.5, 0.9) on a 1080 by 1920
        // screen gives (540, 1728).
        Vector2 CoinPos = UICamera.WorldToViewportPoint(CoinImage.transform.position);
        CoinPos.x = CoinPos.x * GameManager.ScreenX;
        CoinPos.y = CoinPos.y * GameManager.ScreenY;

        return CoinPos;
    }

    Vector2 GetEXPEndPos()
    {
        Vector2 EXPPos = UICamera.WorldToViewportPoint(EXPEndPos.transform.position);
        EXPPos.x = EXPPos.x * GameManager.ScreenX;
        EXPPos.y = EXPPos.y * GameManager.ScreenY;

        return EXPPos;
    }

    public Sprite GetMatImage(MaterialTypes type)
    {
        // MatSprites must be ordered like MaterialTypes, with one sprite per enum value at that
        // value's integer index.
        return MatSprites[(int)type];
    }

    public MatHoverObject SpawnMatHoverObject(Transform tp, MaterialTypes matType)
    {
        // MatHoverObject is indexed one below the enum's integer value, so a material whose value
        // is 1 uses element 0.
        var index = (int)matType - 1;
        // The hover object is spawned from the EZ pool at the origin. DoEnable then receives tp,
        // and the caller gets the object back.
        var hoverObject = EZ_PoolManager.Spawn(MatHoverObject[index], Vector2.zero, Quaternion.identity).GetComponent<MatHoverObject>();
        hoverObject.DoEnable(tp);

        return hoverObject;
    }
}
