/*
 * Parent object, with a Rigidbody2D, for a set of Enemy blocks. Initilize hands it a block list
 * and registers it with a BlockHead. OnFindGroup then walks the blocks through their neighbour
 * links, keeps the first connected cluster and splits each further cluster into a new group
 * through the head, pushing that group away from this one's centre. Update recomputes the centre
 * every frame and despawns the group once it has no child transforms left.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 블록들의 최상위 부모 오브젝트가 가지는 스크립트
/// 
/// 그룹 중 pop이 일어나면,
/// 그룹 전체 블록을 다시 처음부터 훑으면서 새롭게 그룹화할 블록 그룹이 나오면 부여
/// </summary>
public class BlockGroup : MonoBehaviour
{
    private Transform myTransform;
    /// <summary>
    /// Set by Initilize and cleared on despawn; Update and DoDespawn both call into it, so
    /// Initilize must have run first.
    /// </summary>
    private BlockHead GroupHead;
    private Rigidbody2D myRig;

    /// <summary>
    /// Blocks this group owns; Initilize stores the caller's list itself, and clusters that split
    /// off are removed from it.
    /// </summary>
    private List<Enemy> currentMyChilds = new List<Enemy>();
    private int CurrentGroupCount;

    /// <summary>
    /// Average block position, refreshed every Update and used by FindGroup as the point split
    /// clusters are pushed away from.
    /// </summary>
    public Vector2 MyCenter;

    private void Awake()
    {
        myTransform = transform;
        myRig = GetComponent<Rigidbody2D>();
    }

    public void OnSpawned()
    {
        currentMyChilds.Clear();
    }

    private void OnDespawned()
    {
        MyCenter = Vector3.zero;
    }
   
    private void Update()
    {
        MyCenter = GetBlocksCenterPos();
        // A group with no child transforms left despawns itself and leaves the head's list;
        // GroupHead is cleared, so a pooled reuse has to go through Initilize again.
        if (myTransform.childCount.Equals(0))
        {
            GroupHead.RemoveOnGroupList(this);
            GroupHead = null;
            currentMyChilds.Clear();
            GameManager.SetDespawn(myTransform);
        }
    }

    public void DoDespawn()
    {
        GroupHead.RemoveOnGroupList(this);
        GroupHead = null;

        // Walks from the end, so the loop stays correct if a call takes the current block out of
        // this list.
        for (int i = currentMyChilds.Count - 1; i >= 0; i--)
        {
            currentMyChilds[i].DespawnOnChangeScene();
        }

        GameManager.SetDespawn(myTransform);
    }

    #region Separated CEnemy
    public void Initilize(BlockHead head, List<Enemy> childs)
    {
        GroupHead = head;
        GroupHead.AddOnGroupList(this);
        currentMyChilds = childs;
        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            currentMyChilds[i].SetParent(myTransform);
            currentMyChilds[i].SetMyGroup(this);
        }
        // FindNearby runs in a second pass, only after every block has its parent and group set.
        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            currentMyChilds[i].FindNearby();
        }
    }
    
    /// <summary>
    /// Clears every block's visited flag and the cluster count before the recursive search, which
    /// relies on both starting fresh.
    /// </summary>
    public void OnFindGroup()
    {
        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            currentMyChilds[i].isChecked = false;
        }
        CurrentGroupCount = 0;
        FindGroup();
    }

    /// <summary>
    /// Each call takes the first alive, unvisited block, gathers its cluster with AddToNearby and
    /// recurses while any alive block is still unvisited. Example: three separate clusters A, B, C
    /// give one call that keeps A (count 1), one that moves B to a new group (count 2) and one that
    /// moves C (count 3).
    /// </summary>
    private void FindGroup()
    {
        List<Enemy> cluster = new List<Enemy>();

        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            if (!currentMyChilds[i].isAlive || currentMyChilds[i].isChecked)
            {
                continue;
            }

            currentMyChilds[i].AddToNearby(ref cluster);

            // The first cluster stays in this group; each later cluster is handed to a new group,
            // leaves this group's list and is pushed away from this centre.
            if (CurrentGroupCount > 0)
            {
                BlockGroup newGroup = GroupHead.SetGroupForce(cluster);
                currentMyChilds.RemoveAll(cluster.Contains);
                newGroup.DoForce(MyCenter);
            }
            CurrentGroupCount++;
            break;
        }

        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            if (!currentMyChilds[i].isChecked && currentMyChilds[i].isAlive)
            {
                FindGroup();
                return;
            }
        }

        if (CurrentGroupCount < 2)
        {
            return;
        }

        for (int i = cluster.Count - 1; i >= 0; i--)
        {
            if (currentMyChilds.Contains(cluster[i]))
            {
                currentMyChilds.Remove(cluster[i]);
            }
        }
    }

    public void DoForce(Vector2 TargetPos)
    {
        // The sign of the torque depends on which side of the old centre this piece lies, so
        // pieces spin apart. A new piece has had no Update yet, so its centre is taken here.
        MyCenter = GetBlocksCenterPos();
        bool dir = TargetPos.x > MyCenter.x;

        float myMass = myRig.mass;

        // The impulse points away from the split point, scales with the distance from it times
        // 1.25 and with mass, so heavier pieces still move.
        Vector2 DirectionForce = (GetBlocksCenterPos() - TargetPos) * 1.25f;

        // Torque is mass times 20 with a sign set by side, e.g. mass 2 gives 40 or -40.
        myRig.AddTorque((dir ? myMass : -myMass) * 20);

        myRig.AddForce(DirectionForce * myMass, ForceMode2D.Impulse);
    }
    #endregion

    public Vector2 GetMyPosition()
    {
        return myTransform.position;
    }

    bool CheckedAll()
    {
        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            if (!currentMyChilds[i].isAlive)
            {
                continue;
            }
            if (!currentMyChilds[i].isChecked)
            {
                return false;
            }
        }
        return true;
    }

    public void RemoveListOnDead(Enemy enemy)
    {
        if (currentMyChilds.Contains(enemy))
        {
            currentMyChilds.Remove(enemy);
        }
        else
        {
            Debug.Log("Error");
        }
    }

    bool CheckGotSameGroup(List<Enemy> enemy)
    {
        for (int i = 0; i < enemy.Count; i++)
        {
            if (enemy[i].CheckSameGroup(this))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plain average of all block positions, alive or not; with an empty list the division is by
    /// zero and the result is NaN.
    /// </summary>
    public Vector2 GetBlocksCenterPos()
    {
        Vector2 center = Vector2.zero;

        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            center += currentMyChilds[i].GetMyPosition();
        }

        center /= currentMyChilds.Count;

        return center;
    }

    /// <summary>
    /// Returns the alive block nearest to StandardPos, or null when no block is alive; a
    /// closestDist of zero marks that nothing has been picked yet.
    /// </summary>
    public Enemy TakeCloseEnemy(Vector2 StandardPos)
    {
        float closestDist = 0;
        Enemy closest = null;

        for (int i = 0; i < currentMyChilds.Count; i++)
        {
            if (!currentMyChilds[i].isAlive)
            {
                continue;
            }
            float NewDist = Vector2.Distance(StandardPos, (currentMyChilds[i]).GetMyPosition());
            if (closestDist.Equals(0))
            {
                closest = (currentMyChilds[i]);
                closestDist = NewDist;
            }
            else if (NewDist < closestDist)
            {
                closest = (currentMyChilds[i]);
                closestDist = NewDist;
            }
        }
        return closest;
    }
}
