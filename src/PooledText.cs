/*
 * Pooled floating text that shows a gained amount as "+N". It slides from y -30 to -75 while
 * fading from white to clear over half a second; SetDisable stops the tweens and hides the text.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// 골드를 얻을 때 그 수치를 번쩍하고 보여주는 것
/// </summary>
public class PooledText : MonoBehaviour
{
    private RectTransform myRect;
    private Text myText;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();
        myText = GetComponent<Text>();
    }

    public void SetEnable(int Cost)
    {
        myText.DOKill();
        myRect.DOKill();

        float duration = 0.5f;

        myText.color = Color.white;
        myText.enabled = true;

        myText.text = string.Format("+{0}", Cost);
        myRect.anchoredPosition = new Vector2(0, -30);
        myRect.DOAnchorPosY(-75, duration, false).SetEase(Ease.InOutQuad);

        myText.DOFade(0, duration).SetEase(Ease.OutSine);
    }

    public void SetDisable()
    {
        myText.DOKill();
        myRect.DOKill();

        // Fetches the Text again if the cached reference is null before hiding it.
        if (myText == null)
        {
            myText = GetComponent<Text>();
        }
        myText.enabled = false;
    }
}
