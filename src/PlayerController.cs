/*
 * Turns pointer input into a sword swipe. Each frame it converts the pointer to world space. Once
 * a press has moved more than 0.4 units, it spawns a pooled SwordObject of the equipped weapon
 * type and moves it along the pointer. Releasing, or GameManager.isWating, despawns the sword. The
 * equipped type is saved in ObscuredPrefs and restored in Awake, and every equip or upgrade
 * recomputes CurrentDamage from the weapon's level and base damage.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public delegate void PlayerTouchBeginListener();
public delegate void PlayerTouchingListener(Vector2 position, float dmg, float criticalAmount);
public delegate void PlayerTouchEndListener();

public class PlayerController : MonoBehaviour
{
    public static PlayerController Inst;

    /// <summary>
    /// World-space pointer position from GetScreenToWorld, with z at zero.
    /// </summary>
    public Vector3 InputPosition;
    public bool isTouching;
    [HideInInspector]
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong CurrentDamage;
    /// <summary>
    /// Static, so it survives scene loads; Awake still re-reads it from prefs.
    /// </summary>
    public static WeaponType CurrentEquip;
    private Vector2 StartTouchPos;
    private Vector2 CurrentTouchPos;

    private float TouchX;
    private float TouchY;

    private float AttackTime;

    [Header("SWORD")]
    public SwordObject[] SwordRenderers;
    private SwordObject CurrentSwordRenderer;
    private float SwordAttackRange;

    string LastEquipName = "LastestEquip";

    private void Awake()
    {
        Inst = this;
        GameManager.OnJoinMain += OnJoinMain;
        GameManager.OnUpgradeWeapon += OnUpgradeWeapon;
        // Restores the last equipped weapon from ObscuredPrefs, falling back to LEVEL_1 when nothing
        // was saved.
        CurrentEquip = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(LastEquipName) ?
            (WeaponType)CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(LastEquipName) : WeaponType.LEVEL_1;
    }

    // The events are static and outlive this scene, so they must let go of it.
    private void OnDestroy()
    {
        GameManager.OnJoinMain -= OnJoinMain;
        GameManager.OnUpgradeWeapon -= OnUpgradeWeapon;
    }

    void OnJoinMain()
    {
        RealeaseWeapons();
        SetEquip(CurrentEquip);
    }

    public void SetEquip(WeaponType type)
    {
        CurrentEquip = type;

        // Saved on every equip so that Awake can restore it next launch.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(LastEquipName, (int)CurrentEquip);
        SetDamage();
    }

    bool CheckPanelOn()
    {
        // True while any of these panels is open; Update then ignores input but leaves an existing
        // sword in place.
        return LevelManager.Inst.LevelUpPanelIsOn || UIManager.Inst.QuitPanelIsOn || InappManager.Inst.InappPanelIsOn || 
            SettingManager.SettingPanelIsOn || PetManager.PetPanelIsOn || MissionManager.MissionPanelIsOn;
    }

    private void Update()
    {
        // While waiting, any sword is despawned each frame and input is not read.
        if (GameManager.isWating)
        {
            RealeaseWeapons();
            return;
        }

        if (CheckPanelOn())
            return;

        InputPosition = GetScreenToWorld();

        // Mouse button 0 also reports the first touch on devices, because Unity simulates mouse
        // input from touches by default.
        if (Input.GetMouseButtonDown(0))
        {
            StartTouchPos = InputPosition;

            if (!TutorialManager.Inst.Clear_MainSwipe)
            {
                if(StageManager.Inst.CurrentArchitecture != null)
                    StageManager.Inst.CurrentArchitecture.SetOffTutorial();
            }
        }
        else if (Input.GetMouseButton(0))
        {
            isTouching = true;
            CurrentTouchPos = InputPosition;

            // A press must travel past 0.4 world units before a sword appears. From (0,0), a move
            // to (0.3,0.2) is 0.36 and does nothing; a move to (0.4,0.2) is 0.45 and spawns it.
            if (Vector2.Distance(StartTouchPos, CurrentTouchPos) > 0.4f)
            {
                if (CurrentSwordRenderer == null)
                {
                    // The range is set after spawning, because SetSwordAttackRange returns early
                    // while no sword exists.
                    SpawnSwordObjects();
                    SetSwordAttackRange();
                    CurrentSwordRenderer.InitRange(SwordAttackRange);
                }
                CurrentSwordRenderer.SetPosition(CurrentTouchPos);
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isTouching = false;
            RealeaseWeapons();
        }
    }

    void SpawnSwordObjects()
    {
        WeaponType type = CurrentEquip;

        // Takes the first prefab whose myType equals the equipped type and spawns it from the pool
        // at the press start.
        for (int i = 0; i < SwordRenderers.Length; i++)
        {
            if (SwordRenderers[i].myType.Equals(type))
            {
                CurrentSwordRenderer = EZ_Pooling.EZ_PoolManager.Spawn(SwordRenderers[i].transform, StartTouchPos, Quaternion.identity).GetComponent<SwordObject>();
                break;
            }
        }
    }

    /// <summary>
    /// The reference is cleared at once, so the next swipe spawns a fresh sword while this one
    /// finishes its delayed despawn.
    /// </summary>
    void RealeaseWeapons()
    {
        if (CurrentSwordRenderer != null)
        {
            CurrentSwordRenderer.DelayDespawn();
            CurrentSwordRenderer = null;
        }
    }

    private Vector2 GetScreenToWorld()
    {
        return GameManager.MainCamera.ScreenToWorldPoint(Input.mousePosition);
    }

    private Vector2 GetScreenToWorldMobile()
    {
        return GameManager.MainCamera.ScreenToWorldPoint(Input.touches[0].position);
    }

    void OnUpgradeWeapon()
    {
        SetDamage();
    }

    void SetDamage()
    {
        CurrentDamage = GetDamage(CurrentEquip);
        // The range is recomputed only when a sword is out; otherwise it is computed at spawn.
        SetSwordAttackRange();
    }

    void SetSwordAttackRange()
    {
        if (CurrentSwordRenderer == null)
            return;

        SwordAttackRange = WeaponManager.Inst.DataBox.GetSwordRange(DataManager.WEAPON_LEVELS[(int)CurrentEquip]);
    }

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong GetDamage(WeaponType type)
    {
        return FindDamage(false, type);
    }
    int GetPow(WeaponType type)
    {
        return WeaponManager.Inst.DataBox.GetWeaponDefaultDamage(type);
    }
    /// <summary>
    /// With Plus set, the damage is computed for one level above the saved level; for example,
    /// level 4 becomes 5.
    /// </summary>
    public long FindDamage(bool Plus, WeaponType type)
    {
        int Pow = GetPow(type);
        int typeNum = (int)type;
        int Level = 0;

        if (Plus)
            Level = DataManager.WEAPON_LEVELS[typeNum] + 1;
        else
            Level = DataManager.WEAPON_LEVELS[typeNum];

        // Passes the level, the base power, the constant 5 and the base power again.
        return GameManager.GetDamage(Level, Pow, 5, Pow);
    }

}
