/*
 * A pooled break effect: each spawn resets it to half-transparent white at unit scale, then over
 * 0.4 seconds it fades out while growing to five times its size, and it returns itself to the pool
 * when the scale tween ends.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class BlockBreakParticle : MonoBehaviour
{
    private Transform myTransform;
    private SpriteRenderer myRender;

    private Vector3 BiggerScale = Vector3.one * 5;
    private Color StartColor = new Color(1,1,1,0.5f);

    private void Awake()
    {
        myTransform = transform;
        myRender = myTransform.Find("Body").GetComponent<SpriteRenderer>();
    }

    void OnSpawned()
    {
        // Kills tweens left from an earlier spawn so a reused instance does not run two fades or
        // fire a second despawn.
        myTransform.DOKill();
        myRender.DOKill();

        myRender.color = StartColor;

        myTransform.localScale = Vector3.one;

        float Duration = 0.4f;

        myRender.DOFade(0, Duration).SetEase(Ease.InSine);
        myTransform.DOScale(BiggerScale, Duration).OnComplete(()=>
        {
            DoDespawn();
        });
    }

    void OnDespawned()
    {
    }

    private void DoDespawn()
    {
        GameManager.SetDespawn(myTransform);
    }
}
