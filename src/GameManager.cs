/*
 * Holds app-wide static state and helpers: event hooks, the screen size read from the canvas, a
 * cached pool root and camera, and number formulas for cost, damage and short-scale display. The
 * object survives scene loads. On Awake it applies device settings and subscribes GMOnJoinMain to
 * OnJoinMain, which fills PoolingManager and MainCamera for SetDespawn and other callers.
 */
using UnityEngine;
using UnityEngine.Events;
using EZ_Pooling;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
public class GameManager : MonoBehaviour
{

    public static UnityAction OnAwake;
    public static UnityAction OnJoinMain;
    public static UnityAction OnStageSuccess;
    public static UnityAction OnUpgradeWeapon;
    public static UnityAction OnPetMixSuccess;
    public static UnityAction OnUserUpgrade;
    public static UnityAction OnGetCoin;
    public static UnityAction OnGetGift;
    public static UnityAction OnGetMaterial;
    public static UnityAction OnAddPet;
    public static UnityAction OnAddTorch;

    public static bool GameStarted = false;
    public static bool isWating = false;

    public static float ScreenX = 0;
    public static float ScreenY = 0;

    public static Transform PoolingManager;
    private RectTransform CanvasObject;

    public static Camera MainCamera;
    private void Awake()
    {
        // Because the object is kept across scene loads and subscribes once in Awake, every later
        // OnJoinMain call refreshes the cached camera.
        DontDestroyOnLoad(this.gameObject);

        DeviceSetting();
        OnJoinMain += GMOnJoinMain;

    }

    private void Start()
    {
        CanvasObject = GameObject.Find("Canvas").GetComponent<RectTransform>();

        // The size comes from the Canvas RectTransform rather than from Screen.
        ScreenX = CanvasObject.sizeDelta.x;
        ScreenY = CanvasObject.sizeDelta.y;

    }

    void GMOnJoinMain()
    {
        // The pool root is looked up only once, while the camera is looked up on every call
        // because a newly loaded scene may bring a new one.
        if (PoolingManager == null)
        {
            PoolingManager = GameObject.Find("PoolingManager").transform;
        }

        MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }


    public static void SetGameStart(bool tru)
    {
        GameStarted = tru;
    }

    public static void SetDespawn(Transform tp)
    {
        // Despawned objects are gathered under the pool root before the pool takes them.
        if (tp.parent != PoolingManager)
        {
            tp.SetParent(PoolingManager);
        }
        EZ_PoolManager.Despawn(tp);
    }

    void DeviceSetting()
    {
        // vSync is turned off so that targetFrameRate takes effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60; //설정한 프레임

        Input.multiTouchEnabled = false; //터치 방지
        Screen.sleepTimeout = SleepTimeout.NeverSleep; //절전모드 상관없이 고정

        Application.backgroundLoadingPriority = ThreadPriority.Low;
    }

    /// <summary>
    /// Integer quotient by repeated subtraction: (25, 10) gives 2. invideCount must be positive,
    /// and a count below invideCount gives 0.
    /// </summary>
    public static int returnInvideIndex(int count, int invideCount)
    {
        int buffer_total = count;
        int buffer_invide = invideCount;
        int return_count = 0;
        while (buffer_total >= buffer_invide)
        {
            buffer_total -= buffer_invide;
            return_count++;
        }
        return return_count;
    }

    public static Vector3 GetRot(Vector3 standardPos, Vector3 targetPos)
    {
        // The z of the standard point is dropped, so the result keeps the target's z.
        return targetPos - new Vector3(standardPos.x, standardPos.y, 0);
    }

    public static int MagicNumber(int index)
    {
        return index;
    }

    public static float GetMinX()
    {
        return -0.5f;
    }
    public static float GetMaxX()
    {
        return 10.5f;
    }

    static string[] ShortScaleSymbolReference = new string[]
    {
        "K", "M", "A", "B", "C", "D", "E", "F",
        "G", "H", "I", "J", "L", "N", "O", "P","Q","R","S",
      "T","U","V", "W", "X", "Y","Z"};

    public static long GetCost(int CurrentLevel, long DefaultCost, int invideLevel, long CostPow)
    {
        // Example: level 24, base 100, step 10 and pow 500 give 25 × 100 + 500 × 2 = 3500; the
        // step bonus grows once every invideLevel levels.
        long lvTerm = (CurrentLevel + 1) * DefaultCost;
        long invideTerm = CostPow * returnInvideIndex(CurrentLevel, invideLevel);

        return lvTerm + invideTerm;
    }
    public static long GetDamage(int CurrentLevel, long DefaultDmg, int invideLev, long DmgPow)
    {
        long LvTerm = (CurrentLevel + 1) * DefaultDmg;
        long invideTerm = DmgPow * returnInvideIndex(CurrentLevel, invideLev);
        return LvTerm + invideTerm;
    }
    public static string parseInt(ObscuredLong value)
    {
        // Example 1234567: the first pass gives d = 5 and v = 1234, the second gives d = 2, v = 1
        // and index 1, so the result is "1.2M" with the decimal digit truncated. Values below 1000
        // are printed unchanged.
        int index = -1;
        long v = value;
        long d = v;
        int thousand = 1000;
        if (v < thousand)
        {
            return string.Format("{0}", value);
        }
        while (v >= thousand)
        {

            d = (v % thousand) / 100; //0이상 0~10미만의 값
            v /= thousand;
            index++;


        }

        // Values too large for the table are clamped to the last symbol.
        if (index >= (ShortScaleSymbolReference.Length - 1))
        {
            index = ShortScaleSymbolReference.Length - 1;
        }


        return string.Format("{0}.{1}{2}", v, d, ShortScaleSymbolReference[index]);
    }
}
