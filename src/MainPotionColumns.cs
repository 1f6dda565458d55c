/*
 * Shows the potion count and plays a rotation shake on an ad reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainPotionColumns : MonoBehaviour
{
    private Transform myTransform;
    public Text MatText;

    private void Awake()
    {
        myTransform = transform;
    }
    public void Reset()
    {
        MatText.text = string.Format("{0}", DataManager.POTION);
    }
    /// <summary>
    /// Stops any running tween and zeroes the rotation first, so repeated shakes start upright
    /// instead of stacking.
    /// </summary>
    public void OnADSReward()
    {
        myTransform.DOKill();
        myTransform.localRotation = Quaternion.Euler(0, 0, 0);
        myTransform.DOShakeRotation(1, 90, 10, 90);
    }
}
