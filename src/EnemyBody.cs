/*
 * Handles the visible sprite of a block, with a scale reset, a shrink tween and a position shake
 * for hits. The shake and the shrink both start with DOKill, so a new hit or death replaces a
 * tween already running.
 */
using UnityEngine;
using EZ_Pooling;
using DG.Tweening;
using Cold;
using DG.Tweening.Core;

public class EnemyBody : MonoBehaviour
{
    

    [HideInInspector]
    public SpriteRenderer myRender;
    Transform myTransform;

    void Awake()
    {
        myTransform = transform;
        myRender = GetComponent<SpriteRenderer>();

    }

    public void Initilize()
    {
        myTransform.localScale = Vector3.one;
    }

    public void SetOnDead(float t)
    {
        myTransform.DOKill();
        myTransform.localScale = Vector3.one;
        myTransform.DOScale(Vector3.one * 0.8f, t).SetEase(Ease.InBack);
    }

    public void GetSortingLayer(int index)
    {
        myRender.sortingOrder = index;
    }

    public void DoHitAnimation()
    {
        myTransform.DOKill();
        myTransform.localPosition = Vector3.zero;
        // Resetting the local position to zero before shaking keeps repeated hits from leaving the
        // sprite offset. The shake lasts 0.3 s with strength 0.15 and fades out.
        myTransform.DOShakePosition(0.3f, 0.15f, 10, 90f, false, true);
    }

    public void OnDie()
    {
        myTransform.localScale = Vector3.one;
    }
    
}
