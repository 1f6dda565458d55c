/*
 * Represents one fragment of a break effect. Awake caches its components and starting local
 * position. DoSpawned puts it back there, tints it, and launches it with a random impulse and
 * spin. Hitting the ground fades it out and then clears isAlive, which the parent polls.
 */
using DG.Tweening;
using UnityEngine;

public class BreakPiece : MonoBehaviour
{
    public Transform myTransform;
    public Rigidbody2D myRig;
    public SpriteRenderer myRender;
    public Vector3 savedLocalPos;
    private bool isLeft;
    public bool isAlive;

    public void SetIndex(int index)
    {
        // Indices 0 and 1 fly left, and every other index flies right.
        isLeft = (index.Equals(0) || index.Equals(1));
    }

    private void Awake()
    {
        myTransform = transform;
        myRig = GetComponent<Rigidbody2D>();
        myRender = GetComponent<SpriteRenderer>();
        savedLocalPos = myTransform.localPosition;
    }

    public void OnDespawned()
    {
        // Kills the renderer's fade tween, so its OnComplete never clears isAlive.
        myRender.DOKill();
    }

    public void DoSpawned(Color col)
    {
        myRender.color = col;
        myTransform.localPosition = this.savedLocalPos;
        myTransform.localRotation = Quaternion.Euler(0, 0, 0);
        float forceX = Random.Range(1.0f, 3.0f);
        // With forceX 2.0, a left piece gets (-2.0, y) and a right piece gets (2.0, y), where y is
        // between 1 and 5.
        Vector2 Force = new Vector2((this.isLeft ? -forceX : forceX), Random.Range(1.0f, 5.0f));
        this.myRig.AddForce(Force, ForceMode2D.Impulse);
        this.myRig.AddTorque(Random.Range(1.0f, 5.0f));
        this.isAlive = true;
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer.Equals(Enums.LAYER_GROUND))
        {
            // Alpha waits 1 s, then eases to 0 over 1 s, so a piece counts as alive for about 2 s
            // after it lands.
            myRender.DOFade(0.0f, 1.0f).SetDelay(1.0f).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                this.isAlive = false;
            });
        }
    }
}
