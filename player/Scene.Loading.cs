/*
 * Builds the first scene in code. It makes a canvas holding the loading screen's logo, texts,
 * warning and two buttons, all handed to LoadingSceneManager. It then makes a row of manager
 * objects (game, data, sound, ads, in-app purchase, analytics), each an empty object given one
 * component. The sound manager also gets child audio sources and clip fields filled by Build.Clip
 * from names. Nothing is returned; the scene holds these objects once the method has run.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Scenes
    {
        /// <summary>The first scene: the loading screen, and the managers that live across scenes.</summary>
        public static void BuildLoading()
        {
            // The out value from Canvas is discarded; only the returned RectTransform is used, as
            // the parent of every loading-screen element below.
            RectTransform canvas = Canvas(out _);
            var loading = Build.Obj("LoadingSceneManager").Add<LoadingSceneManager>();
            loading.LogoImage = Build.Image("LogoImage", canvas, 340, 1100, 400, 400, "logo");
            loading.VersionText = Build.Text("VersionText", canvas, "", 40, 40);
            loading.LoadingText = Build.Text("LoadingText", canvas, "", 390, 500);
            loading.WarningText = Build.Text("WarningText", canvas, "Too much digging can be bad for your health.", 140, 300, 800);
            loading.WarningImage = Build.Image("WarningImage", canvas, 60, 300, 60, 60, "warning");
            loading.ButtonA = Build.Button("ButtonA", canvas);
            loading.ButtonB = Build.Button("ButtonB", canvas);
            // Both buttons are created and then switched off, so the loading screen starts with
            // neither showing; LoadingSceneManager keeps them in its ButtonA and ButtonB fields.
            loading.ButtonA.gameObject.SetActive(false);
            loading.ButtonB.gameObject.SetActive(false);

            Build.Obj("GameManager").Add<GameManager>();
            Build.Obj("DataManager").Add<DataManager>();

            // The SoundManager object gets its own AudioSource plus four child objects, each with
            // a separate source. These are kept in distinct fields, so damage, death, music and
            // gacha sounds each have a source of their own.
            GameObject sound = Build.Obj("SoundManager");
            sound.Add<AudioSource>();
            var sm = sound.Add<SoundManager>();
            sm.TakeDamageSource = Build.Obj("TakeDamageSource", sound.transform).Add<AudioSource>();
            sm.DieSource = Build.Obj("DieSource", sound.transform).Add<AudioSource>();
            sm.BGMSource = Build.Obj("BGMSource", sound.transform).Add<AudioSource>();
            sm.GachaSource = Build.Obj("GachaSource", sound.transform).Add<AudioSource>();
            sm.OnBuffClip = Build.Clip("OnBuff");
            sm.ButtonPressClip = Build.Clip("ButtonPress");
            sm.MissionClearClip = Build.Clip("MissionClear");
            sm.MissionRewardClip = Build.Clip("MissionReward");
            sm.LevelUpButton = Build.Clip("LevelUpButton");
            sm.RewardClip = Build.Clip("Reward");
            sm.UpgradeClip = Build.Clip("Upgrade");
            // Death and pet-spawn sounds are arrays of several clips rather than single clip
            // fields.
            sm.DieClip = new[] { Build.Clip("Die1"), Build.Clip("Die2"), Build.Clip("Die3") };
            // TakeDamage here and GachaTick below are the only clips built with a second argument.
            sm.TakeDamageClip = Build.Clip("TakeDamage", 0.1f);
            sm.StageClearClip = Build.Clip("StageClear");
            sm.MixSuccessClip = Build.Clip("MixSuccess");
            sm.EXPRewardPopupClip = Build.Clip("EXPRewardPopup");
            sm.TouchClip = Build.Clip("Touch");
            sm.TorchRewardClip = Build.Clip("TorchReward");
            sm.PetSpawnClips = new[] { Build.Clip("PetSpawn1"), Build.Clip("PetSpawn2") };
            sm.Gacha_Open = Build.Clip("GachaOpen");
            sm.Gacha_Tick = Build.Clip("GachaTick", 0.05f);
            sm.Gacha_Reward = Build.Clip("GachaReward");
            sm.NewSwordClip = Build.Clip("NewSword");
            sm.BuffEndClip = Build.Clip("BuffEnd");
            sm.BoosterClip = Build.Clip("Booster");
            sm.BombClip = Build.Clip("Bomb");
            sm.NovaClip = Build.Clip("Nova");
            sm.CriticalClip = Build.Clip("Critical");
            sm.NinjaClip = Build.Clip("Ninja");
            sm.SamuraiClip = Build.Clip("Samurai");
            sm.BabarianClip = Build.Clip("Babarian");
            sm.KingClip = Build.Clip("King");

            Build.Obj("ADSManager").Add<ADSManager>();
            Build.Obj("InappManager").Add<InappManager>();
            Build.Obj("UnityAnalyticsManager").Add<UnityAnalyticsManager>();
        }
    }
}
