/*
 * Floating reward label that shows a coin or material sprite with "+amount", rises one unit while
 * shrinking to half size, then despawns itself.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class TorchMatText : MonoBehaviour
{
    Transform myTransform;

    public SpriteRenderer myRenderer;
    public TextMeshPro myText;

    float AniTime = 0.6f;
    Vector3 TargetScale = Vector3.one * 0.5f;

    private void Awake()
    {
        myTransform = transform;
    }

    public void Init(TorchType type, int RewardCost)
    {
        // Material sprites are indexed from the third TorchType value, so value 2 maps to
        // MatSprites[0]. The index is used only when the type is not COIN.
        int TypeIndex = (int)type - 2;
        myRenderer.sprite = type.Equals(TorchType.COIN) 
            ? CoinManager.Inst.CoinSprite 
            : CoinManager.Inst.MatSprites[TypeIndex];
        myText.text = string.Format("+{0}", RewardCost);

        float startY = myTransform.position.y;
        myTransform.DOKill();
        myTransform.localScale = Vector3.one;
        myTransform.DOMoveY(startY + 1.0f, AniTime);
        myTransform.DOScale(TargetScale, AniTime).SetEase(Ease.InBack).OnComplete(() => {
            GameManager.SetDespawn(myTransform);
        });
    }
}
