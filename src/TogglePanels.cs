/*
 * Shows a panel snapped to its anchored origin and hides it by deactivating it; the RectTransform
 * is cached in Awake.
 */
using UnityEngine;

public class TogglePanels : MonoBehaviour
{
    private RectTransform myRect;

    public TogglePanelTypes myType;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// The position is reset before activation, so the panel appears at its anchor whatever offset
    /// it was left at.
    /// </summary>
    public void SetOn()
    {
        myRect.anchoredPosition = Vector2.zero;
        gameObject.SetActive(true);
    }

    public void SetOff()
    {
        gameObject.SetActive(false);
    }

    public RectTransform GetMyRect()
    {
        return myRect;
    }

}
