/*
 * One booster row that either plays an ad or spends a potion, depending on isShowAds. Start
 * releases the row and DoGraphics draws the idle state for its mode. DoADS or DoCountVideoColumn
 * mark the row in use and disable the button, DoCountText shows the remaining time, and
 * RealeaseADS frees the row again. DoPotion grants the buff for myType.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainADSColumn : MonoBehaviour {
    public PotionTypes myType;

    [HideInInspector]
    public RectTransform myRect;

    [Header("IF SHOW ADS COLUMN")]
    public Image VideoImage;

    [Space(10f)]
    public Image ButtonImage;
    public RectTransform PotionBox;
    public Text TimerText;
    public Button myButton;

    public bool isShowAds, isUsing;

    void Awake()
    {
        myRect = GetComponent<RectTransform>();
    }

    private void Start()
    {
        RealeaseADS();
    }

    public void DoCountText(float T)
    {
        // The update is skipped while another panel is open, and the text stays as it was.
        if (UIManager.Inst.GetCurrentToggle() != TogglePanelTypes.BOOSTER) return;
        TimerText.text = FormatSeconds(T);
    }

    string FormatSeconds(float t)
    {
        // Hours are dropped: 3725 seconds leaves 125 after % 3600, which gives "02:05".
        int minutes = (int)((t % 3600) / 60);
        int seconds = (int)((t % 3600) % 60);
        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void DoADS()
    {
        ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
        myButton.gameObject.SetActive(false);
        PotionBox.gameObject.SetActive(false);
        isUsing = true;
    }

    public void DoCountVideoColumn()
    {
        ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
        myButton.gameObject.SetActive(false);
        isUsing = true;
        DoGraphics();
    }

    public void RealeaseADS()
    {
        isUsing = false;
        DoGraphics();
    }

    public void DoGraphics()
    {
        if (isShowAds)
        {
            if (isUsing)
            {
                ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
                myButton.gameObject.SetActive(false);
                VideoImage.enabled = false;
            }
            else
            {
                ButtonImage.sprite = UIManager.Inst.ButtonGoldButton;
                myButton.gameObject.SetActive(true);
                VideoImage.enabled = true;
                TimerText.text = string.Empty;
            }
        }
        else
        {
            // In potion mode a column in use keeps the look DoADS gave it, with the potion box
            // hidden, until RealeaseADS clears isUsing.
            if (isUsing) return;
            TimerText.text = string.Empty;
            PotionBox.gameObject.SetActive(true);
            // The button shows only while at least one potion is held.
            if (HasThis())
            {
                ButtonImage.sprite = UIManager.Inst.ButtonEnableSprite;
                myButton.gameObject.SetActive(true);
            }
            else
            {
                ButtonImage.sprite = UIManager.Inst.ButtonDisableSprite;
                myButton.gameObject.SetActive(false);
            }
        }
    }

    public void DoPotion()
    {
        DataManager.OnGetPotion(false, 1);
        // Types other than the three potions get no buff.
        switch (myType)
        {
            case PotionTypes.RED_POTION:
                ADSManager.Inst.RedBuffReward(); break;
            case PotionTypes.YELLOW_POTION:
                ADSManager.Inst.YellowBuffReward(); break;
            case PotionTypes.GREEN_POTION:
                ADSManager.Inst.GreenBuffReward(); break;
        }
    }

    bool HasThis()
    {
        return DataManager.POTION > 0;
    }
}
