/*
 * Inspector-filled weapon table with cost, damage, range and unlock lookups. Awake lowers every
 * unlock level by one, so GetUnlockLevel returns the lowered values, and Awake must run before any
 * lookup. Costs and unlock levels are read by casting the weapon type to an array index, so those
 * arrays must follow the enum order.
 */
using UnityEngine;

/// <summary>
/// 무기 종류
/// </summary>
[System.Serializable]
public class WeaponInformations
{
    public string WeaponName;
    public WeaponType myType;
    public long SavedCost;
}

public class WeaponDataBox : MonoBehaviour
{
    public WeaponInformations[] WeaponInfos;

    public int[] UnLockLevels;
    public int[] CostDefaults;

    private void Awake()
    {
        // Each entry is lowered in place, e.g. 5 becomes 4.
        for (int i = 0; i < UnLockLevels.Length; i++)
        {
            UnLockLevels[i]--;
        }
    }

    public WeaponInformations FindInfo(WeaponType type)
    {
        for (int i = 0; i < WeaponInfos.Length; i++)
        {
            int myIndex = i;
            if (WeaponInfos[myIndex].myType.Equals(type))
            {
                return WeaponInfos[myIndex];
            }
        }
        // An unknown type falls back to the first entry.
        return WeaponInfos[0];
    }

    /// <summary>
    /// Linear cost: the base plus a quarter of the base, rounded, per level. Example: base 100 at
    /// level 3 gives 100 + 25 * 3 = 175. RoundToInt rounds halves to even, so base 10 gets an
    /// increment of 2.
    /// </summary>
    public int GetCost(WeaponType type, int Lev)
    {
        int intType = (int)type;
        int Default = CostDefaults[intType];
        int Increment = Mathf.RoundToInt(Default * 0.25f);

        return Default + (Increment * Lev);
    }

    /// <summary>
    /// 무기 레벨에 따른 대미지 계산
    /// </summary>
    public int GetWeaponDefaultDamage(WeaponType type)
    {
        // Types outside the switch give damage 0.
        int damage = 0;

        switch (type)
        {
            case WeaponType.LEVEL_1:
                damage = 1;
                break;

            case WeaponType.LEVEL_2:
                damage = 5;
                break;

            case WeaponType.LEVEL_3:
                damage = 15;
                break;

            case WeaponType.LEVEL_4:
                damage = 40;
                break;

            case WeaponType.LEVEL_5:
                damage = 80;
                break;

            case WeaponType.LEVEL_6:
                damage = 150;
                break;

            case WeaponType.LEVEL_7:
                damage = 300;
                break;

            case WeaponType.LEVEL_8:
                damage = 500;
                break;

            case WeaponType.LEVEL_9:
                damage = 700;
                break;

            case WeaponType.LEVEL_10:
                damage = 1000;
                break;

            case WeaponType.LEVEL_11:
                damage = 2000;
                break;

            case WeaponType.LEVEL_12:
                damage = 3000;
                break;

            case WeaponType.LEVEL_13:
                damage = 4500;
                break;

            case WeaponType.LEVEL_14:
                damage = 6000;
                break;

            case WeaponType.LEVEL_15:
                damage = 9000;
                break;

            case WeaponType.LEVEL_16:
                damage = 12000;
                break;

            case WeaponType.LEVEL_17:
                damage = 16000;
                break;

            case WeaponType.LEVEL_18:
                damage = 20000;
                break;

            case WeaponType.LEVEL_19:
                damage = 24000;
                break;

            case WeaponType.LEVEL_20:
                damage = 29000;
                break;

            case WeaponType.LEVEL_21:
                damage = 34000;
                break;

            case WeaponType.LEVEL_22:
                damage = 39000;
                break;

            case WeaponType.LEVEL_23:
                damage = 45000;
                break;

            case WeaponType.LEVEL_24:
                damage = 51000;
                break;

            case WeaponType.LEVEL_25:
                damage = 60000;
                break;
        }

        return damage;
    }

    /// <summary>
    /// Range grows 0.005 per level from 0.3 and is capped at 0.7, reached at level 80; e.g. level
    /// 20 gives 0.4.
    /// </summary>
    public float GetSwordRange(int Lev)
    {
        float SwrodBasicRange = 0.3f;
        float Increment = 0f;
        float Max = 0.7f;

        Increment = 0.005f * Lev;

        float Value = SwrodBasicRange + Increment;

        if (Value > Max)
        {
            Value = Max;
        }

        return Value;
    }

    /// <summary>
    /// Returns the value already lowered by one in Awake.
    /// </summary>
    public int GetUnlockLevel(WeaponType type)
    {
        return UnLockLevels[(int)type];
    }
}
