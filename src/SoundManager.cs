/*
 * Plays the game's sound effects and background music from one object that outlives scene loads,
 * and keeps the player's mute choices across sessions. Effect methods call PlayOneShot on one of
 * four effect sources; damage, death and gacha sounds have their own sources so they can be
 * stopped without cutting the rest. Mute flags are read from ObscuredPrefs in Awake, applied to
 * the sources, and written back whenever a toggle flips. OnStartADS and OnADSFin work as a pair
 * around an ad, since only the first records the music position that the second restores.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Static handle to the surviving instance, set once in Awake.
    /// </summary>
    public static SoundManager Inst;
    [HideInInspector]
    public bool BGMmuted;
    [HideInInspector]
    public bool SFXmuted;
    /// <summary>
    /// Taken from this object's own AudioSource in Awake; it carries every effect that has no
    /// dedicated source.
    /// </summary>
    AudioSource DefaultAudioSource;
    public AudioSource TakeDamageSource;
    public AudioSource DieSource;
    public AudioSource BGMSource;
    public AudioSource GachaSource;

    [Header("Clips")]
    public AudioClip OnBuffClip;
    public AudioClip ButtonPressClip;
    public AudioClip MissionClearClip;
    public AudioClip MissionRewardClip;
    public AudioClip LevelUpButton;
    public AudioClip RewardClip;
    public AudioClip UpgradeClip;
    public AudioClip[] DieClip;
    public AudioClip TakeDamageClip;
    public AudioClip StageClearClip;
    public AudioClip MixSuccessClip;
    public AudioClip EXPRewardPopupClip;
    public AudioClip TouchClip;
    public AudioClip TorchRewardClip;
    public AudioClip[] PetSpawnClips;
    [Space(5f)]
    public AudioClip Gacha_Open;
    public AudioClip Gacha_Tick;
    public AudioClip Gacha_Reward;
    public AudioClip NewSwordClip;
    public AudioClip BuffEndClip;

    /// <summary>
    /// Music playback position in seconds, saved by OnStartADS for OnADSFin.
    /// </summary>
    float TempBGMPos;

    [Space(20f)]
    // Skills
    public AudioClip BoosterClip;
    public AudioClip BombClip;
    public AudioClip NovaClip;
    public AudioClip CriticalClip;
    public AudioClip NinjaClip;
    public AudioClip SamuraiClip;
    public AudioClip BabarianClip;
    public AudioClip KingClip;

    /// <summary>
    /// A second copy, from a later load of its scene, removes itself, so the first stays the
    /// instance that plays and mutes.
    /// </summary>
    void Awake() {
        if (Inst != null) { Destroy(gameObject); return; }
        Inst = this;
        DontDestroyOnLoad(this.gameObject);

        DefaultAudioSource = GetComponent<AudioSource>();
        // A missing key means the player never toggled, so both channels start unmuted.
        SFXmuted = ObscuredPrefs.HasKey("SFXmuted") ? ObscuredPrefs.GetBool("SFXmuted") : false;
        BGMmuted = ObscuredPrefs.HasKey("BGMmuted") ? ObscuredPrefs.GetBool("BGMmuted") : false;

        // Music and effects are muted separately: BGMmuted touches only the music source, SFXmuted
        // only the four effect sources.
        BGMSource.mute = BGMmuted;

        DefaultAudioSource.mute = SFXmuted;
        TakeDamageSource.mute = SFXmuted;
        DieSource.mute = SFXmuted;
        GachaSource.mute = SFXmuted;
    }

    /// <summary>Background Musics</summary>
    public void SetBGMMute() {
        // Flips rather than sets, so each call toggles music; the new state is saved at once so it
        // survives restarts.
        BGMmuted = !BGMmuted;
        BGMSource.mute = BGMmuted;
        ObscuredPrefs.SetBool("BGMmuted", BGMmuted);
    }

    /// <summary>Sound Effects</summary>
    public void SetMute() {
        // Flips the effect mute on all four effect sources together, keeping them in step, then
        // saves it.
        SFXmuted = !SFXmuted;
        DefaultAudioSource.mute = SFXmuted;
        TakeDamageSource.mute = SFXmuted;
        DieSource.mute = SFXmuted;
        GachaSource.mute = SFXmuted;
        ObscuredPrefs.SetBool("SFXmuted", SFXmuted);
    }

    public void OnStartADS() {
        // The position must be read before the source is disabled, because disabling an
        // AudioSource stops its playback.
        TempBGMPos = BGMSource.time;
        BGMSource.enabled = false;
        DefaultAudioSource.enabled = false;
        TakeDamageSource.enabled = false;
        DieSource.enabled = false;
        GachaSource.enabled = false;
    }
    public void OnADSFin() {
        BGMSource.enabled = true;
        // The saved position is applied after re-enabling the source, so music continues from
        // where the ad cut in rather than from the start.
        BGMSource.time = TempBGMPos;
        DefaultAudioSource.enabled = true;
        TakeDamageSource.enabled = true;
        DieSource.enabled = true;
        GachaSource.enabled = true;
    }

    public void OnGetTorch() { DefaultAudioSource.PlayOneShot(TouchClip, 1f); }
    public void OnTorchReward() { DefaultAudioSource.PlayOneShot(TorchRewardClip, 1f); }
    public void OnEXPRewardPopup() { DefaultAudioSource.PlayOneShot(EXPRewardPopupClip, 1f); }
    public void OnGetNewSword() { DefaultAudioSource.PlayOneShot(NewSwordClip, 1f); }
    public void OnDrinkBuffPotion() { DefaultAudioSource.PlayOneShot(OnBuffClip, 1f); }
    public void OnBuffEnd() { DefaultAudioSource.PlayOneShot(BuffEndClip, 1f); }
    public void OnMixSuccess() { DefaultAudioSource.PlayOneShot(MixSuccessClip, 1f); }
    public void OnButtonPress() { DefaultAudioSource.PlayOneShot(ButtonPressClip, 1f); }
    public void OnMissionClear() { DefaultAudioSource.PlayOneShot(MissionClearClip, 1f); }
    public void OnMissionReward() { DefaultAudioSource.PlayOneShot(MissionRewardClip, 1f); }
    public void OnUpgrade() { DefaultAudioSource.PlayOneShot(UpgradeClip, 1f); }
    public void OnReward() { DefaultAudioSource.PlayOneShot(RewardClip, 1f); }

    /// <summary>
    /// Played at three quarters volume.
    /// </summary>
    public void LevelUpButtonEnable() { DefaultAudioSource.PlayOneShot(LevelUpButton, 0.75f); }

    public void OnTakeDamage() {
        // Stopping the dedicated source first keeps one damage sound at a time instead of layering
        // repeated hits.
        if (TakeDamageSource.isPlaying) TakeDamageSource.Stop();
        TakeDamageSource.PlayOneShot(TakeDamageClip, 1f);
    }
    public void OnStageClear() { DefaultAudioSource.PlayOneShot(StageClearClip, 1f); }
    public void OnGachaOpen() { GachaSource.PlayOneShot(Gacha_Open, 1f); }
    /// <summary>
    /// Each tick cuts whatever the gacha source is still playing, including an open or reward
    /// sound, since all three share that source.
    /// </summary>
    public void OnGachaTick() {
        if (GachaSource.isPlaying) GachaSource.Stop();
        GachaSource.PlayOneShot(Gacha_Tick, 1f);
    }
    public void OnGachaReward() { GachaSource.PlayOneShot(Gacha_Reward, 1f); }
    public void OnDie() {
        if (DieSource.isPlaying) DieSource.Stop();
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can
        // come up; the array needs at least one clip.
        DieSource.PlayOneShot(DieClip[Random.Range(0, DieClip.Length)], 1f);
    }
    public void OnPetSpawned() {
        // Picks a random spawn clip the same way, at half volume.
        DefaultAudioSource.PlayOneShot(PetSpawnClips[Random.Range(0, PetSpawnClips.Length)], 0.5f);
    }

    #region [ Skill clips ]
    /// <summary>
    /// All skill sounds share a volume of 0.35; a type without a case plays nothing.
    /// </summary>
    public void OnDoSkills(PetSkillType type) {
        float volume = 0.35f;
        switch (type) {
            case PetSkillType.BOOSTER:
                DefaultAudioSource.PlayOneShot(BoosterClip, volume);
                break;
            case PetSkillType.BOMB:
                DefaultAudioSource.PlayOneShot(BombClip, volume);
                break;
            case PetSkillType.NOVA:
                DefaultAudioSource.PlayOneShot(NovaClip, volume);
                break;
            case PetSkillType.CRITICAL:
                DefaultAudioSource.PlayOneShot(CriticalClip, volume);
                break;
            case PetSkillType.NINJA:
                DefaultAudioSource.PlayOneShot(NinjaClip, volume);
                break;
            case PetSkillType.SAMURAI:
                DefaultAudioSource.PlayOneShot(SamuraiClip, volume);
                break;
            case PetSkillType.BABARIAN_TORNADO:
                DefaultAudioSource.PlayOneShot(BabarianClip, volume);
                break;
            case PetSkillType.KING:
                DefaultAudioSource.PlayOneShot(KingClip, volume);
                break;
            default:
                break;
        }
    }
    void PlaySkillShot(AudioClip clip, float volume) { DefaultAudioSource.PlayOneShot(clip, volume); }

    #endregion
}
