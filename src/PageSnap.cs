/*
 * Pages a grid-laid row of layout elements sideways by moving the content's anchored x in steps of
 * one cell plus spacing. SnapToIndex starts a timed lerp that LateUpdate advances, and MoveToIndex
 * jumps at once. Both update cellIndex, the position among siblings, and actualIndex, the running
 * step total that CurrentIndex maps back to a page with a modulo. With wrapAround, the element at
 * the end that was reached is moved to the other end after the lerp. Pagination toggle clicks call
 * SnapToIndex, and turnToggleOn and isLerping keep programmatic toggle changes from starting
 * another snap.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class PageSnap : UIBehaviour
{
    /// <summary>
    /// Measured with DateTime.Now, so it does not follow Time.timeScale.
    /// </summary>
    [SerializeField]
    public float lerpTimeMilliSeconds = 200f;
    [SerializeField]
    public int startingIndex;
    [SerializeField]
    public bool wrapAround;
    [Tooltip("The gameobject that contains toggles which suggest pagination. (optional)")]
    public CanvasGroup Pagination;

    public RectTransform Viewport;
    private Toggle[] toggles;
    private Toggle lastToggle;
    private int actualIndex;   // index of layout element
    private int cellIndex;     // layout element + wrap around index
    
    private CanvasGroup canvasGroup;
    private RectTransform content;
    private Vector2 cellSize;
    private bool indexChangeTriggered;
    private bool isLerping;
    private DateTime lerpStartedAt;
    private Vector2 releasedPosition;
    private Vector2 targetPosition;
    /// <summary>
    /// Set just before the code itself turns a toggle on, so that toggle's listener skips
    /// SnapToIndex once and clears the flag.
    /// </summary>
    private bool turnToggleOn;
    // events 
    [Serializable]
    public class OnLerpCompleteEvent : UnityEvent { }
    public OnLerpCompleteEvent onLerpComplete;
    [Serializable]
    public class OnReleaseEvent : UnityEvent<int> { }
    public OnReleaseEvent onRelease;

    protected override void Awake()
    {
        base.Awake();
        actualIndex = startingIndex;
        cellIndex = startingIndex;
        canvasGroup = GetComponent<CanvasGroup>();
        // The viewport is the moved content. The stride is its GridLayoutGroup cell plus spacing,
        // e.g. a width of 300 plus 20 gives 320 per page.
        content = Viewport;

        cellSize
            = content.GetComponent<GridLayoutGroup>().cellSize
                + content.GetComponent<GridLayoutGroup>().spacing;
        content.anchoredPosition = new Vector2(-cellSize.x * cellIndex,
                                               content.anchoredPosition.y);
        int count = LayoutElementCount();
        SetContentSize(count);
        if (startingIndex < count)
        {
            MoveToIndex(startingIndex);
        }
		if(Pagination)
		{
			toggles = new Toggle[Pagination.transform.childCount];
			for (int i = 0; i < Pagination.transform.childCount; ++i)
			{
				toggles[i] = Pagination.transform.GetChild(i).GetComponent<Toggle>();
				int ii = i;
				toggles[i].onValueChanged.AddListener((bool isOn) => {
					if (isOn)
                    {
                        // The active toggle can't be clicked off. Switching off the previous
                        // toggle runs its else branch, which makes it interactable again.
                        toggles[ii].interactable = false;
                        if (lastToggle != null)
                        {
                            lastToggle.isOn = false;
                        }
                        lastToggle = toggles[ii];
                        // Programmatic changes and changes made during a lerp only update the
                        // toggles and don't move the content.
                        if (!turnToggleOn && !isLerping)
                        {
                            SnapToIndex(ii);
                        }
                        turnToggleOn = false;
                    }
                    else
                    {
                        toggles[ii].interactable = true;
                    }
				});
			}
            // Pagination needs more children than startingIndex, each with a Toggle. The flag
            // keeps this first isOn from snapping.
            turnToggleOn = true;
			toggles[startingIndex].isOn = true;
			lastToggle = toggles[startingIndex];
		} 
    }

    private void LateUpdate()
    {
        if (isLerping)
        {
            LerpToElement();
            if (ShouldStopLerping())
            {
                isLerping = false;
                if (canvasGroup != null)
                {
                    canvasGroup.blocksRaycasts = true;
                }
				if (Pagination != null) 
				{	
					Pagination.blocksRaycasts = true;
				}
                // WrapElementAround is removed right after it runs, so each wrapping snap wraps
                // once, when its own lerp ends.
                onLerpComplete.Invoke();
                onLerpComplete.RemoveListener(WrapElementAround);
            }
        }
        
    }

    // Public methods
    public void PushLayoutElement(LayoutElement element)
    {
        element.transform.SetParent(content.transform, false);
        SetContentSize
            (LayoutElementCount());
    }

    public void PopLayoutElement()
    {
        LayoutElement[] children
            = content.GetComponentsInChildren<LayoutElement>();
        Destroy(children[children.Length - 1].gameObject);
        // Destroy takes effect only at the end of the frame, so the removed child is still counted
        // and is subtracted here.
        SetContentSize(LayoutElementCount() - 1);
        // For the same reason, the max index is still the old last index, so a page that showed
        // the removed element moves back one.
        if (cellIndex == CalculateMaxIndex())
        {
            MoveToIndex(cellIndex - 1);
        }
    }

    public void UnshiftLayoutElement(LayoutElement element)
    {
        cellIndex++;
        element.transform.SetParent(content.transform, false);
        element.transform.SetAsFirstSibling();
        SetContentSize(LayoutElementCount());
        // The new first sibling pushes every element one cell to the right, and moving the content
        // one cell left keeps the same page in view.
        content.anchoredPosition
            = new Vector2(content.anchoredPosition.x - cellSize.x,
                          content.anchoredPosition.y);
    }

    public void ShiftLayoutElement()
    {
        Destroy(GetComponentInChildren<LayoutElement>().gameObject);
        SetContentSize(LayoutElementCount() - 1);
        cellIndex--;
        // Removing the first element shifts the rest one cell to the left, and this offset cancels
        // that shift.
        content.anchoredPosition
            = new Vector2(content.anchoredPosition.x + cellSize.x,
                          content.anchoredPosition.y);
    }

    public int LayoutElementCount()
    {
        int counter = 0;
        if (content != null)
        {
            foreach (Transform child in content.transform)
            {
                if (child.GetComponent<LayoutElement>() != null)
                {
                    counter++;
                }
            }
        }
        return counter;
    }

    public int CurrentIndex
    {
        get
        {
            int count = LayoutElementCount();
            // Maps the unbounded wrap total onto a page, e.g. actualIndex -1 with 5 elements gives
            // -1 % 5 = -1, and then 5 + -1 = 4. No elements gives 0.
            int tempIndex = (count == 0) ? 0 : actualIndex % count;
            return (tempIndex >= 0) ? tempIndex : count + tempIndex;
        }
    }

    public void SnapToNext()
    {
        SnapToIndex(cellIndex + 1);
    }

    public void SnapToPrev()
    {
        SnapToIndex(cellIndex - 1);
    }

    public void SnapToIndex(int newCellIndex)
    {
        int maxIndex = CalculateMaxIndex();
        // Wrapping needs at least two elements and accepts any target, even -1 or one past the
        // end. WrapElementAround then brings cellIndex back into range.
        if (wrapAround && maxIndex > 0)
		{
			actualIndex = actualIndex + (newCellIndex - cellIndex);
			cellIndex = newCellIndex;

			onLerpComplete.AddListener(WrapElementAround);
		}
		else
		{
			// Without wrapping, an out-of-range target leaves both indices as they are, so the
			// lerp below eases back to the current page.
			if (newCellIndex >= 0 && newCellIndex <= maxIndex)
			{
				actualIndex = actualIndex + (newCellIndex - cellIndex);
				cellIndex = newCellIndex;
			}
		}
		onRelease.Invoke(cellIndex);

        StartLerping();

        // This runs after StartLerping, so isLerping is already true and the toggle listener
        // cannot start a second snap.
        if (toggles != null)
		{
            turnToggleOn = !toggles[CurrentIndex].isOn;
            toggles[CurrentIndex].isOn = true;
		}
    }

    public void MoveToIndex(int newCellIndex, bool noOnReleaseEvent = false)
    {
        int maxIndex = CalculateMaxIndex();
        // Same range rule as a non-wrapping snap, but the content is placed at once and no wrap is
        // scheduled.
        if (newCellIndex >= 0 && newCellIndex <= maxIndex)
        {
            actualIndex = actualIndex + (newCellIndex - cellIndex);
            cellIndex = newCellIndex;
        }
        if (!noOnReleaseEvent)
        {
            onRelease.Invoke(cellIndex);
        }
        
        if (content != null)
        {
            content.anchoredPosition = CalculateTargetPoisition(cellIndex);
        }

        if (toggles != null)
		{
            turnToggleOn = !toggles[CurrentIndex].isOn;
            toggles[CurrentIndex].isOn = true;
		}
    }

    // Private methods 

    private void StartLerping()
    {
        releasedPosition = content.anchoredPosition;
        targetPosition = CalculateTargetPoisition(cellIndex);
        lerpStartedAt = DateTime.Now;
        if (canvasGroup != null)
        {
            // Input is blocked until LateUpdate finds the target reached.
            canvasGroup.blocksRaycasts = false;
        }
		if (Pagination != null) 
		{	
			Pagination.blocksRaycasts = false;
		}
        isLerping = true;
    }

    private int CalculateMaxIndex()
    {
        // The last element's index.
        return LayoutElementCount() - 1;
    }

    private void LerpToElement()
    {
        // t is the fraction of the duration elapsed, e.g. 100 ms of 200 gives 0.5, halfway.
        // Mathf.Lerp clamps t at 1, so the last frame lands exactly on the target.
        float t = (float)((DateTime.Now - lerpStartedAt).TotalMilliseconds /
                    lerpTimeMilliSeconds);
        float x = Mathf.Lerp(releasedPosition.x, targetPosition.x, t);
        content.anchoredPosition
            = new Vector2(x, content.anchoredPosition.y);
        
    }

    private void WrapElementAround()
    {
        // At the first page, the last element is moved to the front and the content shifts left by
        // one cell, so the view stays put and the page is still reachable by going left.
        if (cellIndex <= 0)
        {
            LayoutElement[] children
                = content.GetComponentsInChildren<LayoutElement>();
            children[children.Length - 1].transform.SetAsFirstSibling();
            cellIndex++;
            content.anchoredPosition
                = new Vector2(content.anchoredPosition.x - cellSize.x,
                              content.anchoredPosition.y);
        }
        else if (cellIndex >= CalculateMaxIndex())
        {
            // At the last page, the first element is moved to the end and the content shifts right
            // by one cell, for the same reason.
            LayoutElement child
                = content.GetComponentInChildren<LayoutElement>();
            child.transform.SetAsLastSibling();
            cellIndex--;
            content.anchoredPosition
                = new Vector2(content.anchoredPosition.x + cellSize.x,
                              content.anchoredPosition.y);
        }
    }

    private void SetContentSize(int elementCount)
    {
        // The width fits every element, e.g. 5 elements at a stride of 320 give 1600. The height
        // is kept.
        content.sizeDelta
            = new Vector2(cellSize.x * elementCount, content.rect.height);
    }

    private Vector2 CalculateTargetPoisition(int index)
    {
        if (content != null)
        {
            // Page 2 at a stride of 320 gives x = -640.
            return new Vector2(-cellSize.x * index,
                               content.anchoredPosition.y);
        }
        return Vector2.zero;
    }

    private bool ShouldStopLerping()
    {
        if (content != null)
        {
            // Within a thousandth of a unit counts as arrived. Without content, the lerp ends at
            // once.
            return
                Mathf.Abs(content.anchoredPosition.x - targetPosition.x) < .001;
        }
        return true;
    }
}
