/*
 * Drives one pet unit frame by frame. Awake caches the transform, the "Body" child's animator and
 * the rigidbody. OnSpawned registers the pet with PetManager, sets sprite sorting and clears skill
 * state, and InitOnSpawn then loads stats from PetManager. Update checks ground contact and feeds
 * the animator, and unless the game is waiting it runs DoMove and SkillProgress. DoMove finds the
 * closest enemy, walks or jumps toward it and starts attacks; SkillProgress counts down a
 * per-skill cooldown. Skill flags raised by SkillProgress change how DoMove and DoAttack behave
 * until the matching release method restarts the cooldown.
 */
using DG.Tweening;
using UnityEngine;

public class PET : MonoBehaviour
{
    public PetTypeIndex myType;
    public StarLevel myStarLevel;
    public Animator myAni;
    /// <summary>
    /// Sprite renderers under the pet, collected at spawn; OrderLayersPow holds each renderer's
    /// depth offset at the same index.
    /// </summary>
    private SpriteRenderer[] myRenders;
    /// <summary>
    /// Base sorting order for this pet type: type index times 1000.
    /// </summary>
    private int StandardOrder;
    private int[] OrderLayersPow;

    public PetAttackType myAttackType;
    public PetMoveType myMoveType;
    public PetSkillType mySkillType;

    protected Transform myTransform;
    protected Transform myBodyHead;
    protected Rigidbody2D myRig;

    private int CurrentDamage;
    private float CurrentAttackRange;
    /// <summary>
    /// Seconds between attacks after star scaling. It is also the delay before a non-tornado hit
    /// lands, and its inverse is the animator attack speed.
    /// </summary>
    public float CurrentMaxAttackSpeed;
    private float CurrentMoveSpeed;
    /// <summary>
    /// Seconds left before the skill triggers; SkillProgress counts it down.
    /// </summary>
    private float SkillCoolTime;
    private float CurrentSkillMaxtime;
    /// <summary>
    /// Attack countdown; once negative it is clamped to -1, so the pet stays ready to attack.
    /// </summary>
    private float AtkCoolTime;
    private float CurrentJumpTime;
    /// <summary>
    /// Last enemy chosen by DoMove; it is kept when no enemy is found in a later frame.
    /// </summary>
    private Enemy CurrentTarget;
    public bool isAttacking;
    public float MoveVelocity;
    private bool isGrounded;

    //BOOSTER
    public bool DoingBooster;
    /// <summary>
    /// Booster length in seconds. While it lasts, attacks cool down three times faster, the attack
    /// animation runs twice as fast and the move force triples.
    /// </summary>
    private float BoosterTimeMax = 3;
    private float BoosterTimeCurrent;

    //BOMB
    public bool BombAttack;
    private int BombAttackPow = 2;

    //NOVA
    private int NovaAttackPow = 2;

    //CRTITICAL
    public bool CriticalAttack;
    private int CriticalPow = 10;

    //TORNADO
    public bool DoingTornado;
    private float TornadoTimeMax = 5;
    private float TornadoTimeCurrent;
    /// <summary>
    /// Seconds between tornado hits; this cycle replaces the normal attack cooldown while the
    /// tornado lasts.
    /// </summary>
    private float TorAttackSpeed = 0.1f;
    private float TempTorTime;

    public ParticleSystem myBuffParticle;
    public ParticleSystem[] myTornadoParticles;
    private float DefaultScale = 0.25f;
    /// <summary>
    /// Spawn body scale is DefaultScale plus ScalePow: 0.25 + 0.0025 = 0.2525.
    /// </summary>
    private float ScalePow = 0.0025f;
    /// <summary>
    /// Each star level cuts the attack interval by 15 percent.
    /// </summary>
    private float AtkSpdPow = 0.15f;

    /// <summary>
    /// Subtracted from the position so the ground check starts 0.05 units below the pivot.
    /// </summary>
    private Vector3 RayPos = new Vector3(0.0f, 0.05f, 0);

