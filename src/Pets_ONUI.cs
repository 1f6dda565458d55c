/*
 * A pet icon for the UI. DoParent moves it under a given transform at 0.4 scale, 15 units above
 * the anchor. SetOn and SetDisable set isEnable and then reparent. The getters look up the "Head"
 * child and its "Face" child on every call to read their sprites and the face position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pets_ONUI : MonoBehaviour
{
    private RectTransform myRect;

    public PetTypeIndex myType;
    public bool isEnable;
    Vector2 DefaultSize = new Vector2(0.4f, 0.4f);

    private Sprite HeadImage;
    private Sprite FaceImage;
    private Vector2 FaceLocalAnchor;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();
    }
    public void DoParent(Transform target)
    {
        // DoParent may run before Awake, so the rect is fetched here if it is missing.
        if (myRect==null)
            myRect = GetComponent<RectTransform>();
        myRect.SetParent(target);
        myRect.localScale = DefaultSize;
        myRect.anchoredPosition = new Vector2(0, 15);
    }
    public void SetOn(Transform parent)
    {
        isEnable = true;
        DoParent(parent);
    }
    public void SetDisable(Transform parent)
    {
        isEnable = false;
        DoParent(parent);
    }
    public Sprite GetHeadSprite()
    {
        Transform HeadS = transform.Find("Head").transform;
        return HeadS.GetComponent<Image>().sprite;
    }
    public Sprite GetFaceSprite()
    {
        Transform HeadS = transform.Find("Head").transform;
        Transform FaceS = HeadS.Find("Face").transform;
        return FaceS.GetComponent<Image>().sprite;
    }
    public Vector2 GetFaceLocalPos()
    {
        Transform HeadS = transform.Find("Head").transform;
        RectTransform FaceS = HeadS.Find("Face").GetComponent<RectTransform>();
        return FaceS.anchoredPosition;
    }
}
