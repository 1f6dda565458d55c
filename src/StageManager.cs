/*
 * Runs the stage loop of the main scene: choosing the stage's level data, spawning the
 * architecture and block group, watching for the stage to be cleared and moving on. GameManager's
 * static events drive it: joining the main scene restores the saved highest stage, and stage
 * success waits a short delay, advances the stage and spawns the next architecture. Each spawn
 * slides the camera down to the new architecture, then GetSetPositions snaps camera and objects
 * back near the origin without a visible jump. GameManager.isWating is set at each transition and
 * cleared here only when the camera tween ends, which keeps Update from raising success twice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EZ_Pooling;
using DG.Tweening;

public class StageManager : MonoBehaviour {

    public static StageManager Inst;
    public Transform BlockGroupObject;
    [HideInInspector]
    public int CurrentStage;
    [HideInInspector]
    public StageArchitecture CurrentArchitecture;
    public BlockHead CurrentSpawnedBlockHead;
    public Transform MainCamera;
    [Header("Stages")]
    public StageDataBox dataBox;
    [HideInInspector]
    public StageInformation CurrentInformation;
    [Header("UI")]
    public Text StageText;
    public Text Minimap_CurrentText;
    public Text Minimap_TargetText;
    public Image Minimap_Image;
    string CurrentStageName;

    /// <summary>
    /// Seconds between the clear sound and advancing the stage.
    /// </summary>
    public const float StageClearDelay = 0.475f;

    public RectTransform MinimapCurrentRect;
    public RectTransform MeetImage;
    public RectTransform PlayerImage;

    [Header("ETC")]
    public LayerMask EnemyLayerMask;
    public LayerMask GroundLayerMask;
    public LayerMask StaffsLayerMask;

    int DefaultBlockHP = 3;
    [HideInInspector]
    public int NextStageInvideCount = 100;

    /// <summary>
    /// Holds the three block-frame arrays from the data box in order, indexed by the difficulty
    /// tier GetBlockByStage picks.
    /// </summary>
    private List<Transform[]> BlockFramesList = new List<Transform[]>();

    /// <summary>
    /// World Y the camera returns to after each spawn; it is also the gap kept between camera and
    /// new architecture during the move.
    /// </summary>
    float CamDefaultY = 2.25f;
    Vector3 StageArtiDefaultPos = new Vector3(5, 5, 0);
    /// <summary>
    /// New architectures appear this far below, and the camera travels down to them.
    /// </summary>
    Vector3 StageArtiSpawnPos = new Vector3(5, -22, 0);
    float AnimationTime = 1.0f;
    float AnimationTimeOnStart = 2.0f;

    [Header("Minimaps")]
    float MinimapLength = 960;
    /// <summary>
    /// Overwritten in Awake; with the default divisor 100, 960 / 100 gives 9.6 minimap units per
    /// stage.
    /// </summary>
    float Piece = 66;

    void Awake() {
        Piece = MinimapLength / NextStageInvideCount;
        // Falls back to a scene object found by name when no data box was assigned.
        if(dataBox == null) dataBox = GameObject.Find("___StageDataBox").GetComponent<StageDataBox>();
        BlockFramesList.Add(dataBox.BlockFramesFirst);
        BlockFramesList.Add(dataBox.BlockFramesSecond);
        BlockFramesList.Add(dataBox.BlockFramesLast);

        Inst = this;
        // Hard-codes the enemy and ground layers, overriding whatever the inspector held; the staff
        // mask is both combined.
        EnemyLayerMask = 1 << Enums.LAYER_ENEMY;
        GroundLayerMask = 1 << Enums.LAYER_GROUND;
        StaffsLayerMask = (1 << Enums.LAYER_ENEMY) | (1 << Enums.LAYER_GROUND);

        // Handlers subscribe here and unsubscribe in OnDestroy.
        GameManager.OnStageSuccess += OnStageSuccess;
        GameManager.OnJoinMain += OnJoinMain;
        GameManager.OnAddTorch += OnAddTorch;
    }

    // The events are static and outlive this scene, so they must let go of it.
    void OnDestroy() {
        GameManager.OnStageSuccess -= OnStageSuccess;
        GameManager.OnJoinMain -= OnJoinMain;
        GameManager.OnAddTorch -= OnAddTorch;
    }

    // 메인씬으로 왔을 때
    void OnJoinMain() {

        // Emptying the bag makes GetBlockByStage refill it on its next pick.
        NoRepeatList.Clear();
        // Resumes from the saved highest stage; SetCurrentStage also saves it again and refreshes
        // the text and minimap.
        SetCurrentStage(DataManager.MaxStage);

        // Holds Update off until the opening camera move completes.
        GameManager.isWating = true;

        SpawnStageArtitectureOnStart();

        // Snaps to -6 with a zero-length tween, then bobs between -6 and 6 with a two-second yoyo
        // that repeats forever.
        MeetImage.DOAnchorPosY(-6, 0);
        MeetImage.DOAnchorPosY(6, 2.0f).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    void OnStageSuccess() {
        // Set at once so Update, which still sees an empty block group, cannot raise success again
        // during the delay and the camera move.
        GameManager.isWating = true;
        SoundManager.Inst.OnStageClear();

        // The false argument makes the delay follow Time.timeScale.
        DOVirtual.DelayedCall(StageClearDelay, () => {
            CurrentStage += 1;
            SetCurrentStage(CurrentStage);
            SpawnStageArtitecture();
            StageTextAnimation();
        }, false);
    }

    void OnAddTorch() { CurrentArchitecture.SetTorches(); }

    void Update() {
        // Waiting covers startup and every transition, when the block head may be absent or
        // already empty.
        if (GameManager.isWating) return;
        // A count of zero or below on the current block head means the stage is cleared.
        if (GetEnemyCount() <= 0) {
            GameManager.OnStageSuccess();
        }
    }

    void SpawnStageArtitectureOnStart() {
        // The opening architecture sits at the default position and animates out while the first
        // real one animates in below.
        StageArchitecture StartObject = EZ_PoolManager.Spawn(SpawnArchiOnStart(), StageArtiDefaultPos, Quaternion.Euler(0, 0, 0)).GetComponent<StageArchitecture>();
        StartObject.DoDespawn(AnimationTimeOnStart);
        CurrentArchitecture = EZ_PoolManager.Spawn(GetArchiTransform(), StageArtiSpawnPos, Quaternion.Euler(0, 0, 0)).GetComponent<StageArchitecture>();
        CurrentArchitecture.DoSpawn(AnimationTimeOnStart);
        SpawnNextStageBlock();
        // The camera ends at -22 - 2.25 = -24.25; the opening object is despawned only when this
        // move completes, so it stays visible while it scrolls away.
        MainCamera.DOMoveY(StageArtiSpawnPos.y - CamDefaultY, AnimationTimeOnStart).SetEase(Ease.InOutSine)
            .OnComplete(()=> {
                GameManager.SetDespawn(StartObject.transform);
                GameManager.isWating = false;
                GetSetPositions();
            });
    }

    void SpawnStageArtitecture() {
        // Stays null on the first spawn; otherwise it keeps the old architecture so it can animate
        // out now and be despawned once the camera arrives.
        StageArchitecture SavedObj = null;
        if(CurrentArchitecture != null) {
            SavedObj = CurrentArchitecture;
            SavedObj.DoDespawn(AnimationTime);
        }

        CurrentArchitecture = EZ_PoolManager.Spawn(GetArchiTransform(), StageArtiSpawnPos, Quaternion.Euler(0, 0, 0)).GetComponent<StageArchitecture>();
        CurrentArchitecture.DoSpawn(AnimationTime);
        SpawnNextStageBlock();
        // Uses the shorter AnimationTime and OutQuad, unlike the two-second opening move.
        MainCamera.DOMoveY(StageArtiSpawnPos.y - CamDefaultY, AnimationTime).SetEase(Ease.OutQuad)
            .OnComplete(()=> {
                if(SavedObj != null) GameManager.SetDespawn(SavedObj.myTransform);
                GameManager.isWating = false;
                GetSetPositions();
            });
    }

    /// <summary>
    /// Moves the camera back to its resting Y while keeping everything where it was on screen:
    /// viewport positions of the architecture, block head, each block and the pets are captured
    /// first, the camera is reset, then each object is placed at the world point of its old
    /// viewport position. Capturing has to come before the camera moves, or the positions would be
    /// read from the reset view.
    /// </summary>
    void GetSetPositions() {

        Vector3 arc_viewPort = GameManager.MainCamera.WorldToViewportPoint(CurrentArchitecture.myTransform.position);
        Vector3 bh_viewPort = GameManager.MainCamera.WorldToViewportPoint(CurrentSpawnedBlockHead.myTransform.position);
        Vector3[] block_viewPorts = new Vector3[CurrentSpawnedBlockHead.BlockList.Count];
        Vector3[] pets_ViewPorts = PetManager.Inst.SavedPetViewPorts();

        for (int i = 0; i < block_viewPorts.Length; i++) {
            Vector3 BlockWorldPosition = (CurrentSpawnedBlockHead.BlockList[i].GetMyPosition());
            block_viewPorts[i] = GameManager.MainCamera.WorldToViewportPoint(BlockWorldPosition); 
        }

        MainCamera.position = new Vector3(MainCamera.position.x, CamDefaultY, -10);
        // Pets are repositioned by PetManager from the viewport positions it returned above.
        PetManager.Inst.ResetByViewPortAfter(pets_ViewPorts);

        CurrentArchitecture.myTransform.position = GameManager.MainCamera.ViewportToWorldPoint(arc_viewPort);
        CurrentSpawnedBlockHead.myTransform.position = GameManager.MainCamera.ViewportToWorldPoint(bh_viewPort);
        for (int i = 0; i < block_viewPorts.Length; i++) {
            CurrentSpawnedBlockHead.BlockList[i].myTransform.position = GameManager.MainCamera.ViewportToWorldPoint(block_viewPorts[i]);
        }
    }

    void SetMinimap(int index) {
        // Position within the current segment: CurrentStage 41 (shown as 42) gives 42 and an X of
        // 9.6 × 42 = 403.2; CurrentStage 99 gives 0, so the marker goes back to the start when the
        // segment target is reached.
        int currentLocal = (CurrentStage + 1) % NextStageInvideCount;

        Minimap_CurrentText.text = string.Format("{0}", CurrentStage + 1);

        // The target label is always a multiple of NextStageInvideCount, one step past the segment
        // index returnInvideIndex gives.
        int targetStage = (GameManager.returnInvideIndex(CurrentStage + 1,NextStageInvideCount) + 1) * NextStageInvideCount;
        Minimap_TargetText.text = string.Format("{0}", targetStage);

        float CurrentStagePoint = Piece * currentLocal;

        // Killing the running tween first lets rapid stage changes retarget the marker instead of
        // stacking moves.
        MinimapCurrentRect.DOKill();
        MinimapCurrentRect.DOAnchorPosX(CurrentStagePoint, 0.3f).SetEase(Ease.Linear);

        // Shows the top sprite of the level entry SetCurrentStage passes, which is the one after
        // the current entry.
        Minimap_Image.sprite = dataBox.BlocksLevelInfos[index].BlockSpritesTop;
        Minimap_Image.SetNativeSize();
    }

    void SpawnNextStageBlock() {
        // The previous block group is returned to the pool before its replacement spawns.
        if(CurrentSpawnedBlockHead != null) GameManager.SetDespawn(CurrentSpawnedBlockHead.transform);
        // One unit above where the architecture spawns: (5, -21).
        Vector2 spawnPos = new Vector2(5, StageArtiSpawnPos.y + 1);
        BlockHead CurrentBlockHead = EZ_PoolManager.Spawn(GetBlockByStage(), spawnPos, Quaternion.Euler(0, 0, 0)).GetComponent<BlockHead>();
        int HP = GetBlockHP(CurrentStage);
        CurrentSpawnedBlockHead = CurrentBlockHead;
        CurrentBlockHead.Initilize(HP, CurrentInformation);
    }

    /// <summary>
    /// HP = (s + 1) × 3 × (1 + B) × (A + 1), where s is the stage index, A the returnInvideIndex
    /// result for 150 and B the one for 5; for CurrentStage 9 with A = 0 and B = 1 that is 30 × 2 ×
    /// 1 = 60.
    /// </summary>
    int GetBlockHP(int CurrentStage) {
        int StageInvidual = (CurrentStage + 1) * DefaultBlockHP;
        int InviValue = GameManager.returnInvideIndex(CurrentStage, 150) + 1;
        int AddValue = StageInvidual * GameManager.returnInvideIndex(CurrentStage, 5);

        return ((StageInvidual + AddValue) * InviValue);
    }

    void SetCurrentStage(int index) {
        CurrentStage = index;
        // The level data index wraps around when stages outrun the array, so level entries repeat.
        int levelIndex = GameManager.returnInvideIndex(CurrentStage + 1, NextStageInvideCount);
        if(levelIndex >= dataBox.BlocksLevelInfos.Length) {
            levelIndex %= dataBox.BlocksLevelInfos.Length;
        }
        CurrentInformation = dataBox.BlocksLevelInfos[levelIndex];
        // The minimap gets the following entry, wrapping to 0 after the last.
        SetMinimap((levelIndex + 1) % dataBox.BlocksLevelInfos.Length);
        // Saved on every stage change, including the restore on joining main.
        DataManager.SaveMaxStage(CurrentStage);
        SetStageText();
    }

    void SetStageText() {
        StageText.text = string.Format("DIG-DIG-DIG\nSTAGE {0}", CurrentStage + 1);
    }

    void StageTextAnimation() {
        StageText.transform.DOKill();
        // Resets scale after killing any unfinished pulse so repeated clears start from 1.
        StageText.transform.localScale = Vector3.one;
        // Grows to 1.2 in 0.3 s and shrinks back: two yoyo loops make one 0.6 s pulse.
        StageText.transform.DOScale(Vector3.one * 1.2f, 0.3f).SetLoops(2, LoopType.Yoyo);
    }

    int GetStageIndex() {
        return CurrentStage;
    }

    int GetEnemyCount() {
        return CurrentSpawnedBlockHead.GetBlockCount();
    }

    public Transform GetBlockGroupObject() {
        return BlockGroupObject;
    }

    public Transform SpawnArchiOnStart() {
        return dataBox.StageArchiOnStart;
    }

    public Transform GetArchiTransform() {
        return dataBox.StageArchitectures;
    }

    /// <summary>
    /// Bag of remaining block frames for the current tier; each pick removes one, so no frame
    /// repeats until all are used.
    /// </summary>
    List<Transform> NoRepeatList = new List<Transform>();
    /// <summary>
    /// Tier of the last pick; -1 forces the first pick to fill the bag.
    /// </summary>
    int LastSavedIndex = -1;

    Transform GetBlockByStage() {
        int lev = 0;
        int stage = (CurrentStage + 1);
        // Tiers by displayed stage: 1 to 49 is tier 0, 50 to 149 tier 1, 150 and up tier 2.
        if (stage < 50) {
            lev = 0;
        }
        else if (stage >= 50 && stage < 150) {
            lev = 1;
        }
        else {
            lev = 2;
        }

        // A tier change throws away what is left and refills with the new tier's frames; within a
        // tier the bag refills only when empty. With three frames, three stages draw each one once
        // in random order before any repeats.
        if(LastSavedIndex != lev) {
            NoRepeatList.Clear();
            NoRepeatList.AddRange(BlockFramesList[lev]);
        } else {
            if (NoRepeatList.Count.Equals(0)) NoRepeatList.AddRange(BlockFramesList[lev]);
        }
        LastSavedIndex = lev;

        int rand = Random.Range(0, NoRepeatList.Count);
        Transform block = NoRepeatList[rand];
        NoRepeatList.Remove(NoRepeatList[rand]);
        return block;
    }
}
