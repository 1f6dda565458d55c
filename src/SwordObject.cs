/*
 * A pooled swipe body whose trigger collider damages enemies on contact. The damage is
 * PlayerController's CurrentDamage, doubled while the damage buff is on. Despawn waits
 * DespawnTime, which is the trail length for trail bodies.
 */
using UnityEngine;
using DG.Tweening;

public class SwordObject : MonoBehaviour
{    public WeaponType myType;
    public TrailObjectBodyType myTrailType;
    public Transform myTransform;
    private Rigidbody2D myRig;
    private TrailRenderer myTrailRender;
    private CircleCollider2D myCollider;
    private Vector2 TargetPos;

    public float DespawnTime = 1;

    private void Awake()
    {
        myTransform = transform;
        myRig = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<CircleCollider2D>();

        switch (myTrailType)
        {
            case TrailObjectBodyType.TrailRenderer:
                myTrailRender = myTransform.Find("Body").GetComponent<TrailRenderer>();
                // Matching the trail's time lets the visible trail fade out fully before despawn;
                // particle bodies keep the inspector value.
                DespawnTime = myTrailRender.time;
                break;

            case TrailObjectBodyType.ParticleSystem:

                break;
        }
    }

    public void InitRange(float Range) {
        // The radius comes from PlayerController's weapon-level range.
        myCollider.radius = Range;
    }

    public void SetPosition(Vector2 pos)
    {
        myRig.position = pos;
    }

    public void DelayDespawn()
    {
        // A DOTween delayed call, so despawn happens DespawnTime seconds later and not at once.
        DOVirtual.DelayedCall(DespawnTime, () =>
        {
            GameManager.SetDespawn(myTransform);
        });
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Only objects on the enemy layer are treated as enemies and must carry an Enemy component.
        if (coll.gameObject.layer.Equals(Enums.LAYER_ENEMY))
        {
            Enemy enemy = coll.gameObject.GetComponent<Enemy>();
            enemy.TakeDamage(Damage());

            if (ADSManager.Inst.DamageBuffEnable())
            {
                ParticleManager.Inst.SpawnADSHitParticle(GetMyPosition());
            }
        }
    }

    /// <summary>
    /// With CurrentDamage at 150, a hit deals 300 under the damage buff and 150 otherwise.
    /// </summary>
    CodeStage.AntiCheat.ObscuredTypes.ObscuredLong Damage()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredLong result = 0;

        if (ADSManager.Inst.DamageBuffEnable()){
            result = PlayerController.Inst.CurrentDamage * 2;
        }
        else
        {
            result = PlayerController.Inst.CurrentDamage;
        }

        return result;
    }

    private Vector2 GetMyPosition()
    {
        return myTransform.position;
    }

}
