/*
 * Drives the main screen UI: the bottom toggle bar and its panels, the gold counter and its
 * animations, a pool of floating coin texts, and the rate-us and quit popups. Awake subscribes to
 * GameManager's static OnJoinMain and OnGetCoin events and caches toggles, pooled texts and
 * sub-buttons from the children of their head transforms, so child order decides index order.
 * Start lays out the toggle bar and then raises OnJoinMain through SetJoinMain, which resets the
 * popups, selects toggle 0 and refreshes the gold text. A toggle press goes from SetMainToggle
 * into SetTogglePanel, which switches panel visibility, points the shared ScrollRect at the chosen
 * panel and calls that panel's manager. Update turns the Escape key into closing the topmost open
 * panel or opening and closing the quit popup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    public static UIManager Inst = null;

    /// <summary>
    /// Set only by SetTogglePanel; TutorialManager reads it to decide whether the upgrade hint may
    /// show.
    /// </summary>
    private TogglePanelTypes CurrentPopupToggle;

    public Image ChangeSceneImage;
    public LoadingPanel loadingPanel;

    public Transform CoinImageTransform;
    public Text GoldText;

    [Header("Main")]
    public Transform ToggleHead;
    public Transform SubButtonHead;
    public Image DownPanelBGImage;
    // 토글스/토글스 아이콘/토글스 작은버튼
    public RectTransform[] ToggleRects;
    [HideInInspector]
    public Image[] toggleImages;
    [HideInInspector]
    public Image[] toggleImageIcons;
    RectTransform[] SubButtons;
    public ScrollRect Scroll;
    // 토글스 패널
    public TogglePanels[] toggleGrids;

    // 코인 텍스트
    public Transform CoinTextPoolHead;
    /// <summary>
    /// A ring of floating coin texts, where PoolIndex is the next slot to reuse.
    /// </summary>
    PooledText[] CoinTextPooledList;
    int PoolIndex;

    // 종료 판넬
    public Transform RateUsPanel;
    public RectTransform RateUsBox;
    public Image RateUsBGImage;
    public Transform QuitPanel;
    public RectTransform QuitPanelBox;
    public Image QuitPanelBGImage;

    [Header("Buttons")]
    public Sprite ButtonDisableSprite;
    public Sprite ButtonEnableSprite;
    public Sprite ButtonNonEquipSprite;
    public Sprite ButtonOpenSprite;
    public Sprite ButtonGoldButton;

    /// <summary>
    /// This flag is static, so it keeps its value across scene loads within a session; DoRateUs
    /// sets it when the popup opens.
    /// </summary>
    public static bool ShowedRateUs;

    private void Awake()
    {
        Inst = this;

        // GameManager.OnJoinMain is invoked directly in SetJoinMain, so this subscription in Awake
        // must exist before Start raises it.
        GameManager.OnJoinMain += OnJoinMain;
        GameManager.OnGetCoin += OnGetCoin;

        int toggleCount = ToggleHead.childCount;
        toggleImages = new Image[toggleCount];
        toggleImageIcons = new Image[toggleCount];
        ToggleRects = new RectTransform[toggleCount];

        for (int i = 0; i < toggleCount; i++)
        {
            RectTransform rect = ToggleHead.GetChild(i).GetComponent<RectTransform>();
            ToggleRects[i] = rect;
            toggleImages[i] = rect.GetComponent<Image>();
            // Each toggle is expected to hold its icon Image as its first child.
            toggleImageIcons[i] = toggleImages[i].transform.GetChild(0).GetComponent<Image>();
        }

        int coinTextCount = CoinTextPoolHead.childCount;
        CoinTextPooledList = new PooledText[coinTextCount];

        for(int i = 0; i < coinTextCount; i++)
        {
            CoinTextPooledList[i] = CoinTextPoolHead.GetChild(i).GetComponent<PooledText>();
            // Every pooled text starts disabled until SpawnPooledText hands it a cost.
            CoinTextPooledList[i].SetDisable();
        }

        int subButtonCount = SubButtonHead.childCount;
        SubButtons = new RectTransform[subButtonCount];
        for(int i = 0; i < subButtonCount; i++)
        {
            SubButtons[i] = SubButtonHead.GetChild(i).GetComponent<RectTransform>();
        }
    }

    // The events are static and outlive this scene, so they must let go of it.
    private void OnDestroy()
    {
        GameManager.OnJoinMain -= OnJoinMain;
        GameManager.OnGetCoin -= OnGetCoin;
    }

    public void SetLoadingEnable()
    {
        loadingPanel.SetEnable();
    }
    public void SetLoadingDisable()
    {
        loadingPanel.SetDisable();
    }

    // Use this for initialization
    void Start()
    {
        // Toggles are spaced by a fifth of the screen while their width splits it by the toggle
        // count, so the two match only with five toggles: with ScreenX 1080 and five toggles, each
        // is 216 wide at x 0, 216, 432, 648 and 864.
        float width = GameManager.ScreenX / ToggleRects.Length;
        float slice = GameManager.ScreenX / 5;
        for (int i = 0; i < ToggleRects.Length; i++)
        {
            ToggleRects[i].anchoredPosition = new Vector2(slice * i, 0);
            ToggleRects[i].sizeDelta = new Vector2(width, ToggleRects[i].sizeDelta.y);
        }

        // Raises OnJoinMain for every subscriber, this object included, after the layout is set.
        SetJoinMain();

        ChangeSceneImage.gameObject.SetActive(true);
        // Fades the scene-change cover to clear over one second, then deactivates it so it no
        // longer covers the screen.
        ChangeSceneImage.DOFade(0, 1).OnComplete(() =>
        {
            ChangeSceneImage.gameObject.SetActive(false);
        });
    }

    void OnJoinMain()
    {
        loadingPanel.gameObject.SetActive(false);
        // Set directly rather than through SetQuitPanel, which would also play the button sound.
        QuitPanelIsOn = false;
        QuitPanel.gameObject.SetActive(false);

        DoRateUs(false);
        DoStartToggle();
        SetGoldText();
    }
    public void SetJoinMain()
    {
        GameManager.OnJoinMain();
    }

    // 캐릭 이펙트 텍스트 1 생성
    public void SpawnPooledText(int Cost)
    {
        // Slots are reused in strict rotation, whether or not the previous text in that slot has
        // finished.
        CoinTextPooledList[PoolIndex].SetEnable(Cost);
        PoolIndex++;

        // Wraps at Length, so with 10 texts, indices 0 to 9 cycle.
        if(PoolIndex >= CoinTextPooledList.Length)
        {
            PoolIndex = 0;
        }
    }

    public void OnGetCoin()
    {
        // Killing the tween first means a new coin restarts the bump from 1.35 even while an
        // earlier bump is still running.
        CoinImageTransform.DOKill();
        CoinImageTransform.localScale = Vector2.one * 1.35f;
        CoinImageTransform.DOScale(Vector2.one, 0.2f);
    }
    public void SetGoldText()
    {
        // N0 prints group separators and no decimals, for example 1234567 as 1,234,567 in a
        // culture that groups with commas.
        GoldText.text = DataManager.GOLD.ToString("N0");
    }

    // 골드 연출
    Vector3 Punch = new Vector3(0, 0, 45f);
    public void SetGoldTextByStageReward()
    {
        SetGoldText();
        // Both the color tween and the transform tweens are killed, and color, scale and rotation
        // are reset, so back-to-back rewards each start from white, scale 1 and no tilt.
        GoldText.DOKill();
        GoldText.transform.DOKill();

        GoldText.color = Color.white;
        GoldText.transform.localScale = Vector3.one;

        GoldText.transform.rotation = Quaternion.Euler(0, 0, 0);

        float time = 1f;
        // Two Yoyo loops go out and back, so the color and scale effects take two seconds and end
        // at white and scale 1, while the punch rotation lasts one second.
        GoldText.DOColor(Color.yellow, time).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo);
        GoldText.transform.DOScale(Vector3.one * 2, time).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo);
        GoldText.transform.DOPunchRotation(Punch, time, 10, 1);
    }

    /// <summary>
    /// -1 means nothing is selected yet; SetMainToggle ignores a press on the index already stored
    /// here.
    /// </summary>
    int savedToggle = -1;
    void DoStartToggle()
    {
        // Always starts on index 0, cast to TogglePanelTypes, so toggle i must correspond to the
        // enum value i.
        int firstIndex = 0;

        savedToggle = firstIndex;
        SetTogglePanel((TogglePanelTypes)firstIndex);

        for (int i = 0; i < toggleImages.Length; i++)
        {
            bool isOn = firstIndex.Equals(i);

            toggleImages[i].color = isOn ? ColorSaver.Inst.ToggleEnableColor : Color.gray;
            toggleImageIcons[i].color = isOn ? ColorSaver.Inst.ToggleEnableColor : Color.gray;
        }

        // Only the sub-button at the selected index stays active; each button is dropped to y -70
        // and bounces back to 0 over half a second.
        for(int i = 0; i < SubButtons.Length; i++)
        {
            bool isOn = firstIndex.Equals(i);

            SubButtons[i].gameObject.SetActive(isOn);
            SubButtons[i].DOKill();
            SubButtons[i].anchoredPosition = new Vector2(SubButtons[i].anchoredPosition.x, -70);
            SubButtons[i].DOAnchorPosY(0, .5f).SetEase(Ease.OutBounce);
        }
    }

    public void SetMainToggle(int index)
    {
        // Pressing the active toggle does nothing, not even the button sound.
        if (index.Equals(savedToggle))
        {
            return;
        }

        SoundManager.Inst.OnButtonPress();

        savedToggle = index;
        SetTogglePanel((TogglePanelTypes)index);

        // Same coloring and sub-button steps as DoStartToggle, applied to the pressed index.
        for (int i = 0; i < toggleImages.Length; i++)
        {
            bool isOn = index.Equals(i);

            toggleImages[i].color = isOn ? ColorSaver.Inst.ToggleEnableColor : Color.gray;
            toggleImageIcons[i].color = isOn ? ColorSaver.Inst.ToggleEnableColor : Color.gray;
        }

        for (int i = 0; i < SubButtons.Length; i++)
        {
            bool isOn = index.Equals(i);

            SubButtons[i].gameObject.SetActive(isOn);
            SubButtons[i].DOKill();
            SubButtons[i].anchoredPosition = new Vector2(SubButtons[i].anchoredPosition.x, -70);
            SubButtons[i].DOAnchorPosY(0, .5f).SetEase(Ease.OutBounce);
        }
    }

    // pannel control
    public void SetTogglePanel(TogglePanelTypes type)
    {
        // Every panel whose myType matches is switched on and all others off; if several share a
        // type, the last one processed sets Scroll.content.
        for (int i = 0; i < toggleGrids.Length; i++)
        {
            bool isOn = type.Equals(toggleGrids[i].myType);

            if (isOn)
            {
                CurrentPopupToggle = type;
                toggleGrids[i].SetOn();
                Scroll.content = toggleGrids[i].GetMyRect();

                // Opening any panel except WEAPON finishes the upgrade tutorial step for good.
                if (!toggleGrids[i].myType.Equals(TogglePanelTypes.WEAPON))
                {
                    TutorialManager.Inst.CheckClearTuto2(false);
                }

                switch (toggleGrids[i].myType)
                {
                    // WEAPON keeps its scroll position here, because WeaponManager.OnChangeTap
                    // places its own grid.
                    case TogglePanelTypes.WEAPON:
                        WeaponManager.Inst.OnChangeTap();
                        break;

                    case TogglePanelTypes.PETS:
                        PetManager.Inst.OnChangeTap();
                        // Pets, bag, torch and booster panels are scrolled back to the start each
                        // time they open.
                        toggleGrids[i].GetMyRect().anchoredPosition = Vector2.zero;
                        break;

                    case TogglePanelTypes.BAG:
                        CoinManager.Inst.OnChangeTap();
                        toggleGrids[i].GetMyRect().anchoredPosition = Vector2.zero;
                        break;

                    case TogglePanelTypes.TORCH:
                        TorchManager.Inst.OnChangeTap();
                        toggleGrids[i].GetMyRect().anchoredPosition = Vector2.zero;
                        break;

                    case TogglePanelTypes.BOOSTER:
                        ADSManager.Inst.OnChangeTap();
                        toggleGrids[i].GetMyRect().anchoredPosition = Vector2.zero;
                        break;
                }
            }
            else
            {
                toggleGrids[i].SetOff();
            }
        }
    }
    public TogglePanelTypes GetCurrentToggle()
    {
        return CurrentPopupToggle;
    }
    /// <summary>
    /// 위치, 딜레이
    /// </summary>
    public void DoColumnEnableAnimation(RectTransform tp, float delayt)
    {
        // Drops the row 15 units and eases it back to 0 over 0.2 s after delayt seconds;
        // WeaponManager raises delayt for each column to stagger the rows.
        tp.DOKill();
        tp.anchoredPosition = new Vector2(tp.anchoredPosition.x, -15);
        tp.DOAnchorPosY(0, .2f).SetDelay(delayt).SetEase(Ease.OutQuad);
    }

    public void DoRateUs(bool tru)
    {
        // False only hides the panel; true also sets ShowedRateUs and replays the pop-in from 30%
        // scale while the backdrop fades to half alpha.
        RateUsPanel.gameObject.SetActive(tru);

        if (tru)
        {
            ShowedRateUs = true;

            RateUsBox.DOKill();
            RateUsBGImage.DOKill();

            RateUsBGImage.color = Color.clear;
            RateUsBox.localScale = Vector3.one * 0.3f;
            RateUsBox.DOScale(Vector3.one, 1).SetEase(Ease.OutBack);
            RateUsBGImage.DOFade(0.5f, 1);
        }
    }

    public bool QuitPanelIsOn;
    public void SetQuitPanel(bool tru)
    {
        QuitPanelIsOn = tru;
        QuitPanel.gameObject.SetActive(tru);
        // The button sound plays on both opening and closing.
        SoundManager.Inst.OnButtonPress();

        if (tru)
        {
            QuitPanelBox.DOKill();
            QuitPanelBGImage.DOKill();

            QuitPanelBGImage.color = Color.clear;
            QuitPanelBox.localScale = Vector3.one * 1.2f;
            QuitPanelBox.DOScale(Vector3.one, .5f).SetEase(Ease.OutBounce);
            QuitPanelBGImage.DOFade(0.5f, 0.5f);
        }
    }

    public void OpenRateUs()
    {
        SettingManager.Inst.SetRateUs();
    }
    public void OpenQuit()
    {
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
    }

    private void Update()
    {
        // Escape is ignored while the loading panel is up.
        if (LoadingPanel.LoadingPanelIsOn)
        {
            return;
        }

        // Closes only the first open panel in this fixed order per press; with none open, Escape
        // opens the quit popup, and a second press closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MissionManager.MissionPanelIsOn)
            {
                MissionManager.Inst.SetMissionPanel(false);
            }
            else if (PetManager.PetPanelIsOn)
            {
                PetManager.Inst.SetInformationPanel(false);
            }
            else if (SettingManager.SettingPanelIsOn)
            {
                SettingManager.Inst.SetSettingPanel(false);
            }
            else if (InappManager.Inst.InappPanelIsOn)
            {
                InappManager.Inst.SetNoADSPanel(false);
            }
            else if (QuitPanelIsOn)
            {
                SetQuitPanel(false);
            }
            else
            {
                SetQuitPanel(true);
            }
        }
    }

    public void ShowPotionVideo()
    {
        // These three methods only choose the VideoCallbackType handed to ADSManager.ShowVideo.
        ADSManager.Inst.ShowVideo(VideoCallbackType.POTION_ONE);
    }
    public void ShowPotion3Video()
    {
        ADSManager.Inst.ShowVideo(VideoCallbackType.POTION_TRIPLE);
    }
    public void ShowEXPVideo()
    {
        ADSManager.Inst.ShowVideo(VideoCallbackType.EXP_REWARD);
    }

    public void SetNoADSPanel(bool tru)
    {
        // Forwards to InappManager.Inst unchanged.
        InappManager.Inst.SetNoADSPanel(tru);
    }

    public void DoPurchaseNoADS()
    {
        InappManager.Inst.PurchaseNoADS();
    }
}
