/*
 * Drives a projectile. A caller sets damage and direction through Init, DoSamurai or DoWitcher,
 * FixedUpdate moves it each physics step, and OnTriggerEnter2D damages colliders on the enemy
 * layer. Priest types damage every enemy within a 1.5 radius. Witcher types never move: DoWitcher
 * damages everything below at once and despawns. Missiles leaving the ±50 vertical band or the
 * horizontal range widened by 3 are despawned without a hit effect.
 */
using UnityEngine;
using DG.Tweening;

public class Missile : MonoBehaviour
{
    /// <summary>
    /// 미사일의 종류
    /// </summary>
    public MissileType myType;
    /// <summary>
    /// 트랜스폼 캐싱 변수
    /// </summary>
    private Transform myTransform;
    /// <summary>
    /// 강체 캐싱 변수
    /// </summary>
    private Rigidbody2D myRig;
    /// <summary>
    /// 대미지 값 변수
    /// </summary>
    private int Damage;
    /// <summary>
    /// 이동 속도 값 변수
    /// </summary>
    public float mySpeed;
    /// <summary>
    /// 특정 행동 이후 디스폰 대상인 가에 대한 변수
    /// </summary>
    private bool isDespawnObject;
    /// <summary>
    /// 방향에 대한 변수
    /// </summary>
    private bool SamuraiRight;

    /// <summary>
    /// 초기 설정 함수
    /// </summary>
    private void Awake()
    {
        myTransform = transform;
        myRig = GetComponent<Rigidbody2D>();

        // Fairy, ninja and samurai missiles pass through enemies and stay alive after a hit, while
        // every other type despawns on its first enemy contact. This is read only once here, so
        // myType must already be set when Awake runs.
        isDespawnObject = !(myType.Equals(MissileType.FAIRY_1) ||
            myType.Equals(MissileType.FAIRY_2) ||
            myType.Equals(MissileType.FAIRY_3) ||
            myType.Equals(MissileType.NINJA) ||
            myType.Equals(MissileType.SAMURAI));
    }

    public void OnDespawned()
    {
        // Clears leftover Rigidbody2D motion so that a reused instance starts still.
        myRig.velocity = Vector2.zero;
        myRig.angularVelocity = 0f;
    }

    /// <summary>
    /// 설정 함수
    /// </summary>
    /// <param name="dmg">대미지 자료형</param>
    /// <param name="Dir">이동 방향</param>
    public void Init(int dmg, Vector2 Dir)
    {
        Damage = dmg;
        // Pointing the local up axis along Dir sets the travel direction, because FixedUpdate
        // moves non-samurai missiles along myTransform.up.
        myTransform.up = Dir;
    }

    /// <summary>
    /// 마녀 출판 미사일 설정 함수
    /// </summary>
    /// <param name="dmg">대미지 변수</param>
    public void DoWitcher(int dmg)
    {
        Damage = dmg;

        Vector2 pos = new Vector2(myTransform.position.x, myTransform.position.y);
        // Snaps the missile onto the first ground hit straight below it; if no ground is found, it
        // keeps its position.
        RaycastHit2D groundCheck = Physics2D.Raycast(pos, -Vector2.up, Mathf.Infinity, StageManager.Inst.GroundLayerMask);
        if(groundCheck.collider != null)
            myTransform.position = new Vector2(myTransform.position.x, groundCheck.point.y);

        // This cast uses pos, captured before the snap, so every enemy in the column below the
        // starting point takes Damage once.
        RaycastHit2D[] enemyCheck = Physics2D.RaycastAll(pos, -Vector2.up, Mathf.Infinity, StageManager.Inst.EnemyLayerMask);
        if (!enemyCheck.Length.Equals(0))
        {
            Enemy enemy;
            for (int i = 0; i < enemyCheck.Length; i++)
            {
                enemy = enemyCheck[i].collider.GetComponent<Enemy>();
                enemy.TakeDamage(Damage);
            }
        }

        // Witcher missiles resolve entirely within this call and are despawned with a hit particle
        // right away.
        DoDespawn(true);
    }

    /// <summary>
    /// 사무라이용 미사일 설정 함수
    /// </summary>
    public void DoSamurai(int DMG, bool isInRight)
    {
        Damage = DMG;
        // Samurai missiles ignore rotation for movement; SamuraiRight alone picks the horizontal
        // direction in FixedUpdate.
        myTransform.up = Vector2.up;
        SamuraiRight = isInRight;
    }