    private void Awake()
    {
        myTransform = transform;
        myBodyHead = myTransform.Find("Body").transform;
        myAni = myBodyHead.GetComponent<Animator>();
        myRig = GetComponent<Rigidbody2D>();
    }
    private void OnSpawned()
    {
        ResetAtkCoolTime();
        PetManager.Inst.AddOnPetList(this);
        myBodyHead.localRotation = Quaternion.Euler(0, 0, 0);


        //ORDERS
        SpriteRenderer[] rend = myTransform.GetComponentsInChildren<SpriteRenderer>();
        int length = rend.Length;
        OrderLayersPow = new int[length];
        myRenders = new SpriteRenderer[length];
        for (int i = 0; i < rend.Length; i++)
        {
            myRenders[i] = rend[i];
            myRenders[i].sortingLayerName = Enums.PETS_LAYERNAME;
            // Child depth becomes an order offset: a local z of -0.005 gives -1 * RoundToInt(-5) =
            // 5, so children nearer the camera draw on top.
            OrderLayersPow[i] = (-1) * Mathf.RoundToInt(myRenders[i].gameObject.transform.localPosition.z * 1000);
        }
        StandardOrder = ((int)myType) * 1000;
        for (int i = 0; i < myRenders.Length; i++)
        {
            // Example: type index 3, offset 5 and a GetTypeCount of 2 give 3000 + 5 - 200 = 2805;
            // each count step lowers the whole pet by 100.
            myRenders[i].sortingOrder = StandardOrder + OrderLayersPow[i] - (PetManager.Inst.GetTypeCount(myType) * 100);
        }



        ResetJumpTime();
        DoingBooster = false;
        BombAttack = false;
        DoingTornado = false;
        CriticalAttack = false;
        // The first skill fires 10 to 20 seconds after spawn; later cooldowns use
        // CurrentSkillMaxtime.
        SkillCoolTime = Random.Range(10.0f, 20.0f);
        // These resets clear the tint and particles a skill may have left on from the pet's
        // previous spawn.
        SetBuffParticle(false);
        SetTornadoParticles(false);
        SetRenderColorsAll(Color.white);
    }
    private void OnDespawned()
    {
        PetManager.Inst.RemoveOnPetList(this);
        // A delayed attack still pending dies with the pet.
        DOTween.Kill(this, false);
    }
    public void InitOnSpawn()
    {
        myBodyHead.localScale = Vector2.one * (DefaultScale+ ScalePow);
        InitilizeStats();
    }
    public void InitilizeStats()
    {
        CurrentAttackRange = PetManager.Inst.FindAttackRange(myType);
        CurrentDamage = PetManager.Inst.FindDamage(false, myType); ;
        float NormalSpeed = PetManager.Inst.FindAtkSpeed(myType);
        // Example: a base speed of 1.0 at star level 2 gives 1.0 * (1 - 0.30) = 0.7 seconds.
        CurrentMaxAttackSpeed = NormalSpeed * (1.0f - ((int)myStarLevel * AtkSpdPow));
        CurrentMoveSpeed = PetManager.Inst.FindMoveSpeed(myType);


        CurrentSkillMaxtime = PetManager.Inst.FindSkillTime(myType);
    }
    void Update()
    {
        // A pet that falls below y = -100 is put back at the origin.
        if (myTransform.position.y < -100)
        {
            myTransform.position = Vector3.zero;
        }

        // The ray has zero length, so it can only hit ground colliders at its start point.
        RaycastHit2D ray = Physics2D.Raycast(myTransform.position - RayPos, -Vector2.up, 0, StageManager.Inst.GroundLayerMask);
        isGrounded = ray ? true : false;

        float speed = myRig.velocity.magnitude;
        myAni.SetBool("isGrounded", isGrounded);
        myAni.SetBool("isAttacking", isAttacking);
        myAni.SetFloat("Velocity", speed);
        // The animator speed is the inverse of the interval: 0.7 s gives about 1.43, or 2 / 0.7 ≈
        // 2.86 with the booster.
        myAni.SetFloat("AttackSpeed", DoingBooster ? 2 / CurrentMaxAttackSpeed : 1/CurrentMaxAttackSpeed);
        myAni.SetFloat("WalkingSpeed", 1);
        // While waiting, the animator still updates, but movement, attacks and skill timers pause.
        if (GameManager.isWating)
            return;
        DoMove();
        SkillProgress();
    }

