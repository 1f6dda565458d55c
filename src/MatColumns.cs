/*
 * Shows one material's count, chosen by myType, and pops the column in scale when material is
 * gained.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MatColumns : MonoBehaviour
{
    private Transform myTransform;
    public MaterialTypes myType;
    public Image MatImage;
    public Text MatText;
    private int myIndex;

    private Vector3 BiggerSize = Vector3.one * 1.2f;
    private Vector3 StandardSize = Vector3.one;

    private void Awake()
    {
        myTransform = transform;
        // The enum's integer value is the index into DataManager.Materials, so the enum order must
        // match that array.
        myIndex = (int)myType;
    }

    private void Start()
    {
        Reset();
    }
    /// <summary>
    /// Jumps to 1.2 scale, then shrinks back to 1 over 0.2 seconds, with the count refreshed.
    /// </summary>
    public void OnGetMaterial()
    {
        myTransform.DOKill();
        myTransform.localScale = BiggerSize;
        myTransform.DOScale(StandardSize, 0.2f);
        Reset();
    }

    public void Reset()
    {
        MatText.text = string.Format("{0}", DataManager.Materials[myIndex]);
    }
}
