/*
 * Holds colors set in the inspector for toggles, buttons, unused materials and energy balls,
 * shared through the static Inst assigned in Awake.
 */
using UnityEngine;

public class ColorSaver : MonoBehaviour
{
    public static ColorSaver Inst;

	public Color WhiteClear;

    [Header("UI")]
    public Color ToggleEnableColor;
    public Color ToggleDisableColor;
    public Color HomeButtonEnableColor;

    [Header("MixTap")]
    public Color MatNoneUse;
    [Header("ETC")]
    public Color[] EnergyBallColorPack;

    private void Awake()
    {
        Inst = this;
    }
 }