    /// <summary>
    /// Timed skills (booster, tornado) run their duration and then release. Armed skills (bomb,
    /// critical) raise a flag that the next melee DoAttack consumes, and their cooldown is frozen
    /// until then. Instant skills (nova, ninja, samurai) fire as soon as the cooldown reaches zero.
    /// KING has no case here; its effect lives in DoAttack.
    /// </summary>
    private void SkillProgress()
    {
        switch (mySkillType)
        {
            case PetSkillType.NONE:
                return;
            case PetSkillType.BOOSTER:
                if (DoingBooster)
                {
                    if (BoosterTimeCurrent > 0)
                    {
                        BoosterTimeCurrent -= Time.deltaTime * 1;
                    }
                    else
                    {
                        RealeaseBooster();
                    }
                }
                else
                {
                    // The cooldown only runs while the booster is off, so the cycle is 3 seconds
                    // of boost plus the full skill time.
                    if(SkillCoolTime>0)
                        SkillCoolTime -= Time.deltaTime * 1;
                    else
                        InitBooster();
            }
                break;
            case PetSkillType.BOMB:
                // While the bomb is armed the cooldown holds; DoBombAttack releases it and
                // restarts the cooldown.
                if (!BombAttack)
                {
                    if (SkillCoolTime > 0)
                        SkillCoolTime -= Time.deltaTime * 1;
                    else
                        InitBomb();
                }
                break;
            case PetSkillType.NOVA:
                if (SkillCoolTime > 0)
                    SkillCoolTime -= Time.deltaTime * 1;
                else
                {
                    DoNova();
                }
                break;
            case PetSkillType.CRITICAL:
                if (!CriticalAttack)
                {
                    if (SkillCoolTime > 0)
                        SkillCoolTime -= Time.deltaTime * 1;
                    else
                        InitCritical();
                }
                break;
            case PetSkillType.BABARIAN_TORNADO:
                if (DoingTornado)
                {
                    if(TornadoTimeCurrent>0)
                    {
                        TornadoTimeCurrent -= Time.deltaTime * 1;
                    }
                    else
                    {
                        RealeaseTornado();
                    }
                }
                else
                {
                    if (SkillCoolTime > 0)
                        SkillCoolTime -= Time.deltaTime * 1;
                    else
                        InitTornado();
                }
                break;
            case PetSkillType.NINJA:
                if (SkillCoolTime > 0)
                    SkillCoolTime -= Time.deltaTime * 1;
                else
                {
                    DoNinja();
                }
                break;
            case PetSkillType.SAMURAI:
                if (SkillCoolTime > 0)
                    SkillCoolTime -= Time.deltaTime * 1;
                else
                {
                    DoSamurai();
                }

                break;
        }      
    }
    /// <summary>
    /// Relies on myRenders, which OnSpawned fills.
    /// </summary>
    private void SetRenderColorsAll(Color col)
    {
        for (int i = 0; i < myRenders.Length; i++)
        {
            myRenders[i].color = col;
        }        
    }

    private void InitTornado()
    {
        DoingTornado = true;
        TornadoTimeCurrent = TornadoTimeMax;
        // The first tornado hit comes after TorAttackSpeed, 0.1 seconds.
        TempTorTime = TorAttackSpeed;
        SetTornadoParticles(true);
    }
    private void RealeaseTornado()
    {
        DoingTornado = false;
        // The cooldown restarts only when the effect ends, so tornadoes are TornadoTimeMax (5 s)
        // plus the skill time apart.
        SkillCoolTime = CurrentSkillMaxtime;
        SetTornadoParticles(false);
    }


