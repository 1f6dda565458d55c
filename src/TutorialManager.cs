/*
 * Tracks which of five tutorial steps the player has finished, keeping each as a bool in
 * ObscuredPrefs and showing or hiding the hint objects for steps two to five. Awake loads the
 * flags, with a missing key read as false, and Start hides all four hint objects. UI code then
 * calls the CheckClearTuto methods: true shows a step's hint while that step is unfinished, and
 * false hides the hint and marks the step finished for good. The swipe step has no hint object and
 * is only cleared through ClearSwipeTutorial. UIManager reaches this object through the static
 * Inst that Awake assigns.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Inst;

    // 메인 튜토리얼들
    [Header("Main Tutorial")]
    public Transform Tutorial_2;
    public Transform Tutorial_3;
    public Transform Tutorial_4;
    public Transform Tutorial_5;

    public bool Clear_MainSwipe;
    public bool Clear_Upgrade;
    public bool Clear_LevelUp;
    public bool Clear_Mission;
    public bool Clear_Box;

	/// <summary>
	/// These strings are the prefs keys under which each step's flag is saved, so renaming one
	/// makes that step read as unfinished on existing installs.
	/// </summary>
	string Tuto_1_MainSwipe = "Tuto_1_MainSwipe";
	string Tuto_2_Upgrade = "Tuto_2_Upgrade";
    string Tuto_3_LevelUp = "Tuto_3_LevelUp";
    string Tuto_4_Mission = "Tuto_4_Mission";
	string Tuto_5_Box = "Tuto_5_Box";


    private void Awake()
    {
        Inst = this;


		// The HasKey guard makes a fresh install read every step as unfinished.
		Clear_MainSwipe = ObscuredPrefs.HasKey(Tuto_1_MainSwipe) ? ObscuredPrefs.GetBool(Tuto_1_MainSwipe) : false;
		Clear_Upgrade = ObscuredPrefs.HasKey(Tuto_2_Upgrade) ? ObscuredPrefs.GetBool(Tuto_2_Upgrade) : false;
		Clear_LevelUp = ObscuredPrefs.HasKey(Tuto_3_LevelUp) ? ObscuredPrefs.GetBool(Tuto_3_LevelUp) : false;
		Clear_Mission = ObscuredPrefs.HasKey(Tuto_4_Mission) ? ObscuredPrefs.GetBool(Tuto_4_Mission) : false;
		Clear_Box = ObscuredPrefs.HasKey(Tuto_5_Box) ? ObscuredPrefs.GetBool(Tuto_5_Box) : false;
    }

    private void Start()
    {
        // Every hint starts hidden and only appears when a CheckClearTuto call passes true.
        SetTuto_2_Object(false);
        SetTuto_3_Object(false);
        SetTuto_4_Object(false);
        SetTuto_5_Object(false);
    }

    private void SetTuto_2_Object(bool tru)
    {
        Tutorial_2.gameObject.SetActive(tru);
    }

    private void SetTuto_3_Object(bool tru)
    {
        Tutorial_3.gameObject.SetActive(tru);
    }

    private void SetTuto_4_Object(bool tru)
    {
        Tutorial_4.gameObject.SetActive(tru);
    }

    private void SetTuto_5_Object(bool tru)
    {
        Tutorial_5.gameObject.SetActive(tru);
    }

    // Tuto_1_임시복구 , 처음 맵 터치했을때 찾기
    public void ClearSwipeTutorial()
    {
        // The flag is written to prefs at once, so the step stays cleared after a restart.
        Clear_MainSwipe = true;
		ObscuredPrefs.SetBool(Tuto_1_MainSwipe, Clear_MainSwipe);
    }

    // Tuto_2_무기업글
    void ClearUpgradeTutorial()
    {
        Clear_Upgrade = true;
		ObscuredPrefs.SetBool(Tuto_2_Upgrade, Clear_Upgrade);
    }

    void ClearLevelUpTutorial()
    {
        Clear_LevelUp = true;
		ObscuredPrefs.SetBool(Tuto_3_LevelUp, Clear_LevelUp);
    }

    void ClearMissionTutorial()
    {
        Clear_Mission = true;
		ObscuredPrefs.SetBool(Tuto_4_Mission, Clear_Mission);
    }

    void ClearBoxTutorial()
    {
        Clear_Box = true;
		ObscuredPrefs.SetBool(Tuto_5_Box, Clear_Box);
    }

    // 무기 클리어되었는지
    public void CheckClearTuto2(bool tru)
    {
        // True asks to show the hint and false means the step was done; once Clear_Upgrade is set,
        // both branches do nothing.
        if (tru)
        {
            if (Clear_Upgrade.Equals(false))
            {
                // The upgrade hint only shows while the weapon panel is current;
                // UIManager.SetTogglePanel calls this with false whenever any other panel opens,
                // which finishes this step.
                if (UIManager.Inst.GetCurrentToggle().Equals(TogglePanelTypes.WEAPON))
                {
                    SetTuto_2_Object(true);
                }
            }
        }
        else
        {
            if (Clear_Upgrade.Equals(false))
            {
                SetTuto_2_Object(false);
                ClearUpgradeTutorial();
            }
        }
    }

    /// <summary>
    /// Uses the same show-or-finish pattern as CheckClearTuto2, without the panel condition.
    /// </summary>
    public void CheckClearTuto3(bool tru)
    {
        if (tru)
        {
            if (Clear_LevelUp.Equals(false))
            {
                SetTuto_3_Object(true);
            }
        }
        else
        {
            if (Clear_LevelUp.Equals(false))
            {
                SetTuto_3_Object(false);
                ClearLevelUpTutorial();
            }
        }
    }

    /// <summary>
    /// Same pattern, driven by the mission step flag.
    /// </summary>
    public void CheckClearTuto4(bool tru)
    {
        if (tru)
        {
            if (Clear_Mission.Equals(false))
            {
                SetTuto_4_Object(true);
            }
        }
        else
        {
            if (Clear_Mission.Equals(false))
            {
                SetTuto_4_Object(false);
                ClearMissionTutorial();
            }
        }
    }

    /// <summary>
    /// Same pattern, driven by the box step flag.
    /// </summary>
    public void CheckClearTuto5(bool tru)
    {
        if (tru)
        {
            if (Clear_Box.Equals(false))
            {
                SetTuto_5_Object(true);
            }
        }
        else
        {
            if (Clear_Box.Equals(false))
            {
                SetTuto_5_Object(false);
                ClearBoxTutorial();
            }
        }
    }
}
