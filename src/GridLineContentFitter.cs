/*
 * Sets a GridLayoutGroup's cell width so every child fits on one row across the rect, and
 * recomputes when the child count or width changes, also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
[DisallowMultipleComponent]
[ExecuteInEditMode]
public class GridLineContentFitter : MonoBehaviour
{
    private GridLayoutGroup gridLayout;
    private RectTransform rectTransform;
    private int childCountControl;
    private float rectWidthControl;

    void Start()
    {
        gridLayout = GetComponent<GridLayoutGroup>();
        rectTransform = (transform as RectTransform);
        SetCellWidth();
    }

    void SetCellWidth()
    {
        // Control values are stored before the empty check, so Update does not retry every frame
        // while there are no children.
        childCountControl = gridLayout.transform.childCount;
        rectWidthControl = rectTransform.rect.width;
        if(childCountControl < 1)
        {
            return;
        }


        // E.g. width 300, spacing 10, 3 children: (300 - 20) / 3 = 93.33 per cell.
        float w = (rectWidthControl - gridLayout.spacing.x * (childCountControl - 1)) / childCountControl;
        Vector2 cell = gridLayout.cellSize;
        cell.x = w;
        gridLayout.cellSize = cell;
    }

    void Update()
    {
        if(childCountControl != gridLayout.transform.childCount || !rectWidthControl.Equals(rectTransform.rect.width))
        {
            SetCellWidth();
        }
    }
}
