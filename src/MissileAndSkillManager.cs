/*
 * Spawns the pooled projectile prefabs for each hero type and gives each one its damage and
 * movement settings. The instance stores itself in the static Inst during Awake, and callers reach
 * it through the public methods. Those methods differ only in which prefab they pass to one of
 * three private spawners. The straight-shot spawner lifts the start point half a unit and calls
 * Init with a direction. The witcher spawner drops the missile from a fixed height above a target
 * x, and the samurai spawner spawns at the given point and passes on a side flag.
 */
using EZ_Pooling;
using UnityEngine;

public class MissileAndSkillManager : MonoBehaviour
{

    public static MissileAndSkillManager Inst;

    //___________________MISSILE

    //___MAGICIAN
    public Transform MagicianRedMissile;
    public Transform MagicianBlueMissile;
    public Transform MagicianGreenMissile;
    //____ARCHER
    public Transform ArrowMissile;

    //___FAIRY
    public Transform FairyMissile_1;
    public Transform FairyMissile_2;
    public Transform FairyMissile_3;

    //___Preist
    public Transform PreistMissile_1;
    public Transform PreistMissile_2;
    public Transform PreistMissile_3;

    //___Witcher
    public Transform WitcherMissile_1;
    public Transform WitcherMissile_2;
    public Transform WitcherMissile_3;

    //____Ninja
    public Transform NinJaMissile;

    //____SAMURAI
    public Transform SamuraiMissile;


    private void Awake()
    {
        // If more than one instance wakes, Inst points to whichever ran Awake last, and code that
        // reads Inst before any Awake gets null.
        Inst = this;
    }

    public void SpawnSamuraiMissile(int DMG, Vector2 Pos, bool isInRight)
    {
        // This calls the private overload with the same name; C# picks it because the first
        // argument is a Transform.
        SpawnSamuraiMissile(SamuraiMissile, DMG, Pos, isInRight);
    }

    public void SpawnNinjaMissile( int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(NinJaMissile, DMG, Pos, Direction);
    }

 
    public void MagicianRedBall(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(MagicianRedMissile, DMG, Pos, Direction);
    }

    public void MagicianBlueBall(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(MagicianBlueMissile, DMG, Pos, Direction);
    }
    public void MagicianGreenBall(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(MagicianGreenMissile, DMG, Pos, Direction);
    }
    public void SpawnArrow(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(ArrowMissile, DMG, Pos, Direction);
    }

    public void SpawnFairyMissile_1(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(FairyMissile_1, DMG, Pos, Direction);
    }
    public void SpawnFairyMissile_2(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(FairyMissile_2, DMG, Pos, Direction);
    }
    public void SpawnFairyMissile_3(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(FairyMissile_3, DMG, Pos, Direction);
    }

    public void SpawnPreistMissile_1(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(PreistMissile_1, DMG, Pos, Direction);
    }
    public void SpawnPreistMissile_2(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(PreistMissile_2, DMG, Pos, Direction);
    }
    public void SpawnPreistMissile_3(int DMG, Vector2 Pos, Vector2 Direction)
    {
        SpawnMissile(PreistMissile_3, DMG, Pos, Direction);
    }

    /// <summary>
    /// The three witcher variants take only an x position, because SpawnWitcherMissile fixes the
    /// spawn height.
    /// </summary>
    public void SpawnWitcherMissile_1(int DMG, float TargetX)
    {
        SpawnWitcherMissile(WitcherMissile_1, DMG, TargetX);
    }
    public void SpawnWitcherMissile_2(int DMG, float TargetX)
    {
        SpawnWitcherMissile(WitcherMissile_2, DMG, TargetX);
    }
    public void SpawnWitcherMissile_3(int DMG, float TargetX)
    {
        SpawnWitcherMissile(WitcherMissile_3, DMG, TargetX);
    }


    //----------------------------------

    void SpawnMissile( Transform prefab , int  DMG , Vector2 Pos, Vector2 Dir )
    {
        // Every straight-shot missile goes through here, so a caller at (3, 1) gets a missile at
        // (3, 1.5). The spawned prefab must carry a Missile component on its root object, because
        // the result of GetComponent is used without a null check.
        Vector2 spawnPos = Pos + new Vector2(0, 0.5f);
        Missile missile = EZ_PoolManager.Spawn(prefab ,spawnPos, Quaternion.identity).GetComponent<Missile>();
        missile.Init(DMG , Dir);
    }

    void SpawnWitcherMissile(Transform prefab, int DMG, float TargetX)
    {
        // The missile starts at y = 20 directly above TargetX, and DoWitcher sets it up from there
        // with only its damage.
        Vector2 spawnPos = new Vector2(TargetX, 20);
        Missile missile = EZ_PoolManager.Spawn(prefab, spawnPos, Quaternion.identity).GetComponent<Missile>();
        missile.DoWitcher(DMG );
    }


    void SpawnSamuraiMissile(Transform prefab, int DMG, Vector2 Pos, bool isInRight)
    {
        // Unlike SpawnMissile, this adds no vertical offset, and the side flag goes to DoSamurai
        // unchanged.
        Missile missile =  EZ_PoolManager.Spawn(prefab, Pos, Quaternion.identity).GetComponent<Missile>();
        missile.DoSamurai(DMG, isInRight);

    }


}