    private void InitBooster()
    {
        DoingBooster = true;
        BoosterTimeCurrent = BoosterTimeMax;
        SetBuffParticle(true);
        ParticleManager.Inst.BoosterOnStart(GetMyPosition());
        SetRenderColorsAll(Color.red);
        SoundManager.Inst.OnDoSkills(PetSkillType.BOOSTER);
    }
    private void RealeaseBooster()
    {
        DoingBooster = false;
        SkillCoolTime = CurrentSkillMaxtime;
        SetBuffParticle(false);
        SetRenderColorsAll(Color.white);
    }
    private void SetBuffParticle(bool tru)
    {
        // The buff particle is touched only for booster pets; SetTornadoParticles follows the same
        // rule for tornado pets.
        if (!mySkillType.Equals(PetSkillType.BOOSTER))
            return;
        var em = myBuffParticle.emission;
        em.enabled = tru;
    }
    private void SetTornadoParticles(bool tru)
    {
        if(!mySkillType.Equals(PetSkillType.BABARIAN_TORNADO))
            return;

        for (int i=0; i< myTornadoParticles.Length; i++)
        {
            var em = myTornadoParticles[i].emission;
            em.enabled = tru;
        }
    }

    private void DoNinja()
    {
        // The skill waits, its cooldown spent, until DoMove has found a target.
        if (CurrentTarget == null) return;
        // The direction vector is left unnormalised; the missile deals half of GetDamage.
        Vector2 dif = (CurrentTarget.GetMyPosition()) - (GetMyPosition());
        MissileAndSkillManager.Inst.SpawnNinjaMissile(GetDamage() / 2, GetMyPosition(), dif);
        ParticleManager.Inst.NinjaOnStart(GetMyPosition());
        SkillCoolTime = CurrentSkillMaxtime;
        SoundManager.Inst.OnDoSkills(PetSkillType.NINJA);
    }
    
