/*
 * Holds inspector references for the no-ads purchase panel, its images, rects and button.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 인앱 연결용
/// </summary>
public class TempInappConnection : MonoBehaviour
{
    public Transform NoADSPanel;

    public Image BackGroundImage;
    public RectTransform NoADSBoxRect, NoADSButtonRect;
    public Image NoADSImage, NoADSBoxImage;
    public Button NoADSButtonReal;
}
