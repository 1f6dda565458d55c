/*
 * Shows one mission row: its description, level and progress toward a target, and a reward box
 * button. The button pulses and becomes clickable only once the target is met. MissionManager
 * supplies the data through Reset, which has to be called again whenever progress or level changes
 * for the row to reflect it. Claiming the reward grants the box and hands the mission to
 * MissionManager.DoLevelUp.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionColumn : MonoBehaviour
{
    public MissionType myType;
    public RectTransform myRect;

    public Image ButtonImage;

    public string myMissionName;

    public Text NameText;
    public Text InfoText;
    public Text LevelText;
    public Text ProgressText;
    public Image ProgressImage;
    public Text RewardText;

    public Image RewardImage;
    private Button RewardButton;
    private GachaBoxType myReward;

    private Sequence RewardEnableSequence;

    /// <summary>
    /// Set by Reset to whether Current has reached Target.
    /// </summary>
    public bool CanReward;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();
        RewardButton = ButtonImage.GetComponent<Button>();
        RewardButton.onClick.AddListener(() => { GetReward(); });
        RewardText.text = "x1";

        float GrowTime = .4f;
        float SettleTime = .6f;
        // Built once and left paused. It grows to 1.15x over 0.4 s, waits a further 0.4 s, then
        // settles back with a bounce over 0.6 s. It loops without end (-1) until paused.
        RewardEnableSequence = DOTween.Sequence();
        RewardEnableSequence.Append(ButtonImage.transform.DOScale(Vector3.one * 1.15f, GrowTime).SetEase(Ease.OutSine));
        RewardEnableSequence.Append(ButtonImage.transform.DOScale(Vector3.one, SettleTime).SetDelay(GrowTime).SetEase(Ease.OutBounce));

        RewardEnableSequence.SetLoops(-1);

        RewardEnableSequence.Pause();
    }

    public void Reset(int Level, int Current, int Target)
    {
        // Covers a Reset that arrives before Awake has cached the button.
        if (RewardButton == null)
        {
            RewardButton = ButtonImage.GetComponent<Button>();
        }

        myReward = MissionManager.Inst.GetRewardBoxType(Level);
        RewardImage.sprite = MissionManager.Inst.BoxSprites[(int)myReward];
        SetTexts(Level, Current, Target);
        // For example, 30 of 50 fills 0.6 and leaves the reward locked, while 50 of 50 fills 1 and
        // enables it.
        ProgressImage.fillAmount = (float)Current / (float)Target;

        CanReward = Current >= Target;

        SetImages(CanReward);

        if (CanReward)
        {
            // The pulse is restarted only while the row is active in the hierarchy.
            if (gameObject.activeInHierarchy)
            {
                RewardEnableSequence.Restart();
            }
        }
        else
        {
            // Resetting the scale keeps a pulse paused mid-grow from leaving the button enlarged.
            ButtonImage.transform.localScale = Vector3.one;
            RewardEnableSequence.Pause();
        }
    }

    public void DoClose()
    {
        RewardEnableSequence.Pause();
    }

    private void SetImages(bool RewardEnable)
    {
        ButtonImage.sprite = RewardEnable ? MissionManager.Inst.ButtonEnable : MissionManager.Inst.ButtonDisable;
        RewardText.color = RewardEnable ? Color.white : Color.gray;
        RewardImage.color = RewardEnable ? Color.white : Color.gray;
        // Disabling the Button component rather than the object keeps the greyed button visible
        // while ignoring clicks.
        RewardButton.enabled = RewardEnable;
    }

    private void SetTexts(int Level, int Current, int Target)
    {
        NameText.text = myMissionName;
        // Levels are zero-based, so level 0 shows LV.1.
        LevelText.text = string.Format(" LV.{0} ", Level + 1);
        ProgressText.text = string.Format("({0} / {1})", Current, Target);

        switch (myType)
        {
            case MissionType.PLAYER_LEVEL:
                // Each description inserts the target as rich text in a fixed colour at size 50; a
                // type with no case leaves the previous text in place.
                InfoText.text = string.Format("Level up until <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.BREAK_BLOCK_ALL:
                InfoText.text = string.Format("Destory Blocks <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.CLEARSTAGE:
                InfoText.text = string.Format("Clear Stage until <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.WEAPON_UPGRADE_ALL:
                InfoText.text = string.Format("Upgrade Swords <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.TORCH_UPGRADE:
                InfoText.text = string.Format("Upgrade Torchs <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.PET_UPGRADE_ALL:
                InfoText.text = string.Format("Upgrade Dudes <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.BOX_PURCHASE:
                InfoText.text = string.Format("Purchase Box <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.BOX_OPEN:
                InfoText.text = string.Format("Open Box <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.WATCH_ADS:
                InfoText.text = string.Format("Watch Video <color={0}><size=50>{1}</size></color>", "#FFDC4BFF", Target);
                break;

            case MissionType.PLAYTIME:
                InfoText.text = string.Format("Play game <color={0}><size=50>{1}</size></color> sec", "#FFDC4BFF", Target);
                break;
            default:
                break;
        }
    }

    public void GetReward()
    {
        TutorialManager.Inst.CheckClearTuto5(true);

        SoundManager.Inst.OnMissionReward();
        // myReward was chosen for the level passed to the last Reset, so it is granted before
        // MissionManager moves the mission on.
        DataManager.OnGetBox(myReward);
        MissionManager.Inst.DoLevelUp(myType);
    }
}
