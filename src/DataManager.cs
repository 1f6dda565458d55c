/*
 * Keeps the player's gold, potions, weapon, pet and torch levels, best stage, material counts and
 * no-ads flag in static fields. These are loaded in Awake and written back to ObscuredPrefs on
 * every change. Array entries are saved under a key name followed by their index, such as
 * WEAPON_LEVELS followed by 3. Each mutator updates the value and saves it at once, then notifies
 * the managers involved and GameManager's events so the UI can redraw. Other code also reads the
 * values directly; for example, CoinManager polls ThrowBoxEnable every frame.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// These are ObscuredTypes from the anti-cheat library, which keep their values encoded in
    /// memory.
    /// </summary>
    public static ObscuredLong GOLD = 0;
    public static ObscuredInt POTION = 0;
    public static ObscuredInt[] WEAPON_LEVELS;
    public static ObscuredInt[] PET_LEVELS;
    public static ObscuredInt[] TORCH_LEVELS;
    public static ObscuredInt MaxStage;
    public static ObscuredInt[] Materials;

    public static ObscuredBool NoADS;

    #region 스트링 저장
    [Header("DB")]
    private static string DB_NOADS = "NOADS";
    private static string DB_GOLD_NAME = "GOLD";
    private static string DB_MAXSTAGE = "MaxStage";
    private static string DB_POTION = "POTION";

    private static string DB_WEAPON_LEVELS = "WEAPON_LEVELS";
    private static string DB_PETLEVELS = "PET_LEVELS";
    private static string DB_TORCH_LEVELS = "TORCH_LEVELS";
    private static string DB_Materials = "Materials";

    /// <summary>
    /// Upper limits applied when adding: potions stop at 99999, and each material count stops at
    /// 9999999.
    /// </summary>
    private static int Potion_Max = 99999;
    private static int MatCountMax = 9999999;
    #endregion

    private void Awake()
    {
        // Keeps this object across scene loads. Its Awake loads every static value.
        DontDestroyOnLoad(gameObject);

        // Each array is sized by the number of values in its enum and indexed by the enum's
        // integer value.
        PET_LEVELS = new ObscuredInt[System.Enum.GetValues(typeof(PetTypeIndex)).Length];
        WEAPON_LEVELS = new ObscuredInt[System.Enum.GetValues(typeof(WeaponType)).Length];
        Materials = new ObscuredInt[System.Enum.GetValues(typeof(MaterialTypes)).Length];

        TORCH_LEVELS = new ObscuredInt[System.Enum.GetValues(typeof(TorchType)).Length];
        // Defaults when nothing is saved: 10000 gold, stage 0, ads on and 2 potions.
        GOLD = ObscuredPrefs.HasKey(DB_GOLD_NAME) ? ObscuredPrefs.GetLong(DB_GOLD_NAME) : 10000;

        MaxStage = ObscuredPrefs.HasKey(DB_MAXSTAGE) ? ObscuredPrefs.GetInt(DB_MAXSTAGE) : 0;
        NoADS = ObscuredPrefs.HasKey(DB_NOADS) ? ObscuredPrefs.GetBool(DB_NOADS) : false;

        POTION = ObscuredPrefs.HasKey(DB_POTION) ? ObscuredPrefs.GetInt(DB_POTION) : 2;

        //<무기>
        for (int i = 0; i < WEAPON_LEVELS.Length; i++)
        {
            // Levels that are missing from storage start at 0.
            WEAPON_LEVELS[i] = ObscuredPrefs.HasKey(DB_WEAPON_LEVELS + i) ? ObscuredPrefs.GetInt(DB_WEAPON_LEVELS + i) : 0;
        }

        //<펫>
        for (int i = 0; i < PET_LEVELS.Length; i++)
        {
            PET_LEVELS[i] = ObscuredPrefs.HasKey(DB_PETLEVELS + i) ? ObscuredPrefs.GetInt(DB_PETLEVELS + i) : 0;
        }

        //<토치>
        for (int i = 0; i < TORCH_LEVELS.Length; i++)
        {
            TORCH_LEVELS[i] = ObscuredPrefs.HasKey(DB_TORCH_LEVELS + i) ? ObscuredPrefs.GetInt(DB_TORCH_LEVELS + i) : 0;
        }

        //<재료>
        for (int i = 0; i < Materials.Length; i++)
        {
            // The wooden box defaults to 1 rather than 0 when it has never been saved.
            bool isFirstBox = i.Equals(Enums.MAT_BOX_WOOD);
            Materials[i] = ObscuredPrefs.HasKey(DB_Materials + i) ? ObscuredPrefs.GetInt(DB_Materials + i) : (isFirstBox) ? 1 : 0;
        }
    }

    public static bool ThrowBoxEnable()
    {
        // Any of the four box slots being non-zero turns on the bag blink.
        if (Materials[Enums.MAT_BOX_WOOD] > 0) return true;
        if (Materials[Enums.MAT_BOX_IRON] > 0) return true;
        if (Materials[Enums.MAT_BOX_SILVER] > 0) return true;
        if (Materials[Enums.MAT_BOX_GOLD] > 0) return true;
        return false;
    }

    /// <summary>
    /// Increments and saves the count of the matching box material. An unlisted type changes
    /// nothing, but CoinManager is still notified.
    /// </summary>
    public static void OnGetBox(GachaBoxType type)
    {
        switch (type)
        {
            case GachaBoxType.WOOD:
                Materials[(int)MaterialTypes.BOX_WOOD]++;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_WOOD, Materials[(int)MaterialTypes.BOX_WOOD]);
                break;
            case GachaBoxType.IRON:
                Materials[(int)MaterialTypes.BOX_IRON]++;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_IRON, Materials[(int)MaterialTypes.BOX_IRON]);
                break;
            case GachaBoxType.SILVER:
                Materials[(int)MaterialTypes.BOX_SILVER]++;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_SILVER, Materials[(int)MaterialTypes.BOX_SILVER]);
                break;
            case GachaBoxType.GOLD:
                Materials[(int)MaterialTypes.BOX_GOLD]++;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_GOLD, Materials[(int)MaterialTypes.BOX_GOLD]);
                break;
            default:
                break;
        }
        
        CoinManager.Inst.OnGetBox(type);
    }

    /// <summary>
    /// Mirrors OnGetBox: it decrements and saves the count, then lets CoinManager redraw the box
    /// column.
    /// </summary>
    public static void OnUseBox(GachaBoxType type)
    {
        switch (type)
        {
            case GachaBoxType.WOOD:
                Materials[(int)MaterialTypes.BOX_WOOD]--;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_WOOD, Materials[(int)MaterialTypes.BOX_WOOD]);
                break;
            case GachaBoxType.IRON:
                Materials[(int)MaterialTypes.BOX_IRON]--;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_IRON, Materials[(int)MaterialTypes.BOX_IRON]);
                break;
            case GachaBoxType.SILVER:
                Materials[(int)MaterialTypes.BOX_SILVER]--;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_SILVER, Materials[(int)MaterialTypes.BOX_SILVER]);
                break;
            case GachaBoxType.GOLD:
                Materials[(int)MaterialTypes.BOX_GOLD]--;
                ObscuredPrefs.SetInt(DB_Materials + (int)MaterialTypes.BOX_GOLD, Materials[(int)MaterialTypes.BOX_GOLD]);
                break;
            default:
                break;
        }
        CoinManager.Inst.OnUsedBox(type);
    }

    /// <summary>
    /// Adding fires GameManager.OnGetCoin, while spending does not. In both cases the total is
    /// saved and the gold text is refreshed.
    /// </summary>
    public static void SetGold(bool isGet , ObscuredLong cost)
    {
        if (isGet)
        {
            GOLD += cost;
            GameManager.OnGetCoin();
        }
        else
        {
            GOLD -= cost;
        }
        ObscuredPrefs.SetLong(DB_GOLD_NAME, GOLD);

        UIManager.Inst.SetGoldText();
    }

    public static void OnGetPotion(bool isGet,int howmany)
    {
        if(isGet)
        {
            // Example: 99990 potions plus 20 gives 100010, so POTION is set to 99999.
            int tempPotion = POTION + howmany;
            if (tempPotion >= Potion_Max)
            {
                POTION = Potion_Max;
            }
            else
            {
                POTION += howmany;
            }
        }
        else
        {
            POTION -= howmany;
        }
        ObscuredPrefs.SetInt(DB_POTION, POTION);

        // Both potion views in ADSManager are refreshed after every change.
        ADSManager.Inst.ResetPotionColumns();
        ADSManager.Inst.ResetMainPotionColumn();
    }

    /// <summary>
    /// SetGold already refreshes the gold text, and this adds the stage-reward text update on top.
    /// </summary>
    public static void SetRewardGold(ObscuredLong cost)
    {
        SetGold(true, cost);
        UIManager.Inst.SetGoldTextByStageReward();
    }

    public static void SetWeaponUpgrade(int index)
    {
        WEAPON_LEVELS[index]++;
        ObscuredPrefs.SetInt(DB_WEAPON_LEVELS+index, WEAPON_LEVELS[index]);
        GameManager.OnUpgradeWeapon();
    }

    /// <summary>
    /// Order: the level rises by one and is saved, then the pet's mix material count from
    /// PetManager's data is deducted and saved. GetRewardPet then saves the level again and informs
    /// PetManager, and last the material column and OnPetMixSuccess are notified. A level that rose
    /// from 0 to 1 is kept as is by GetRewardPet.
    /// </summary>
    public static void PetMixUpgrade(PetTypeIndex type)
    {
        int index = (int)type;
        PET_LEVELS[index]++;
        ObscuredPrefs.SetInt(DB_PETLEVELS + index, PET_LEVELS[index]);

        var petInfo = PetManager.Inst.DataBox.FindInfo(type);
        MaterialTypes matType = petInfo.MixMatType;
        int count = petInfo.MixMatCount;
        int matIndex = (int)matType;
        Materials[matIndex] -= count;
        ObscuredPrefs.SetInt(DB_Materials + matIndex, Materials[matIndex]);

        GetRewardPet(type);
        CoinManager.Inst.OnGetMaterial(matType);
        GameManager.OnPetMixSuccess();
    }

    public static void SaveMaxStage(int Stage)
    {
        MaxStage = Stage;
        ObscuredPrefs.SetInt(DB_MAXSTAGE, MaxStage);
    }

    public static void GetMaterial(MaterialTypes type, int Count)
    {
        int index = (int)type;
        // Example: 9999995 plus 10 exceeds 9999999, so the count is set to 9999999.
        if (Materials[index] + Count > MatCountMax)
        {
            Materials[index] = MatCountMax;
        }
        else
        Materials[index] += Count;
        ObscuredPrefs.SetInt(DB_Materials + index, Materials[index]);

        CoinManager.Inst.OnGetMaterial(type);
        GameManager.OnGetMaterial();
    }

    public static void UseMaterial(MaterialTypes type, int Count)
    {
        int index = (int)type;
        Materials[index] -= Count;
        ObscuredPrefs.SetInt(DB_Materials + index, Materials[index]);

        // Removal goes through the same refresh calls as gains.
        CoinManager.Inst.OnGetMaterial(type);
        GameManager.OnGetMaterial();
    }
    
    public static void GetRewardPet(PetTypeIndex type)
    {
        int index = (int)type;
        // Only a level of 0 is raised to 1, and an owned pet keeps its level. The level is still
        // saved, and PetManager and OnAddPet are notified either way.
        if (PET_LEVELS[index].Equals(0)) PET_LEVELS[index] = 1;

        ObscuredPrefs.SetInt(DB_PETLEVELS + index, PET_LEVELS[index]);
        PetManager.Inst.OnUpgrade(type);
        GameManager.OnAddPet();
    }
    public static void AddPetLevel(PetTypeIndex type, int Count)
    {
        int index = (int)type;
        PET_LEVELS[index] += Count;

        ObscuredPrefs.SetInt(DB_PETLEVELS + index, PET_LEVELS[index]);
        PetManager.Inst.OnUpgrade(type);
        GameManager.OnAddPet();
    }

    public static void AddTorchLevel(TorchType type)
    {
        int index = (int)type;
        
        // The pickup sound plays only when the torch goes from level 0 to 1.
        if (TORCH_LEVELS[index].Equals(0))
        {
            SoundManager.Inst.OnGetTorch();
        }
        TORCH_LEVELS[index]++;

        ObscuredPrefs.SetInt(DB_TORCH_LEVELS + index, TORCH_LEVELS[index]);
        GameManager.OnAddTorch();
    }

    public static void PurchaseNoADS()
	{
        // The flag is saved before InappManager's callback runs.
        NoADS = true;
        ObscuredPrefs.SetBool(DB_NOADS, NoADS);
        InappManager.Inst.PurchaseNoADSCallback();
    }
}
