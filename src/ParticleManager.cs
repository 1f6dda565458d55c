/*
 * Spawns pooled particle effects at a given position with identity rotation, one public method per
 * effect. The instance stores itself in the static Inst during Awake. Spawned objects are neither
 * kept nor returned, so nothing here tracks or removes them. SpawnHitParticle is the one method
 * with logic: it picks the block-damage effect that matches the current stage's big block type.
 */
using EZ_Pooling;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Inst;
    /// <summary>
    /// SpawnHitParticle's mapping reaches index 13, so this array needs at least 14 entries.
    /// </summary>
    public Transform[] BlockTakeDamageParticles;
    public Transform BlockDeadParticle;
    public Transform ADSSwordHitParticle;

    public Transform PetSpawnParticle;
    public Transform PetDespawnParticle;

    [Header("Skills")]
    public Transform BoosterStartTransform;
    public Transform CriticalStartTransform;
    public Transform CriticalParticle;
    public Transform GoblinBomb;
    public Transform OrgeBomb;
    public Transform CyclopBomb;
    public Transform NovaParticle;
    public Transform NinjaParticle;
    public Transform KingParticle;
    [Header("Combat")]
    public Transform[] Magician_Hits;
    public Transform[] Preist_Hits;
    public Transform[] Witcher_Hits;


    private void Awake()
    {
        // If several instances wake, the last Awake decides which one Inst points to.
        Inst = this;
    }

    public void SpawnNova(Vector2 pos)
    {
       
        EZ_PoolManager.Spawn(NovaParticle, pos, Quaternion.identity);
    }
       
    public void NinjaOnStart(Vector2 pos)
    {
        EZ_PoolManager.Spawn(NinjaParticle, pos, Quaternion.identity);       
    }  
    public void CriticalOnStart(Vector2 pos)
    {
        EZ_PoolManager.Spawn(CriticalStartTransform, pos, Quaternion.identity);
    }

    public void SpawnCritical(Vector2 pos)
    {    
        EZ_PoolManager.Spawn(CriticalParticle, pos, Quaternion.identity);
    }

    public void BoosterOnStart(Vector2 pos)
    {
        EZ_PoolManager.Spawn(BoosterStartTransform, pos, Quaternion.identity);
    }


    public void SpawnGoblinBomb(Vector2 pos)
    {
        EZ_PoolManager.Spawn(GoblinBomb, pos, Quaternion.identity);
    }

    public void SpawnOgreBomb(Vector2 pos)
    {
        EZ_PoolManager.Spawn(OrgeBomb, pos, Quaternion.identity);
    }

    public void SpawnCyclopBomb(Vector2 pos)
    {
        EZ_PoolManager.Spawn(CyclopBomb, pos, Quaternion.identity);
    }

    public void SpawnKingParticle(Vector2 pos)
    {
        EZ_PoolManager.Spawn(KingParticle, pos, Quaternion.identity);
    }


    public void SpawnADSHitParticle(Vector2 pos)
    {
        EZ_PoolManager.Spawn(ADSSwordHitParticle, pos, Quaternion.identity);
    }

    public void SpawnHitParticle(Vector2 pos)
    {

        // Any block type without a case below keeps index 0.
        int BigIndex = 0;
        // The stage is read on each call, so the effect follows stage changes without extra setup.
        // LEVEL_1 to LEVEL_4 map to indices 0 to 3, and LEVEL_5 shares index 3 with LEVEL_4.
        // LEVEL_6 to LEVEL_15 map to 4 to 13, so LEVEL_7 gives 5.
        switch (StageManager.Inst.CurrentInformation.myBigBlockType)
        {
            case BigBlockTypes.LEVEL_1:

                BigIndex = 0;
                break;
            case BigBlockTypes.LEVEL_2:
                BigIndex = 1;

                break;
            case BigBlockTypes.LEVEL_3:
                BigIndex = 2;

                break;
            case BigBlockTypes.LEVEL_4:

                BigIndex = 3;
                break;
            case BigBlockTypes.LEVEL_5:
                BigIndex = 3;

                break;
            case BigBlockTypes.LEVEL_6:
                BigIndex = 4;

                break;
            case BigBlockTypes.LEVEL_7:

                BigIndex = 5;
                break;
            case BigBlockTypes.LEVEL_8:
                BigIndex = 6;

                break;
            case BigBlockTypes.LEVEL_9:
                BigIndex = 7;

                break;
            case BigBlockTypes.LEVEL_10:

                BigIndex = 8;
                break;
            case BigBlockTypes.LEVEL_11:
                BigIndex = 9;

                break;
            case BigBlockTypes.LEVEL_12:
                BigIndex = 10;

                break;
            case BigBlockTypes.LEVEL_13:

                BigIndex = 11;
                break;
            case BigBlockTypes.LEVEL_14:
                BigIndex = 12;

                break;
            case BigBlockTypes.LEVEL_15:
                BigIndex = 13;

                break;

        }

        EZ_PoolManager.Spawn(BlockTakeDamageParticles[BigIndex], pos, Quaternion.identity);
    }

    public void SpawnDeadParticle(Vector2 pos)
    {
        EZ_PoolManager.Spawn(BlockDeadParticle, pos, Quaternion.identity);
    }

    public void OnSpawnPet(Vector2 pos)
    {
        EZ_PoolManager.Spawn(PetSpawnParticle, pos, Quaternion.identity);
    }
    public void OnDespawnPet(Vector2 pos)
    {
        EZ_PoolManager.Spawn(PetDespawnParticle, pos, Quaternion.identity);
    }



    /// <summary>
    /// The index comes from the caller and is not checked here. It must lie within Magician_Hits,
    /// and the same holds for the priest and witcher arrays below.
    /// </summary>
    public void SpawnMagicianHitParticle(Vector2 pos, int index)
    {
        EZ_PoolManager.Spawn(Magician_Hits[index], pos, Quaternion.identity);
    }

    public void SpawnPreistHitParticle(Vector2 pos, int index)
    {
        EZ_PoolManager.Spawn(Preist_Hits[index], pos, Quaternion.identity);
    }

    public void SpawnWitcherHitParticle(Vector2 pos, int index)
    {
        EZ_PoolManager.Spawn(Witcher_Hits[index], pos, Quaternion.identity);
    }

}
