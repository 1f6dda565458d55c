/*
 * Inspector-filled stage data: per-stage name, big block type and sprites, plus architecture and
 * three sets of block frame transforms; no logic.
 */
using UnityEngine;

[System.Serializable]
public class StageInformation
{
    [Space(10)]
    public string StageName;
    public BigBlockTypes myBigBlockType;

    [Space(10)]
    public Sprite BlockSprites, BlockSpritesTop;
}

public class StageDataBox : MonoBehaviour
{
    public StageInformation[] BlocksLevelInfos;

    public Transform StageArchiOnStart;
    public Transform StageArchitectures;

    [Space(10)]
    public Transform[] BlockFramesFirst;
    public Transform[] BlockFramesSecond;
    public Transform[] BlockFramesLast;
}