    /// <summary>
    /// 프레임 처리 함수
    /// </summary>
    private void Update()
    {
        // For example, if GetMinX returns -10, the missile despawns once x falls below -13.
        if (myTransform.position.y < -50f || myTransform.position.y > 50f ||
            myTransform.position.x < (GameManager.GetMinX() - 3f) || myTransform.position.x > (GameManager.GetMaxX() + 3f))
        {
            DoDespawn(false);
        }
    }

    private void FixedUpdate()
    {
        bool isWitcher = myType.Equals(MissileType.WITCHER_1) || myType.Equals(MissileType.WITCHER_2) || myType.Equals(MissileType.WITCHER_3);
        if (isWitcher)
            return;

        if(myType.Equals(MissileType.SAMURAI))
        {
            // Moves mySpeed units per second: with mySpeed 10 and a fixed step of 0.02, each step
            // moves 0.2 units.
            myTransform.Translate((SamuraiRight ? Vector2.right : Vector2.left) * Time.fixedDeltaTime * mySpeed, Space.World);
        }
        else
        {
            myTransform.Translate(myTransform.up * Time.fixedDeltaTime * mySpeed, Space.World);
        }
    }

    /// <summary>
    /// 충돌 처리 함수
    /// </summary>
    /// <param name="coll">충돌 강체 변수</param>
    public void OnTriggerEnter2D(Collider2D coll)
    {
        // Only colliders on the enemy layer count; all other contacts are ignored.
        if (!coll.gameObject.layer.Equals(Enums.LAYER_ENEMY))
            return;

        if (myType.Equals(MissileType.PREIST_1) || myType.Equals(MissileType.PREIST_2) || myType.Equals(MissileType.PREIST_3))
        {
            // A zero-distance cast works as an overlap test of radius 1.5 around the missile, so
            // the touched enemy and its neighbours all take Damage.
            RaycastHit2D[] enemys = Physics2D.CircleCastAll(myTransform.position, 1.5f, Vector2.zero, 0f, StageManager.Inst.EnemyLayerMask);
            for (int i = enemys.Length - 1; i >= 0; i--)
            {
                Enemy targetEnemy = enemys[i].collider.GetComponent<Enemy>();
                targetEnemy.TakeDamage(Damage);
            }
        }
        else
        {
            Enemy targetEnemy = coll.gameObject.GetComponent<Enemy>();
            targetEnemy.TakeDamage(Damage);
        }

        if (isDespawnObject)
        {
            // Pass-through types skip this and keep flying until the bounds check in Update
            // removes them.
            DoDespawn(true);
        }
    }

    /// <summary>
    /// 디스폰 처리 함수
    /// </summary>
    private void DoDespawn(bool isHitted)
    {
        if (isHitted)
        {
            // Only magician, priest and witcher types spawn a particle; the suffixes 1 to 3 map to
            // variant indices 0 to 2.
            switch (myType)
            {
                case MissileType.MAGICIAN_1:
                    ParticleManager.Inst.SpawnMagicianHitParticle(GetMyPosition(), 0);
                    break;
                case MissileType.MAGICIAN_2:
                    ParticleManager.Inst.SpawnMagicianHitParticle(GetMyPosition(), 1);
                    break;
                case MissileType.MAGICIAN_3:
                    ParticleManager.Inst.SpawnMagicianHitParticle(GetMyPosition(), 2);
                    break;
                case MissileType.PREIST_1:
                    ParticleManager.Inst.SpawnPreistHitParticle(GetMyPosition(), 0);
                    break;
                case MissileType.PREIST_2:
                    ParticleManager.Inst.SpawnPreistHitParticle(GetMyPosition(), 1);
                    break;
                case MissileType.PREIST_3:
                    ParticleManager.Inst.SpawnPreistHitParticle(GetMyPosition(), 2);
                    break;
                case MissileType.WITCHER_1:
                    // Witcher particles use the missile's x but a fixed y of -1, not its snapped
                    // ground height.
                    Vector2 witcherTargetPos1 = new Vector2(GetMyPosition().x, -1f);
                    ParticleManager.Inst.SpawnWitcherHitParticle(witcherTargetPos1, 0);
                    break;
                case MissileType.WITCHER_2:
                    Vector2 witcherTargetPos2 = new Vector2(GetMyPosition().x, -1f);
                    ParticleManager.Inst.SpawnWitcherHitParticle(witcherTargetPos2, 1);
                    break;
                case MissileType.WITCHER_3:
                    Vector2 witcherTargetPos3 = new Vector2(GetMyPosition().x, -1f);
                    ParticleManager.Inst.SpawnWitcherHitParticle(witcherTargetPos3, 2);
                    break;
            }
        }
        // Runs for every type, whether it hit or not.
        GameManager.SetDespawn(myTransform);
    }

    private Vector2 GetMyPosition() { return myTransform.position; }
}
