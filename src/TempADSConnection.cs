/*
 * Holds inspector references for ad-related UI: potion and ad columns, a free EXP button, buff
 * images and left-time texts for three colours; no logic.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 메인 골드 버프
/// 
/// 메인 펫 버프
/// </summary>
public class TempADSConnection : MonoBehaviour
{
    public MainPotionColumns MainPotionColumn;
    public MainADSColumn FreePotionColumn;
    public MainADSColumn FreePotion3Column;

    public MainADSColumn RedColumn;
    public MainADSColumn GreenColumn;
    public MainADSColumn YellowColumn;

    [Space(20)]
    public Transform FreeEXPButton;

    public Image PetBuffImage;

    public Image DamageBuffImage, GoldBuffImage;

    public Text RedLeftTimeText, GreenLeftTimeText, YellowLeftTimeText;
}
