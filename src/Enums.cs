/*
 * Holds shared constants. These include numeric layer indices compared against GameObject.layer in
 * collision checks, such as LAYER_GROUND in BreakPiece, along with tuning values and material, box
 * and shop indices.
 */
using UnityEngine;

public class Enums : MonoBehaviour
{
    public const float MainPanelAnimationDurationTime = 0.03f;
    public const int RateUsPopupLevel = 17;

    public const float MaxSpeed = 5.0f;
    public const float CenterOfX = 5.0f;

    #region Layer Names

    /// <summary>
    /// These numbers must equal the layer indices set in the project's layer settings, or the layer
    /// comparisons never match.
    /// </summary>
    public const int LAYER_PLAYER = 8;
    public const int LAYER_MISSILE = 9;
    public const int LAYER_ENEMY = 10;
    public const int LAYER_GROUND = 11;
    public const int LAYER_LEFTWALL = 12;
    public const int LAYER_RIGHTWALL = 13;
    public const int LAYER_COIN = 16;
    public const int LAYER_BONUSOBJECT = 17;
    public const int LAYER_REWARDWALL = 18;
    public const int LAYER_REWARDCOIN = 20;

    public const int COIN_MAX_LEVEL = 19;
    #endregion

    public const int COIN_INDEX_NUM = 0;
    public const int MAT_UPGRADE_INDEX = 0;
    public const int SHOP_INDEX_NUM = 3;

    public const int MAT_BOX_WOOD = 9;
    public const int MAT_BOX_IRON = 10;
    public const int MAT_BOX_SILVER = 11;
    public const int MAT_BOX_GOLD = 12;
    public const int MAT_BOX_ALL_COUNT = 4;
    public const int MAT_ALL_COUNT = 9;

    /// <summary>
    /// Unlike the numeric layers above, this one is referenced by name.
    /// </summary>
    public const string PETS_LAYERNAME = "Pets";
}
