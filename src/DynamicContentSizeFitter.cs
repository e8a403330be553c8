/*
 * Resizes this RectTransform on every OnGUI call to the summed sizeDelta of its direct children
 * plus padding, along the chosen axes only.
 */
using UnityEngine;

public class DynamicContentSizeFitter : MonoBehaviour
{
    public bool fitHorizontal;
    public bool fitVertical;
    public bool includeDisabledObjects = true;
    public float addSpaceHorizontal;
    public float addSpaceVertical;
    
    private RectTransform rt;

    private float heigth, width;

    void Start()
    {
        rt = transform as RectTransform;
    }

    void OnGUI()
    {
        if(fitHorizontal || fitVertical)
        {
            // Sums start from the padding; e.g. padding 10 with children 30 and 40 tall gives a
            // height of 80.
            heigth = addSpaceVertical;
            width = addSpaceHorizontal;
            for(int i = 0; i < rt.childCount; i++)
            {
                // Inactive children count unless includeDisabledObjects is false; anchor-stretched
                // children add only their delta.
                if (fitVertical && (includeDisabledObjects || rt.GetChild(i).gameObject.activeSelf))
                {
                    heigth += (rt.GetChild(i) as RectTransform).sizeDelta.y;
                }
                if(fitHorizontal && (includeDisabledObjects || rt.GetChild(i).gameObject.activeSelf))
                {
                    width += (rt.GetChild(i) as RectTransform).sizeDelta.x;
                }
            }
            // An axis that is not fitted keeps its current size.
            rt.sizeDelta = new Vector2(fitHorizontal ? width : rt.sizeDelta.x, fitVertical ? heigth : rt.sizeDelta.y);
        }
    }

    void Update()
    {

    }
}
