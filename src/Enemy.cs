/*
 * A destructible block with HP, a material and a list of touching blocks in the same group.
 * BlockHead calls Init. TakeDamage lowers HP, and at zero Die hands out EXP, mission progress, a
 * coin, a material drop and particles, then calls DoDespawn. FindNearby raycasts in four
 * directions to fill CloseEnemy, and DoRay adds each link to both blocks. AddToNearby flood-fills
 * the connected alive blocks using isChecked, which callers must clear afterwards with
 * OnFinishedCheck. Each frame, Update drops neighbours that died or moved to another group.
 * Despawning unlinks the block from its neighbours and its group, reparents it to its BlockHead
 * and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using EZ_Pooling;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

/// <summary>
/// HP와 재료의 종류를 가진 블럭
/// </summary>
public class Enemy : MonoBehaviour
{
    #region Stats
    public MaterialTypes myMatType;
    #endregion

    #region Component
    //BlockHead 갖기
    BlockHead parentBlockHead;

    /// <summary>
    /// Set by SetMyGroup. DoDespawn, DespawnOnChangeScene and CheckSameGroup all dereference it, so
    /// it must be set before any of them runs.
    /// </summary>
    BlockGroup MyGroup;

    public Transform myTransform;
    public EnemyBody myBody;
    public TextMeshPro HPText;
    #endregion

    public Vector2 myDefaultLocalPos;

    /// <summary>
    /// 살아있는가
    /// </summary>
    public bool isAlive = false;
    /// <summary>
    /// 0.6 × the x scale places each ray origin just past the block's half-width, so a block of
    /// scale 1 starts its rays 0.6 units from its centre.
    /// </summary>
    float RayOffset;


    /* 스톤 이외 머터리얼 */
    MatHoverObject CurrentMatHoverObject;




    #region Block Stats
    [Header("Block Stats")]
    public bool isTop;
    /// <summary>
    /// Flood-fill marker: true from the moment AddToNearby collects this block until
    /// OnFinishedCheck runs.
    /// </summary>
    public bool isChecked;
    /// <summary>
    /// 시작 값
    /// </summary>
    ObscuredLong StartHP;
    /// <summary>
    /// 현재 값
    /// </summary>
    ObscuredLong CurrentHP;
    #endregion

    /// <summary>
    /// Ray로 체크함
    /// </summary>
    public List<Enemy> CloseEnemy = new List<Enemy>();

    void Awake()
    {
        myTransform = transform;
        myBody = myTransform.GetComponentInChildren<EnemyBody>();
        // The direct parent must carry a BlockHead, which DoDespawn later uses as the block's
        // home.
        parentBlockHead = myTransform.parent.GetComponent<BlockHead>();
        myDefaultLocalPos = myTransform.localPosition;
        // The HP label must be the first child of the body object.
        HPText = myBody.transform.GetChild(0).GetComponent<TextMeshPro>();
        HPText.text = string.Empty;
        RayOffset = myTransform.localScale.x * 0.6f;
        HPText.sortingOrder = 300;
    }

    public void Init(int hp, Sprite sprit, MaterialTypes matType)
    {

        CurrentMatHoverObject = null;
        myMatType = matType;
        myBody.myRender.sprite = sprit;
        isChecked = false;
        HPText.text = string.Empty;
        isAlive = true;
        // Drops neighbours left over from the block's previous use before new adjacency is found.
        CloseEnemy.Clear();
        myTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);


        InitilizeHP(hp);
        SetMatHover();
    }

    /* 머터리얼 같은 경우 Hover용 Object */
    void SetMatHover()
    {
        //스톤이면 사라지게

        if (myMatType.Equals(MaterialTypes.STONE))
        {
            return;
        }

        //머터리얼에 따라 Object색깔 부터 바꿔보자
        CurrentMatHoverObject = CoinManager.Inst.SpawnMatHoverObject(myBody.transform, myMatType);


    }

    /* 머터리얼 색깔 Disable */
    void SetMatHoverDisable()
    {

        //만약 CurrentMatHoverObject == null 아니면?

        if (CurrentMatHoverObject != null)
        {
            CurrentMatHoverObject.DoDisable();
            CurrentMatHoverObject = null;
        }
    }

    #region 이달의 //

    void Update()
    {
        if (!isAlive)
            return;

        CareList();

    }

    #endregion

    #region 활성 Disable

    public void DoActive(bool tru)
    {
        gameObject.SetActive(tru);
    }

    public void TakeDamage(ObscuredLong dmg)
    {
        if (!isAlive)
            return;

        // Blocks above y = 13 in world space ignore damage.
        if (OutOfScreenY())
        {
            return;
        }

        ObscuredLong newhp = CurrentHP = CurrentHP - dmg;

        myBody.DoHitAnimation();


        SoundManager.Inst.OnTakeDamage();
        //히트 파티클
        ParticleManager.Inst.SpawnHitParticle(GetMyPosition());

        if (newhp <= 0)
        {
            newhp = 0;
            SoundManager.Inst.OnDie();
        }
        // SetCurrentHP refreshes the label and calls Die once HP is at or below zero.
        SetCurrentHP(CurrentHP);

    }


    void SetCurrentHP(ObscuredLong HP)
    {
        CurrentHP = HP;
        SetHPText();

        if (CurrentHP <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// 죽는다
    /// </summary>
    void Die()
    {
        isAlive = false;

        /// 현재 경험치 킬스택을 기반하여 레벨부분에 경험치량 증가시키기
        LevelManager.Inst.AddEXP(TorchManager.Inst.GetEXPCount());

        MissionManager.Inst.DoMission(MissionType.BREAK_BLOCK_ALL);

        //부순놈 돈으로
        Vector3 mypos = myTransform.position;

        //코인 날리기(재화)
        CoinManager.Inst.SpawnCoin(mypos);



        //부순놈 광물 던지기
        CoinManager.Inst.SpawnMat(myMatType, mypos);
        //파티클 재생
        ParticleManager.Inst.SpawnDeadParticle(myTransform.position);
        DoDespawn();

    }

    public void DespawnOnChangeScene()
    {

        /* Group 관련 */
        MyGroup.RemoveListOnDead(this);
        // Unlike DoDespawn, this path neither releases the hover object nor asks the group to run
        // OnFindGroup.
        RemoveCloseListToMe();
        MyGroup = null;
        //내가 가진 리스트 초기화
        CloseEnemy.Clear();
        /* Group 관련 끝 */

        SetParent(parentBlockHead.myTransform);
        DoActive(false);

    }
    public void DoDespawn()
    {
        SetMatHoverDisable();

        /* Group 관련 */
        RemoveCloseListToMe();
        MyGroup.RemoveListOnDead(this);
        // Called after this block has left the group's list, so the group works on the blocks that
        // remain.
        MyGroup.OnFindGroup();
        MyGroup = null;
        //내가 가진 리스트 초기화
        CloseEnemy.Clear();
        /* Group 관련 끝 */

        SetParent(parentBlockHead.myTransform);
        DoActive(false);
    }

    #endregion

    void SetHPText()
    {
        HPText.text = GameManager.parseInt(CurrentHP);

    }


    void InitilizeHP(int hp)
    {
        StartHP = hp;
        CurrentHP = StartHP;

    }

    /// <summary>
    /// Maps each material to a multiplier from 1.0 for STONE to 5.0 for SNOW, and any unlisted
    /// value yields 0.
    /// </summary>
    float GetHpPow(MaterialTypes type)
    {
        float val = 0f;
        switch (type)
        {
            case MaterialTypes.STONE: val = 1.0f; break;
            case MaterialTypes.BRONZE: val = 1.2f; break;
            case MaterialTypes.IRON: val = 1.5f; break;
            case MaterialTypes.GOLD: val = 1.7f; break;
            case MaterialTypes.EMERALD: val = 2.0f; break;
            case MaterialTypes.TOPAZ: val = 2.5f; break;
            case MaterialTypes.RUBY: val = 3.0f; break;
            case MaterialTypes.DIAMOND: val = 4.0f; break;
            case MaterialTypes.SNOW: val = 5.0f; break;
        }
        return val;
    }

    public Vector2 GetMyPosition()
    {
        return myTransform.position;
    }

    /// <summary>
    /// Scores a block by its default local position as y − x, so higher and further-left blocks
    /// score more. For example, (−1, 2) scores 3, and (1, 0) scores −1.
    /// </summary>
    public float GetXYPos()
    {
        //오른쪽일수록 크게
        //위쪽일수록 크게
        float retPoint = -myDefaultLocalPos.x;
        retPoint += myDefaultLocalPos.y;
        return retPoint;
    }

    public void SetToDefaultLocal()
    {
        myTransform.localPosition = myDefaultLocalPos;
    }


    /// <summary>
    /// 주변 4방향을 Ray로 쏘면서
    /// 옆에 있는 Block을 탐색해서
    /// 같은 Group끼리 묶자.
    /// </summary>
    public void FindNearby()
    {
        var LeftOrigin = myTransform.position + -myTransform.right * RayOffset;
        var RightOrigin = myTransform.position + myTransform.right * RayOffset;
        var UpOrigin = myTransform.position + myTransform.up * RayOffset;
        var DownOrigin = myTransform.position + -myTransform.up * RayOffset;

        DoRay(LeftOrigin, -myTransform.right * RayOffset);
        DoRay(RightOrigin, myTransform.right * RayOffset);
        DoRay(UpOrigin, myTransform.up * RayOffset);
        DoRay(DownOrigin, -myTransform.up * RayOffset);

    }

    void DoRay(Vector3 origin, Vector3 dir)
    {
        Ray2D ray = new Ray2D(origin, dir);
        // A hit counts only if it is on the enemy layer and belongs to this block's group. The
        // link is then added on both sides, so adjacency stays symmetric.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 0, StageManager.Inst.EnemyLayerMask);
        if (hit.collider != null)
        {
            if (!hit.collider.gameObject.layer.Equals(Enums.LAYER_ENEMY))
                return;

            Enemy e = hit.collider.GetComponent<Enemy>();
            if (!CheckSameGroup(e.MyGroup))
            {
                return;
            }

            e.AddOnCloseList(this);
            AddOnCloseList(e);
        }
    }

    public void AddOnCloseList(Enemy enemy)
    {
        // Keeps a block out of its own neighbour list.
        if (enemy.Equals(this))
            return;

        if (!CloseEnemy.Contains(enemy))
        {
            CloseEnemy.Add(enemy);
        }
    }

    public void RemoveOnCloseList(Enemy enemy)
    {
        if (CloseEnemy.Contains(enemy))
        {
            CloseEnemy.Remove(enemy);
        }

    }




    /// <summary>
    /// Depth-first collection of every alive, unchecked block reachable through CloseEnemy.
    /// AddGroupList sets isChecked as it adds, which stops the recursion from looping on cycles.
    /// For a chain A–B–C, starting at A collects A, B and C. Every collected block needs
    /// OnFinishedCheck afterwards, or the next flood fill will skip it.
    /// </summary>
    public void AddToNearby(ref List<Enemy> enemyGroup)
    {
        if (!enemyGroup.Contains(this))
        {
            AddGroupList(ref enemyGroup);
        }
        for (int i = 0; i < CloseEnemy.Count; i++)
        {
            if (CloseEnemy[i].isChecked || !CloseEnemy[i].isAlive)
                continue;

            CloseEnemy[i].AddToNearby(ref enemyGroup);
        }
    }

    private void AddGroupList(ref List<Enemy> enemyGroup)
    {
        enemyGroup.Add(this);
        isChecked = true;
    }

    public void OnFinishedCheck()
    {
        isChecked = false;
    }

    #region Changer && Get 그 외

    public void SetParent(Transform tp)
    {
        myTransform.parent = tp;
    }

    public void SetMyGroup(BlockGroup head)
    {
        //무조건 시작이 같은그룹에서 시작됨
        MyGroup = head;
    }

    /// <summary>
    /// 주변 Enemy의 BlockGroup을 확인해서
    /// 같은그룹이면 넘어가고
    /// 같은 그룹이 아니면, List에서 빼자
    /// </summary>
    void CareList()
    {
        if (CloseEnemy.Count.Equals(0))
            return;

        // Iterates backwards because entries are removed during the loop.
        for (int i = CloseEnemy.Count - 1; i >= 0; i--)
        {
            if (!CloseEnemy[i].isAlive || !CloseEnemy[i].CheckSameGroup(MyGroup))
            {
                RemoveOnCloseList(CloseEnemy[i]);
            }
        }
    }

    /// <summary>
    /// 나랑 인연을 끊자
    /// </summary>
    void RemoveCloseListToMe()
    {
        if (CloseEnemy.Count.Equals(0))
            return;

        for (int i = CloseEnemy.Count - 1; i >= 0; i--)
        {
            CloseEnemy[i].RemoveOnCloseList(this);
        }
    }



    public bool CheckSameGroup(BlockGroup groupblock)
    {
        // Compares the two group references, so blocks count as one group only when both point at
        // the same BlockGroup instance.
        if (MyGroup.Equals(groupblock))
            return true;

        return false;
    }

    bool OutOfScreenY()
    {
        if (myTransform.position.y > 13f)
        {
            return true;
        }

        return false;
    }


    #endregion
}
