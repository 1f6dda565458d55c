/*
 * Shows a full-screen panel with a spinning random sprite and a looping LOADING... text, and keeps
 * the static LoadingPanelIsOn flag true while it is up. SetEnable and SetDisable come in pairs;
 * each kills running tweens first, so a repeated call restarts cleanly.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 게임 로딩중 사용하는 로딩화면과
/// 광고 로딩중 사용하는 로딩화면을 담당하는 스크립트입니다.
/// 화면 터치 안 되게 막는용임
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public Transform myTransform;
    public Image myImage;

    public Image LoadingImage;
    public Text LoadingText;

    public Sprite[] RandomSprites;

    private Vector3 RotPow = new Vector3(0, 0, -360);

    //If on, when touch is not available
    public static bool LoadingPanelIsOn = false;

    public void SetEnable()
    {
        LoadingPanelIsOn = true;

        LoadingText.color = ColorSaver.Inst.WhiteClear;
        LoadingImage.color = ColorSaver.Inst.WhiteClear;

        LoadingText.text = string.Empty;

        LoadingText.DOKill();
        LoadingImage.transform.DOKill();

        LoadingText.DOFade(1, 1f);
        LoadingImage.DOFade(1, 1f);

        LoadingImage.sprite = RandomSprites[Random.Range(0, RandomSprites.Length)];
        LoadingImage.SetNativeSize();

        // Adds -360 degrees every 10 seconds with incremental loops that never end, so the image
        // turns steadily clockwise until SetDisable kills the tween.
        LoadingImage.transform.DORotate(RotPow, 10f, RotateMode.WorldAxisAdd)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        LoadingText.DOText("LOADING...", 3f, true, ScrambleMode.None)
            .SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);

        myTransform.gameObject.SetActive(true);

        myImage.DOKill();
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        // SetUpdate(true) runs this fade on unscaled time, so it still plays when Time.timeScale
        // is zero.
        myImage.DOFade(1, 1).SetUpdate(true);
    }

    public void SetDisable()
    {
        LoadingPanelIsOn = false;

        myImage.transform.DOKill();
        myImage.DOKill();

        LoadingText.DOKill();
        LoadingImage.transform.DOKill();

        myTransform.gameObject.SetActive(false);
    }
}
