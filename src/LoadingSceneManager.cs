/*
 * Drives the startup scene: it fades the logo, version, warning and progress text in over two
 * seconds, then loads the Game scene asynchronously with activation held back. Progress is shown
 * as a percentage. Once loading reaches the activation point, the texts fade out over a second,
 * and only then is the new scene allowed to activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 로딩 씬에 띄워지는 로딩화면 스크립트입니다.
/// 이 화면을 띄운 채로 리소스 로딩을 먼저 시작하고,
/// 화면 페이드를 만들어 화면이 바뀔 시 오류가 나지 않도록 구현
/// </summary>
public class LoadingSceneManager : MonoBehaviour
{
    public Image LogoImage;
    public Text VersionText;

    public Text LoadingText;
    public Text WarningText;
    public Image WarningImage;

    public Button ButtonA;
    public Button ButtonB;

    private void Start()
    {
        VersionText.text = string.Format("{0}v", Application.version);

        // Fades with zero duration set alpha to zero at once, so everything starts hidden.
        LogoImage.DOFade(0f, 0);
        VersionText.DOFade(0f, 0);
        LoadingText.DOFade(0f, 0);
        WarningText.DOFade(0, 0);
        WarningImage.DOFade(0, 0);

        WarningText.DOFade(1, 2);
        WarningImage.DOFade(1, 2);

        VersionText.DOFade(1, 2);
        LoadingText.DOFade(1, 2);
        LogoImage.DOFade(1, 2).OnComplete(() =>
        {
            StartCoroutine(DelayStart());
        });
    }

    IEnumerator DelayStart()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Game");
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            // While activation is held, progress stops at 0.9, so it is rescaled to 0..1; e.g.
            // 0.45 shows 50%.
            float progress = Mathf.Clamp01(async.progress / 0.9f);
            if (progress >= 1f)
            {
                LoadingText.text = "COMPLETE!";

                StartCoroutine(DoNextScene(async));
                yield break;
            }
            else
            {
                LoadingText.text = string.Format("{0}%", (progress * 100).ToString("N0"));
            }
            yield return null;
        }
    }

    IEnumerator DoNextScene(AsyncOperation async)
    {
        yield return new WaitForSeconds(0.5f);
        LogoImage.DOFade(0, 1);
        VersionText.DOFade(0, 1);
        WarningText.DOFade(0, 1);
        WarningImage.DOFade(0, 1);

        LoadingText.DOFade(0, 1).OnComplete(() =>
        {
            async.allowSceneActivation = true;
        });
    }
}
