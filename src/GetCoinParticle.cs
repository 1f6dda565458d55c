/*
 * Plays a coin pickup flash. Each spawn resets the Body sprite to opaque white, fades it out over
 * 0.25 s after a 0.1 s delay, then despawns itself.
 */
using DG.Tweening;
using UnityEngine;

public class GetCoinParticle : MonoBehaviour
{
    private Transform myTransform;
    private SpriteRenderer myBody;

    private void Awake()
    {
        myTransform = transform;
        // Requires a child named Body that has a SpriteRenderer.
        myBody = myTransform.Find("Body").GetComponent<SpriteRenderer>();
    }

    public void OnSpawned()
    {
        myBody.DOKill();
        myBody.color = Color.white;

        myBody.DOFade(0f, 0.25f).SetDelay(0.1f).OnComplete(() =>
        {
            GameManager.SetDespawn(myTransform);
        });

    }
}
