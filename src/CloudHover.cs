using UnityEngine;
using DG.Tweening;

/// <summary>
/// Bobs the cloud up and down around its parent's origin.
/// </summary>
public class CloudHover : MonoBehaviour
{
    /// <summary>
    /// 구름의 트랜스폼을 캐싱할 변수
    /// </summary>
    private Transform myTransform;

    /// <summary>
    /// The bob of the current enable, killed on disable so enables do not pile sequences up.
    /// </summary>
    private Sequence seq;

    /// <summary>
    /// 초기 설정 함수
    /// </summary>
    private void Awake()
    {
        myTransform = transform;
    }

    private void OnEnable()
    {
        // A coin flip picks whether the bob starts at the top or the bottom, so clouds drift out
        // of step.
        int rnd = Random.Range(0, 2);
        float duration = Random.Range(3f, 5f);
        float dist = Random.Range(0.1f, 0.2f);

        // 시퀀스 설정
        seq = DOTween.Sequence();

        if (rnd.Equals(0))
        {
            myTransform.localPosition = new Vector3(0f, dist, 0f);

            seq.Append(myTransform.DOLocalMoveY(-dist, duration).SetEase(Ease.InOutSine));
            seq.Append(myTransform.DOLocalMoveY(dist, duration).SetEase(Ease.InOutSine));
        }
        else
        {
            myTransform.localPosition = new Vector3(0f, -dist, 0f);

            seq.Append(myTransform.DOLocalMoveY(dist, duration).SetEase(Ease.InOutSine));
            seq.Append(myTransform.DOLocalMoveY(-dist, duration).SetEase(Ease.InOutSine));
        }

        // Each leg takes 3 to 5 seconds, and with Yoyo loops the sequence runs forward and back
        // forever, so each cloud keeps its own speed and height.
        seq.SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        seq.Kill();
    }
}
