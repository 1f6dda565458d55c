/*
 * Builds one formation of blocks from the child Enemy objects and assigns each block an HP value,
 * a sprite and a material. The material mix depends on the current stage. Initilize turns
 * per-material counts from GetSpecialBlockCounts into one shuffled list with an entry for each
 * block. It then starts one BlockGroup that covers every block. myGroups tracks the groups passed
 * to AddOnGroupList, and DespawnGroupInstance despawns each of those groups before the head
 * itself. OnSpawned and OnDespawned reset the group list and the block positions for reuse from
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using EZ_Pooling;

/// <summary>
/// P3 Head에 붙어서 Block을 생성하 머리
/// 블럭의 Layer
/// </summary>
public class BlockHead : MonoBehaviour
{
    //Component
    public Transform myTransform;

    /// <summary>
    /// Filled once in Awake with one entry per direct child, in hierarchy order, so BlockList index
    /// i receives shuffleList[i] during Initilize.
    /// </summary>
    public List<Enemy> BlockList = new List<Enemy>();
    /// <summary>
    /// Changed only through AddOnGroupList and RemoveOnGroupList, which ignore duplicates and
    /// missing entries, and emptied on both spawn and despawn.
    /// </summary>
    public List<BlockGroup> myGroups = new List<BlockGroup>();

    void Awake()
    {
        myTransform = transform;
        for (int i = 0, max = myTransform.childCount; i < max; i++)
        {
            Enemy childEnemy = myTransform.GetChild(i).GetComponent<Enemy>();
            BlockList.Add(childEnemy);
        }
    }

    public void OnSpawned()
    {
        //Group 초기화
        myGroups.Clear();

        // Blocks hidden by Enemy.DoDespawn are reactivated here and snapped back to the local
        // positions recorded in their Awake.
        for (int i = 0; i < BlockList.Count; i++)
        {
            BlockList[i].DoActive(true);
            BlockList[i].SetToDefaultLocal();
        }
    }

    public void OnDespawned()
    {
        myGroups.Clear();
        for (int i = 0; i < BlockList.Count; i++)
        {
            BlockList[i].SetToDefaultLocal();
        }
    }

    //가지고 있는 모든 놈들을 사라지게 한다.
    public void DespawnGroupInstance()
    {
        //다끔
        for (int i = myGroups.Count - 1; i >= 0; i--)
        {
            myGroups[i].DoDespawn();
        }
        GameManager.SetDespawn(myTransform);
    }

    /// <summary>
    /// Every block gets the same hp; only the material and the sprite differ from block to block.
    /// </summary>
    public void Initilize(int hp, StageInformation info)
    {
        List<int> shuffleList = new List<int>();
        shuffleList.Clear();

        Sprite blockStone = info.BlockSprites;
        Sprite blockTopStone = info.BlockSpritesTop;

        int maxBlockCount = BlockList.Count;
        // The counts are rounded separately, so their sum can be lower or higher than the number
        // of blocks.
        int[] specialBlockCounts = GetSpecialBlockCounts(maxBlockCount);
        for (int matIndex = 0; matIndex < specialBlockCounts.Length; matIndex++)
        {
            for (int j = 0; j < specialBlockCounts[matIndex]; ++j)
            {
                shuffleList.Add(matIndex);
            }
        }

        // Pads a shortfall with the first material whose count is nonzero, or index 0 if every
        // count is zero. For example, 10 blocks with counts 3, 3, 3 leave one slot, which gets
        // index 0. Surplus entries are shuffled too, and only the first BlockList.Count are read,
        // so the extras drop out at random.
        if (BlockList.Count > shuffleList.Count)
        {
            int lackSize = BlockList.Count - shuffleList.Count;
            int firstMatIndex = 0;
            for (int i = 0; i < specialBlockCounts.Length; i++)
            {
                if (!specialBlockCounts[i].Equals(0))
                {
                    firstMatIndex = i;
                    break;
                }
            }
            for (int i = 0; i < lackSize; i++)
            {
                shuffleList.Add(firstMatIndex);
            }
        }

        // Fisher–Yates shuffle: slot k swaps with a random slot in [k, Count), because the integer
        // Random.Range excludes its maximum.
        for (int k = 0; k < shuffleList.Count; k++)
        {
            int temp = shuffleList[k];
            int randomIndex = Random.Range(k, shuffleList.Count);
            shuffleList[k] = shuffleList[randomIndex];
            shuffleList[randomIndex] = temp;
        }

        for (int i = 0; i < BlockList.Count; i++)
        {
            int matIndex = shuffleList[i];
            Enemy enemy = BlockList[i];
            bool TopBlock = enemy.isTop;
            Sprite chosenSprite = TopBlock ? blockTopStone : blockStone;
            // The list index is cast straight to the enum, so the order of the weights in
            // GetSpecialBlockCounts must match the MaterialTypes order.
            MaterialTypes chosenMat = (MaterialTypes)matIndex;
            enemy.Init(hp, chosenSprite, chosenMat);
        }

        //그룹 짓기를 여기서 한다
        List<Enemy> childs = new List<Enemy>();
        childs.AddRange(BlockList);
        // All blocks start in a single group built from a copy of BlockList.
        SetGroup(childs);
    }

    /// <summary>
    /// Returns one block count per material index for maxCount blocks, weighted by how far the
    /// stage is into each material's range.
    /// </summary>
    int[] GetSpecialBlockCounts(int maxCount)
    {
        // Converted to a 1-based stage number, and the stage ranges below use this value.
        int CurrentStage = StageManager.Inst.CurrentStage + 1;

        int total_mat = GameManager.MagicNumber(9);

        float[] matPercentages = new float[total_mat];
        int[] matCounts = new int[total_mat];

        int maxStageNumbers = 2000;  // 일단 2000층을 정의해둠... 2000층 이상이면 생성되는 블럭이 일정함.

        float totalWeight = 0f;


        // 최대 스테이지에 근접할때까지 만 실행

        if (CurrentStage < maxStageNumbers)
        {
            // Indices up to 8 are written, so total_mat must be at least 9. At stage 500 the
            // weights come out as about 0.5, 0.45, 0.36, 0.25 and 0.11 for indices 0–4, and 0 for
            // the rest, because InverseLerp clamps stages below StageMin to 0.
            matPercentages[0] = GetPercentage(CurrentStage, 0, 1000);
            matPercentages[1] = GetPercentage(CurrentStage, 5, 1100);
            matPercentages[2] = GetPercentage(CurrentStage, 100, 1200);
            matPercentages[3] = GetPercentage(CurrentStage, 200, 1400);
            matPercentages[4] = GetPercentage(CurrentStage, 350, 1700);
            matPercentages[5] = GetPercentage(CurrentStage, 600, 2000);
            matPercentages[6] = GetPercentage(CurrentStage, 900, 2500);
            matPercentages[7] = GetPercentage(CurrentStage, 1200, 3000);
            matPercentages[8] = GetPercentage(CurrentStage, 1500, 3500);
        }

        else
        {
            // From this stage on the mix is fixed to indices 5–8, and all lower indices keep
            // weight 0.
            matPercentages[5] = 0.4f;
            matPercentages[6] = 0.3f;
            matPercentages[7] = 0.2f;
            matPercentages[8] = 0.1f;
        }

        for (int i = 0; i < matPercentages.Length; i++)
        {
            totalWeight += matPercentages[i];
        }

        // Normalises by totalWeight. With 20 blocks and weights 0.4/0.3/0.2/0.1 this gives 8, 6, 4
        // and 2. If totalWeight is 0, InverseLerp returns 0, so every count is 0 and the fill step
        // above uses index 0 for all blocks.
        for (int i = 0; i < matCounts.Length; i++)
        {
            matCounts[i] = Mathf.RoundToInt(maxCount * Mathf.InverseLerp(0f, totalWeight, matPercentages[i]));
        }

        return matCounts;
    }

    private float GetPercentage(int CurrentStage, int StageMin, int StageMax)   // 지금 스테이지, 각 스테이지의 최소, 최대 스테이지 -> 해당되는 확률을 반환
    {
        // Once the stage passes StageMax the material retires. Without this check InverseLerp
        // would clamp the weight to its maximum of 1. At exactly StageMax the weight is still 1.
        if (CurrentStage > StageMax)
            return 0;

        return Mathf.InverseLerp(StageMin, StageMax, CurrentStage);
    }

    /// <summary>
    /// Counts only blocks still marked alive, so blocks that have died but remain in BlockList are
    /// excluded.
    /// </summary>
    public int GetBlockCount()
    {
        int count = 0;
        for (int i = 0; i < BlockList.Count; i++)
        {
            if (BlockList[i].isAlive)
                count++;
        }
        return count;
    }

    #region 그룹 짓기

    //그룹 짓기
    public void SetGroup(List<Enemy> childs)
    {
        // Same as SetGroupForce except that the new group is not returned.
        Vector3 instantPos = Vector3.zero;
        var instant = EZ_PoolManager.Spawn(StageManager.Inst.GetBlockGroupObject(), instantPos, Quaternion.identity);
        var Blockgroup = instant.GetComponent<BlockGroup>();
        Blockgroup.Initilize(this, childs);
    }

    public BlockGroup SetGroupForce(List<Enemy> childs)
    {
        Vector3 instantPos = Vector3.zero;
        var instant = EZ_PoolManager.Spawn(StageManager.Inst.GetBlockGroupObject(), instantPos, Quaternion.identity);
        var Blockgroup = instant.GetComponent<BlockGroup>();
        Blockgroup.Initilize(this, childs);
        return Blockgroup;
    }


    public void AddOnGroupList(BlockGroup groupObj)
    {
        if (!myGroups.Contains(groupObj))
        {
            myGroups.Add(groupObj);
        }
    }

    public void RemoveOnGroupList(BlockGroup groupObj)
    {
        if (myGroups.Contains(groupObj))
        {
            myGroups.Remove(groupObj);
        }
    }

    #endregion

    #region 원하는 위치의 그룹 뽑기

    /// <summary>
    /// Returns the group whose block centre lies nearest to StandardPos, or null when myGroups is
    /// empty.
    /// </summary>
    public BlockGroup TakeCloseBlockGroup(Vector2 StandardPos)
    {
        //제일 가까운 놈을 뽑아서

        float minDist = 0f;
        BlockGroup minGroup = null;

        for (int i = 0; i < myGroups.Count; i++)
        {
            Vector2 center = myGroups[i].GetBlocksCenterPos();
            float currentDist = Vector2.Distance(StandardPos, center);
            // The first group fills the unset minimum, and after that only a strictly closer group
            // replaces it, so the earlier group wins a tie.
            if (minDist.Equals(0f))
            {
                minDist = currentDist;
                minGroup = myGroups[i];

            }
            else
            {
                if (currentDist < minDist)
                {
                    minDist = currentDist;
                    minGroup = myGroups[i];
                }
            }
        }

        return minGroup;
    }

    #endregion

}
