/*
 * Returns a pooled particle effect to the pool after one particle lifetime. Awake caches the
 * ParticleSystem of every child and takes the delay from the first child's maximum start lifetime.
 * Init attaches the effect under a target, and despawning moves it back under the pooling root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 파티클 디스폰
/// </summary>
public class ParticleAutoDespawn : MonoBehaviour
{
    private Transform myTransform;
    private ParticleSystem[] particleSys;

    private float DespawnTime;

    private void Awake()
    {
        myTransform = transform;
        int maxCount = myTransform.childCount;
        particleSys = new ParticleSystem[maxCount];
        for (int i = 0; i < maxCount; i++)
        {
            particleSys[i] = myTransform.GetChild(i).GetComponent<ParticleSystem>();
        }
        // Needs at least one child with a ParticleSystem; only the first child's lifetime sets the
        // delay.
        DespawnTime = particleSys[0].main.startLifetime.constantMax;
    }

    public void Init(Transform tp)
    {
        myTransform.SetParent(tp);
        myTransform.localPosition = Vector3.zero;
    }

    public void OnSpawned()
    {
        StartCoroutine(DespawnCoroutine());
    }

    public void OnDespawned()
    {
        myTransform.SetParent(GameManager.PoolingManager);
    }

    IEnumerator DespawnCoroutine()
    {
        yield return new WaitForSeconds(DespawnTime);
        GameManager.SetDespawn(myTransform);
    }
}
