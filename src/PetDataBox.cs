/*
 * Inspector-filled table of pet data with lookups and gacha draws. GetGachaCharacters keeps pets
 * of the star level tied to the box type and prefers pets the player does not own yet, judged by
 * DataManager.PET_LEVELS. GetGachaCharactersOnFirst shuffles all level-1 pets and takes the first
 * few. GetCost feeds per-star base and increment values into GameManager.GetCost.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 펫에 대한 정보 배열
/// </summary>
[System.Serializable]
public class PetInformations
{
    public string PetName;
    public PetTypeIndex myType;
    public StarLevel myStarLevel;

    [Space(10)]
    public MaterialTypes MixMatType;
    public int MixMatCount;

    [Header("Stats")]
    public int DamageDefault;
    [Space(5)]
    public float SkillCoolTimeDefault;
    [Space(5)]
    public float AtkSpeedDefault;
    public float MovSpeedDefault;
    [Space(5)]
    public float AttackRange;
}

public class PetDataBox : MonoBehaviour
{
    public PetInformations[] PetInfos;

    public PetInformations FindInfo(PetTypeIndex type)
    {
        for (int i = 0; i < PetInfos.Length; i++)
        {
            int myIndex = i;
            if (PetInfos[myIndex].myType.Equals(type))
            {
                return PetInfos[myIndex];
            }
        }
        // An unknown type falls back to the first entry rather than null.
        return PetInfos[0];
    }

    /// <summary>
    /// 뽑기 상황에 따라 두 개의 무작위 펫 배열로 리턴
    /// </summary>
    public PetTypeIndex[] GetGachaCharacters(GachaBoxType type)
    {
        // Box types not in the switch keep level 1, the same as WOOD.
        StarLevel myLevel = StarLevel.LEVEL_1;
        switch (type)
        {
            case GachaBoxType.WOOD:
                myLevel = StarLevel.LEVEL_1;
                break;

            case GachaBoxType.IRON:
                myLevel = StarLevel.LEVEL_2;
                break;

            case GachaBoxType.SILVER:
                myLevel = StarLevel.LEVEL_3;
                break;

            case GachaBoxType.GOLD:
                myLevel = StarLevel.LEVEL_4;
                break;
        }

        // The code below fills Indexes[0] and Indexes[1], so the array needs at least two slots.
        int NeedPetCount = GameManager.MagicNumber(2);
        PetTypeIndex[] Indexes = new PetTypeIndex[GameManager.MagicNumber(2)];

        List<PetTypeIndex> isNotOwn = new List<PetTypeIndex>();
        List<PetTypeIndex> isOwn = new List<PetTypeIndex>();

        for (int i = 0; i < PetInfos.Length; i++)
        {
            int Index = (int)PetInfos[i].myType;
            if (PetInfos[i].myStarLevel.Equals(myLevel))
            {
                // A level of zero in PET_LEVELS counts as not owned.
                if (DataManager.PET_LEVELS[Index].Equals(0))
                {
                    isNotOwn.Add(PetInfos[i].myType);
                }
                else
                {
                    isOwn.Add(PetInfos[i].myType);
                }
            }
        }
        // When unowned pets exceed NeedPetCount - 1, two distinct unowned pets are taken, the
        // first removed before the second draw. With exactly one unowned pet, it goes first and a
        // random owned pet second. Otherwise both come from owned pets, again distinct. A list
        // that runs short makes the indexing throw.
        if (isNotOwn.Count > NeedPetCount - 1)
        {
            int firstPick = Random.Range(0, isNotOwn.Count);
            Indexes[0] = isNotOwn[firstPick];
            isNotOwn.Remove(isNotOwn[firstPick]);

            int secondPick = Random.Range(0, isNotOwn.Count);
            Indexes[1] = isNotOwn[secondPick];
            return Indexes;
        }
        else if (isNotOwn.Count.Equals(1))
        {
            Indexes[0] = isNotOwn[0];
            Indexes[1] = isOwn[Random.Range(0, isOwn.Count)];
            return Indexes;
        }
        else
        {
            int firstPick = Random.Range(0, isOwn.Count);
            Indexes[0] = isOwn[firstPick];
            isOwn.Remove(isOwn[firstPick]);

            int secondPick = Random.Range(0, isOwn.Count);
            Indexes[1] = isOwn[secondPick];
            return Indexes;
        }
    }

    /// <summary>
    /// 처음에 다섯 개 주는 동안 사용하는 것
    /// </summary>
    public PetTypeIndex[] GetGachaCharactersOnFirst()
    {
        StarLevel myLevel = StarLevel.LEVEL_1;

        PetTypeIndex[] Indexes = new PetTypeIndex[GameManager.MagicNumber(5)];

        List<PetTypeIndex> candidates = new List<PetTypeIndex>();

        for (int i = 0; i < PetInfos.Length; i++)
        {
            if (PetInfos[i].myStarLevel.Equals(myLevel))
            {
                candidates.Add(PetInfos[i].myType);
            }
        }

        // Fisher–Yates shuffle: slot i swaps with a random slot from i to the end, so every order
        // is equally likely. Taking the first Indexes.Length pets then needs at least that many
        // level-1 pets.
        for (int i = 0; i < candidates.Count; i++)
        {
            PetTypeIndex temp = candidates[i];
            int randomIndex = Random.Range(i, candidates.Count);
            candidates[i] = candidates[randomIndex];
            candidates[randomIndex] = temp;
        }

        for (int i = 0; i < Indexes.Length; i++)
        {
            Indexes[i] = candidates[i];
        }
        return Indexes;
    }

    #region Cost
    /// <summary>
    /// Base cost per star level; GetCostPowByLevel gives 70 percent of it (e.g. 1000 and 700), and
    /// unlisted levels give 0.
    /// </summary>
    private int GetCostByLevel(StarLevel lev)
    {
        int result = 0;
        switch (lev)
        {
            case StarLevel.LEVEL_1:
                result = 1000;
                break;

            case StarLevel.LEVEL_2:
                result = 7500;
                break;

            case StarLevel.LEVEL_3:
                result = 30000;
                break;

            case StarLevel.LEVEL_4:
                result = 150000;
                break;

            case StarLevel.LEVEL_5:
                result = 300000;
                break;
        }
        return result;
    }

    private int GetCostPowByLevel(StarLevel lev)
    {
        int result = 0;
        switch (lev)
        {
            case StarLevel.LEVEL_1:
                result = 700;
                break;

            case StarLevel.LEVEL_2:
                result = 5250;
                break;

            case StarLevel.LEVEL_3:
                result = 21000;
                break;

            case StarLevel.LEVEL_4:
                result = 105000;
                break;

            case StarLevel.LEVEL_5:
                result = 210000;
                break;
        }
        return result;
    }

    /// <summary>
    /// Passes the level, the star level's base and increment, and a constant 5 to
    /// GameManager.GetCost, which computes the result.
    /// </summary>
    public long GetCost(int lev, StarLevel starLevel)
    {
        return GameManager.GetCost(lev, GetCostByLevel(starLevel), 5, GetCostPowByLevel(starLevel));
    }
    #endregion
}
