/*
 * Computes an offline reward from the time between the stored quit moment and this Start, shows it
 * in a panel, and pays it out through LevelManager. OnApplicationQuit stores the quit time in
 * ObscuredPrefs, and DoSetReward reads it back on the next run. DoReward, or the ad path through
 * DoRewardX3 and Reward_Callback, pays SavedReward and hides the panel.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

public class DailyRewardManager : MonoBehaviour
{
    public static DailyRewardManager Inst;

    DateTime CurrentDate;
    DateTime OnQuitDate;

    ObscuredLong SavedReward;
    /// <summary>
    /// ObscuredPrefs key for the quit time, stored as the string form of DateTime.ToBinary.
    /// </summary>
    private string SavedTime = "SavedTime";

    public Transform RewardPanel;
    public RectTransform RewardPanelBox;
    public Image BGImage;
    public Text RewardCostText;

    public static bool RewardPanelIsOn = false;
    private void Awake()
    {
        Inst = this;
    }

    private void Start()
    {
        DoSetReward();
    }

    void DoSetReward()
    {
        if (ObscuredPrefs.HasKey(SavedTime))
        {
            CurrentDate = System.DateTime.Now;
            long tempQuitTime = System.Convert.ToInt64(ObscuredPrefs.GetString(SavedTime));
            DateTime quitTime = System.DateTime.FromBinary(tempQuitTime);

            TimeSpan sinceQuit = CurrentDate.Subtract(quitTime);

            // TotalMinutes is clamped to int.MaxValue before the cast. A stored time later than
            // now gives negative minutes, which falls under the 5-minute threshold and shows no
            // panel.
            int minutes = (int)Math.Min(sinceQuit.TotalMinutes, int.MaxValue);
            if(minutes<5)
            {
                SetRewardPanel(false);
                return;
            }

            // Example: USER_LEVEL 2 gives level 3, which pays 6000 per minute with a cap of
            // 300000. Ten minutes pays 60000, while 100 minutes would be 600000 and is capped to
            // 300000.
            int currentLevel = LevelManager.Inst.USER_LEVEL + 1;
            int rewardPerMinute = currentLevel * 2000;

            long rewardTemp = (long)minutes * rewardPerMinute;
            int maxreward = currentLevel * 100000;

            if (rewardTemp > maxreward) rewardTemp = maxreward;
            
            SavedReward = rewardTemp;
            SetRewardPanel(true);
        }
        else
        {
            Debug.Log("No Data");
            SetRewardPanel(false);
        }
    }

    void SetRewardPanel(bool tru)
    {
        RewardPanel.gameObject.SetActive(tru);
        if (tru)
        {
            RewardCostText.text = GameManager.parseInt(SavedReward);
            // Running tweens are killed, and the start scales and clear background are reset, so
            // every opening replays the pop-in from the same state.
            RewardCostText.transform.DOKill(false);
            RewardPanelBox.DOKill(false);
            BGImage.DOKill(false);
            BGImage.color = Color.clear;
            RewardCostText.transform.localScale = Vector3.one * 0.5f;
            RewardPanelBox.localScale = Vector3.one * 0.8f;
            RewardCostText.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.2f).SetEase(Ease.OutQuad);
            RewardPanelBox.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce);
            BGImage.DOFade(0.5f, 0.5f);
        }
    }

    public void OnApplicationQuit()
    {
        ObscuredPrefs.SetString(SavedTime, System.DateTime.Now.ToBinary().ToString());
    }

    public void DoReward()
    {
        LevelManager.Inst.SpawnDailyRewardCoin(false, SavedReward);

        SoundManager.Inst.OnReward();
        SetRewardPanel(false);
    }

    public void DoRewardX3()
    {
        ADSManager.Inst.ShowVideo(VideoCallbackType.DAILY);
    }

    public void Reward_Callback()
    {
        MissionManager.Inst.DoMission(MissionType.WATCH_ADS);

        // Same payout call as DoReward but with true as the first argument, made after the
        // WATCH_ADS mission is recorded.
        LevelManager.Inst.SpawnDailyRewardCoin(true, SavedReward);
        SoundManager.Inst.OnReward();
        SetRewardPanel(false);
    }
}
