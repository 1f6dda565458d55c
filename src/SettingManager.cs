using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingManager : MonoBehaviour
{
    public static SettingManager Inst;

    public Transform SettingPanel;
    public RectTransform SettingPanelBox;
    public Image SettingPanelBGImage;

    public static bool SettingPanelIsOn;
    public Image SFXImage;
    public Image BGMImage;
    public Sprite OnSprite;
    public Sprite OffSprite;

    public Text FontText;
    public Text CopyRightText;

    void Awake()
    {
        Inst = this;
        GameManager.OnJoinMain += OnJoinMain;
    }

    // The events are static and outlive this scene, so they must let go of it.
    void OnDestroy()
    {
        GameManager.OnJoinMain -= OnJoinMain;
    }

    private void OnJoinMain()
    {
        BGMImage.sprite = SoundManager.Inst.BGMmuted ? OffSprite : OnSprite;
        SFXImage.sprite = SoundManager.Inst.SFXmuted ? OffSprite : OnSprite;
        SettingPanel.gameObject.SetActive(false);
        SettingPanelIsOn = false;
    }

    public void SetSettingPanel(bool tru)
    {
        SoundManager.Inst.OnButtonPress();
        SettingPanel.gameObject.SetActive(tru);
        SettingPanelIsOn = tru;
        if (tru)
        {
            SettingPanelBox.DOKill(false);
            SettingPanelBGImage.DOKill(false);
            CopyRightText.DOKill(false);
            FontText.DOKill(false);
            SettingPanelBGImage.color = Color.clear;
            SettingPanelBox.localScale = Vector3.one * 0.8f;
            SettingPanelBox.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
            SettingPanelBGImage.DOFade(0.8f, 0.5f);

            FontText.color = ColorSaver.Inst.WhiteClear;
            CopyRightText.color = ColorSaver.Inst.WhiteClear;

            FontText.DOFade(1f, 0.5f);
            CopyRightText.DOFade(1f, 0.5f);
        }
    }

    public void SetBGMMute()
    {
        SoundManager.Inst.OnButtonPress();
        SoundManager.Inst.SetBGMMute();
        BGMImage.sprite = SoundManager.Inst.BGMmuted ? OffSprite : OnSprite;
    }

    public void SetSFXMute()
    {
        SoundManager.Inst.OnButtonPress();
        SoundManager.Inst.SetMute();
        SFXImage.sprite = SoundManager.Inst.SFXmuted ? OffSprite : OnSprite;
    }

    string IOSLink = "https://store.example/app/id0000000000";
    string AndroidLink = "https://store.example/details?id=com.example.game";
    public void SetRateUs()
    {
        SoundManager.Inst.OnButtonPress();
        bool IsAndroid = false;
#if UNITY_ANDROID
        IsAndroid = true;
#endif
        Application.OpenURL(IsAndroid ? AndroidLink : IOSLink);
    }
    string FBLink = "https://social.example/studio.example";

    public void SetFB()
    {
        Application.OpenURL(FBLink);
        SoundManager.Inst.OnButtonPress();
    }

    public void SetRestore()
    {
        InappManager.Inst.RestorePurchase();
        SoundManager.Inst.OnButtonPress();
    }
}