    /// <summary>
    /// Every enemy-layer collider within 1.5 units of the target takes full damage, and a particle
    /// spawns at the target.
    /// </summary>
    private void DoKingAttack()
    {
        SoundManager.Inst.OnDoSkills(PetSkillType.KING);
        Vector2 tar = CurrentTarget.GetMyPosition();
        // A zero direction makes the cast an overlap test of the circle around tar.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(tar, 1.5f, Vector2.zero, Mathf.Infinity, StageManager.Inst.EnemyLayerMask);
        if (hits != null)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                hits[i].collider.GetComponent<Enemy>().TakeDamage(GetDamage());                
            }
        }
        ParticleManager.Inst.SpawnKingParticle(tar);
    }


    private void DoSamurai()
    {
        if (CurrentTarget == null) return;
        SoundManager.Inst.OnDoSkills(PetSkillType.SAMURAI);
        // The missile spawns at the pet's x and at the y where a downward ray meets the ground,
        // with a flag for whether the target is to the right.
        RaycastHit2D ray = Physics2D.Raycast(GetMyPosition(), Vector2.down, Mathf.Infinity, StageManager.Inst.GroundLayerMask);        
        Vector2 spawnPos = Vector2.zero;
        bool right = CurrentTarget.GetMyPosition().x > GetMyPosition().x;
        if (ray || ray==false)
        {
            spawnPos.x = GetMyPosition().x;
            spawnPos.y = ray.point.y;
        }        

        MissileAndSkillManager.Inst.SpawnSamuraiMissile(GetDamage() / 2, spawnPos, right);
        SkillCoolTime = CurrentSkillMaxtime;
    }
    private void DoNova()
    {
        SoundManager.Inst.OnDoSkills(PetSkillType.NOVA);
        // The ray starts at x = -15, y = -0.5 and runs right, so every enemy crossing that line
        // takes double damage, wherever the pet stands.
        Vector2 rayOrigin = new Vector2(-15, -0.5f);
        RaycastHit2D[] hits = Physics2D.RaycastAll(rayOrigin, Vector2.right, Mathf.Infinity, StageManager.Inst.EnemyLayerMask);
        if (hits != null)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                hits[i].collider.GetComponent<Enemy>().TakeDamage(GetDamage() * NovaAttackPow);
            }
        }
        ParticleManager.Inst.SpawnNova(GetMyPosition());
        SkillCoolTime = CurrentSkillMaxtime;
    }

    /// <summary>
    /// This only arms the skill; the next melee hit in DoAttack spends it through DoCriticalAttack.
    /// </summary>
    private void InitCritical()
    {
        CriticalAttack = true;
        ParticleManager.Inst.CriticalOnStart(GetMyPosition());
    }

    private void DoCriticalAttack()
    {
        SoundManager.Inst.OnDoSkills(PetSkillType.CRITICAL);
        // Tenfold damage: a base of 10 deals 100, or 200 with the ad buff doubling GetDamage.
        CurrentTarget.TakeDamage(GetDamage()*CriticalPow);
        ParticleManager.Inst.SpawnCritical(CurrentTarget.GetMyPosition());
        RealeaseCritical();        
    }
    private void RealeaseCritical()
    {
        CriticalAttack = false;
        SkillCoolTime = CurrentSkillMaxtime;
    }

    private void InitBomb()
    {
        BombAttack = true;
    }
    private void DoBombAttack()
    {
        SoundManager.Inst.OnDoSkills(PetSkillType.BOMB);
        // The blast radius depends on the family: goblins 1, ogres 2, cyclops 2.5. Any other type
        // keeps 0, and no particle spawns for it.
        float BombSize = 0;
        if (myType.Equals(PetTypeIndex.GOBLINS_1) || myType.Equals(PetTypeIndex.GOBLINS_2)
            || myType.Equals(PetTypeIndex.GOBLINS_3))
        {
            ParticleManager.Inst.SpawnGoblinBomb(GetMyPosition());
            BombSize = 1.0f;
        }
        else if(myType.Equals(PetTypeIndex.OGRE_1) || myType.Equals(PetTypeIndex.OGRE_2)
            || myType.Equals(PetTypeIndex.OGRE_3))
        {
            ParticleManager.Inst.SpawnOgreBomb(GetMyPosition());
            BombSize = 2.0f;
        }
        else if (myType.Equals(PetTypeIndex.CYCLOP_1) || myType.Equals(PetTypeIndex.CYCLOP_2)
            || myType.Equals(PetTypeIndex.CYCLOP_3))
        {
            ParticleManager.Inst.SpawnCyclopBomb(GetMyPosition());
            BombSize = 2.5f;
        }
        // The blast is centred on the target, not the pet, and each enemy hit takes double damage.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(CurrentTarget.GetMyPosition(), BombSize, Vector2.zero, Mathf.Infinity, StageManager.Inst.EnemyLayerMask);
        if (hits != null)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                hits[i].collider.GetComponent<Enemy>().TakeDamage(GetDamage()*BombAttackPow);
            }
        }
        RealeaseBomb();
    }

    private void RealeaseBomb()
    {
        BombAttack = false;
        SkillCoolTime = CurrentSkillMaxtime;
    }


    //MOVING
    private void DoMove()
    {
        //Moving Progress
        BlockGroup MyBlockGroup = StageManager.Inst.CurrentSpawnedBlockHead.TakeCloseBlockGroup(GetMyPosition());
        // Without a nearby block group the pet does nothing this frame, and the attack and jump
        // timers do not run.
        if (MyBlockGroup == null)
            return;

        Enemy closeEnemy = MyBlockGroup.TakeCloseEnemy(GetMyPosition());
        // A null result keeps the previous target rather than clearing it.
        if (closeEnemy != null)
            CurrentTarget = closeEnemy;

        if (CurrentTarget == null)
            return;



        bool canAttack = false;
        // The booster drains the cooldown three times as fast: a 0.7 s interval passes in about
        // 0.23 s.
        AtkCoolTime -= DoingBooster ? Time.deltaTime * 3 : Time.deltaTime * 1;
        canAttack = AtkCoolTime < 0;
        // The tornado counter counts down, and on the frame it reaches zero the pet may attack. On
        // the next frame it resets to 0.1, so the pet hits about every 0.1 seconds plus one frame.
        if(DoingTornado)
        {
            if (TempTorTime > 0)
                TempTorTime -= Time.deltaTime * 1;
            else
                TempTorTime = TorAttackSpeed;
            canAttack = TempTorTime <= 0;
        }
        if (AtkCoolTime < 0)
            AtkCoolTime = -1;


        float MyX = GetMyPosition().x;
        float TarX = CurrentTarget.GetMyPosition().x;
        float dif = Mathf.Abs(TarX - MyX);
        bool MoveRight = TarX > MyX;
        SetRotation(MoveRight);
        // Range is checked on horizontal distance only.
        if (dif < CurrentAttackRange)
        {
            if (canAttack)
            {
                isAttacking = true;
                ResetAtkCoolTime();
                // A tornado hit lands at once. Other hits land after CurrentMaxAttackSpeed through
                // a tween targeted at this pet, which OnDespawned kills.
                if (DoingTornado)
                    DoAttack();
                else
                    DOVirtual.DelayedCall(CurrentMaxAttackSpeed, () => { DoAttack(); }).SetTarget(this);
            }
            // Outside the tornado, velocity decays 3 percent per frame while in range.
            if (!DoingTornado)
                myRig.velocity *= 0.97f;
        }
        else
        {
            // The jump timer runs only out of range. If the pet is airborne when the timer ends,
            // the timer sits at -1 and the jump happens on the first grounded frame.
            if (CurrentJumpTime > 0)
            {
                CurrentJumpTime -= Time.deltaTime * 1;
            }
            else
            {
                CurrentJumpTime = -1;
                if (isGrounded)
                {
                    myRig.velocity = new Vector2(myRig.velocity.x, Random.Range(5.0f, 10.0f));
                    ResetJumpTime();
                }

            }

            // Only this branch clears isAttacking; in range the flag stays as it was.
            isAttacking = false;
            MoveForce(MoveRight);
        }
    }

    private void ResetAtkCoolTime()
    {
        AtkCoolTime = CurrentMaxAttackSpeed;
    }

    private void ResetJumpTime()
    {
        CurrentJumpTime = Random.Range(0.5f, 2.5f);
    }
    private void DoAttack()
    {
        // DoAttack uses CurrentTarget at the moment it runs, which may differ from the target when
        // the delayed call was scheduled.
        if (!CurrentTarget.isAlive)
            return;
        Vector2 dif = (CurrentTarget.GetMyPosition()) - (GetMyPosition());

        switch (myAttackType)
        {
            case PetAttackType.MELEE:
                // Bomb and critical flags are spent only on the melee branch; bomb takes priority
                // over critical.
                if(BombAttack)
                {
                    DoBombAttack();
                }
                else if(CriticalAttack)
                {
                    DoCriticalAttack();
                }
                else if(mySkillType.Equals(PetSkillType.KING))
                {
                    DoKingAttack();
                }
                else
                {
                    CurrentTarget.TakeDamage(GetDamage());

                }


                break;
            case PetAttackType.MAGICBALL:
                // Each magician tier fires its own ball; any other type under this attack type
                // fires nothing.
                switch (myType)
                {
                    case PetTypeIndex.MAGICIAN_1:
                        MissileAndSkillManager.Inst.MagicianBlueBall(GetDamage(), GetMyPosition(), dif);
                        break;
                    case PetTypeIndex.MAGICIAN_2:
                        MissileAndSkillManager.Inst.MagicianGreenBall(GetDamage(), GetMyPosition(), dif);
                        break;
                    case PetTypeIndex.MAGICIAN_3:
                        MissileAndSkillManager.Inst.MagicianRedBall(GetDamage(), GetMyPosition(), dif);
                        break;

                }
                break;
            case PetAttackType.ARROW:
                MissileAndSkillManager.Inst.SpawnArrow(GetDamage(), GetMyPosition(), dif);
                break;
            case PetAttackType.FAIRY:
                switch (myType)
                {
                    case PetTypeIndex.FAIRY_1:
                        MissileAndSkillManager.Inst.SpawnFairyMissile_1(GetDamage(), GetMyPosition(), dif);
                        break;
                    case PetTypeIndex.FAIRY_2:
                        MissileAndSkillManager.Inst.SpawnFairyMissile_2(GetDamage(), GetMyPosition(), dif);
                        break;
                    case PetTypeIndex.FAIRY_3:
                        MissileAndSkillManager.Inst.SpawnFairyMissile_3(GetDamage(), GetMyPosition(), dif);
                        break;
                }
                break;
            case PetAttackType.PREIST:
                switch (myType)
                {
                    case PetTypeIndex.PRIEST_1:
                        MissileAndSkillManager.Inst.SpawnPreistMissile_1(GetDamage(), GetMyPosition(), dif);
                        break;
                    case PetTypeIndex.PRIEST_2:
                        MissileAndSkillManager.Inst.SpawnPreistMissile_2(GetDamage(), GetMyPosition(), dif);
                        break;
                    case PetTypeIndex.PRIEST_3:
                        MissileAndSkillManager.Inst.SpawnPreistMissile_3(GetDamage(), GetMyPosition(), dif);
                        break;
                }
                break;
            case PetAttackType.WITCHER:
                switch (myType)
                {
                    case PetTypeIndex.WITCHER_1:
                        // Witcher missiles take only the target's x position.
                        MissileAndSkillManager.Inst.SpawnWitcherMissile_1(GetDamage(), CurrentTarget.GetMyPosition().x);
                        break;
                    case PetTypeIndex.WITCHER_2:
                        MissileAndSkillManager.Inst.SpawnWitcherMissile_2(GetDamage(), CurrentTarget.GetMyPosition().x);
                        break;
                    case PetTypeIndex.WITCHER_3:
                        MissileAndSkillManager.Inst.SpawnWitcherMissile_3(GetDamage(), CurrentTarget.GetMyPosition().x);
                        break;
                }
                break;
        }
    }

    private int GetDamage()
    {
        // An active ad pet buff doubles all outgoing damage, including skill multipliers
        // applied to it.
        return ADSManager.Inst.PetbuffEnable() ? CurrentDamage * 2 : CurrentDamage;
    }

    private void SetRotation(bool MoveRight)
    {

        // In a tornado the body spins 60 degrees per frame around the world up axis, so the spin
        // speed follows frame rate.
        if (DoingTornado)
        {
            myBodyHead.Rotate(Vector2.up * 60, Space.World);
        }
        else
        {
            // A y rotation of 180 mirrors the body to face left.
            myBodyHead.localRotation = Quaternion.Euler(0, MoveRight ? 0 : 180, 0);
        }
    }
    private void MoveForce(bool MoveRight)
    {
        float Speed = CurrentMoveSpeed;
        // The booster triples the continuous push force.
        if (DoingBooster)
            Speed = CurrentMoveSpeed * 3.0f;
        Vector2 force = (MoveRight ? Vector2.right : -Vector2.right) * Speed;
        myRig.AddForce(force, ForceMode2D.Force);
    }
    private float GetMyX()
    {
        return myTransform.position.x;
    }
    public Vector2 GetMyPosition()
    {
        return myTransform.position;
    }




    public void OnNextStageAnimation()
    {
        myRig.velocity = Vector2.zero;
        myRig.angularDrag = 0.0f;
        // The pet stops, then reappears at a random x within GameManager's bounds and a y between
        // 0 and -1, scaling from 0 to 1 over 0.5 s.
        float randomX = Random.Range(GameManager.GetMinX(), GameManager.GetMaxX());
        myTransform.localScale = Vector3.zero;
        myTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuad);
        myTransform.position = new Vector3(randomX, Random.Range(0.0f, -1.0f), 0);
    }
    public void SetPosition(Vector2 pos)
    {
        myTransform.position = pos;
    }
    public void DoStageSuccessJump()
    {
        isAttacking = false;
        isGrounded = false;
        // Launches the pet upward at 10 to 15 units per second with a slight random sideways
        // drift.
        myRig.velocity = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(10.0f, 15.0f));
    }
    public void DoDespawn()
    {
        // The despawn particle plays at the pet's position before GameManager takes the transform.
        ParticleManager.Inst.OnDespawnPet(GetMyPosition());
        GameManager.SetDespawn(myTransform);
    }
}
