/*
 * Shows a floating icon for a dropped material. It appears near the spawn point with a random
 * horizontal jitter, rises 2 units over 0.5 s, and in the same time scales up to 1.5 and back down
 * to 0.5 before it is despawned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MatText : MonoBehaviour
{


    Transform myTransform;
    SpriteRenderer IconRender;
    float DefaultY;
    void Awake()
    {
        myTransform = transform;
        IconRender = myTransform.Find("IconSpriteRenderer").GetComponent<SpriteRenderer>();
    }

    public void Init(MaterialTypes type, Vector2 spawnPos)
    {
        myTransform.position = new Vector2(spawnPos.x + UnityEngine.Random.Range(-0.2f, 0.2f), spawnPos.y);
        IconRender.sprite = CoinManager.Inst.GetMatImage(type);
        IconRender.color = Color.white;

        IconRender.DOKill();
        myTransform.DOKill();
        float riseTime = 0.5f;
        float halfTime = riseTime / 2;
        myTransform.localScale = Vector3.one;
        // The two scale steps each take half of riseTime, 0.25 s, so the despawn happens as the
        // rise ends.
        myTransform.DOScale(Vector3.one * 1.5f, halfTime).OnComplete(() =>
        {
            myTransform.DOScale(Vector3.one * 0.5f, halfTime).OnComplete(() =>
            {
                GameManager.SetDespawn(myTransform);
            });
        });
        myTransform.DOMoveY(myTransform.position.y + 2f, riseTime).SetEase(Ease.InOutQuad);
    }

    

}
