using UnityEngine;
using UnityEngine.UI;

public class AutoGridSizing : MonoBehaviour {
    RectTransform myRect;
    Transform myTransform;
    GridLayoutGroup layoutGroup;
    Vector2 GridCellSize;
    float GridSpacing;

	void Awake()
    {
        layoutGroup = GetComponent<GridLayoutGroup>();
        // Cell size and spacing are read once here, so later changes to the layout group are not
        // picked up.
        GridCellSize = layoutGroup.cellSize;
        GridSpacing = layoutGroup.spacing.x;
        DoScale();
    }

    public void DoScale()
    {
        // DoScale can be called before Awake, so the cached references are filled on first use.
        FindNull();
        int Columns = myTransform.childCount;
        // Width covers every child plus the gaps between them, e.g. 3 cells of 100 with spacing 10
        // give 320, and no child gives 0; the row height is left unchanged.
        float GridWidth = (GridCellSize.x * Columns) + (GridSpacing * Mathf.Max(Columns - 1, 0));
        myRect.sizeDelta = new Vector2(GridWidth, myRect.sizeDelta.y);
    }

    void FindNull()
    {
        if (myRect == null)
        {
            myRect = GetComponent<RectTransform>();
        }

        if(myTransform == null)
        {
            myTransform = transform;
        }
    }
}
