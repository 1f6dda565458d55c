using UnityEngine;
using DG.Tweening;

public class LightHandler : MonoBehaviour
{
    /// <summary>
    /// 본인의 스프라이트 렌더러를 담을 변수
    /// </summary>
    private SpriteRenderer myRender;
    /// <summary>
    /// 비활성화 색상을 담을 변수
    /// </summary>
    private Color DisableColor = new Color(1f, 1f, 1f, 0.3f);

    /// <summary>
    /// 초기 설정 함수
    /// </summary>
    private void Awake()
    {
        myRender = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// 활성화 시 실행 함수
    /// </summary>
    private void OnEnable()
    {
        // Kills any fade left from an earlier enable so that two loops never drive the alpha
        // together.
        myRender.DOKill();

        myRender.color = DisableColor;
        // Alpha swings linearly between 0.3 and 1 over 0.4 seconds each way, repeating endlessly.
        myRender.DOFade(1f, 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// 비활성화 시 실행 함수
    /// </summary>
    private void OnDisable()
    {
        myRender.DOKill();
    }
}
