/*
 * Keeps one persistent object that reports ad views, mission clears and a purchase to Unity
 * Analytics. Awake destroys any later duplicate and keeps the first alive with DontDestroyOnLoad,
 * so Inst stays valid across scene loads. Each report turns an enum value into a fixed event name
 * and sends it right away.
 */
using UnityEngine;

public class UnityAnalyticsManager : MonoBehaviour
{
    public static UnityAnalyticsManager Inst;

    private void Awake()
    {
        // A second copy, such as one loaded again with its scene, destroys itself before it can
        // replace Inst.
        if (Inst != null) { Destroy(gameObject); return; }
        Inst = this;
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// 광고 분석
    /// </summary>
    public void SendShowVideoEvent(VideoCallbackType type)
    {
        string config = string.Empty;

        // Each listed video type maps to its own event name.
        switch (type)
        {
            case VideoCallbackType.LEVELUP_DOUBLE:
                config = "ADS_레벨업";
                break;
            case VideoCallbackType.DAILY:
                config = "ADS_재접속 보상";
                break;
            case VideoCallbackType.EXP_REWARD:
                config = "ADS_경험치";
                break;
            case VideoCallbackType.GACHA_ONEMORE:
                config = "ADS_박스 한번더";
                break;

            case VideoCallbackType.POTION_ONE:
                config = "ADS_포션";
                break;

            case VideoCallbackType.POTION_TRIPLE:
                config = "ADS_포션3";
                break;
        }

        // The event is sent with its name alone and no parameter dictionary.
        UnityEngine.Analytics.Analytics.CustomEvent(config);
    }

    public void OnClearMission(MissionType type, int lev)
    {
        string config = string.Empty;

        // Only the mission type decides the event name; the level travels separately.
        switch (type)
        {
            case MissionType.PLAYER_LEVEL:
                config = "레벨업 미션";
                break;

            case MissionType.BREAK_BLOCK_ALL:
                config = "블록깨기 미션";
                break;

            case MissionType.CLEARSTAGE:
                config = "스테이지 클리어 미션";
                break;

            case MissionType.WEAPON_UPGRADE_ALL:
                config = "무기업글 미션";
                break;

            case MissionType.TORCH_UPGRADE:
                config = "횃불 업글 미션";
                break;

            case MissionType.PET_UPGRADE_ALL:
                config = "펫 업글 미션";
                break;

            case MissionType.BOX_PURCHASE:
                config = "박스 광물 구매 미션";
                break;

            case MissionType.BOX_OPEN:
                config = "박스까기 미션";
                break;

            case MissionType.WATCH_ADS:
                config = "광고시청 미션";
                break;

            case MissionType.PLAYTIME:
                config = "플레이타임 미션";
                break;
        }

        // Passes lev as the event data, with version 1 and an empty prefix.
        UnityEngine.Analytics.Analytics.SendEvent(config, lev, 1, string.Empty);
    }

    public void OnPurchase()
    {        
        // Reports the one product's fixed price, 3.99 in US dollars, on every call.
        UnityEngine.Analytics.Analytics.Transaction("com.example.digdigdig", 3.99m, "USD", null, null);
    }
}
