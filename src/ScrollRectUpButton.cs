/*
 * Shows a scroll-to-top button that fades in as a ScrollRect's content moves vertically away from
 * zero, and on click tweens the content back to zero. Start wires the click handler and hides the
 * button; Update then recomputes visibility only when the content's vertical position changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class ScrollRectUpButton : MonoBehaviour {
	public ScrollRect scrollRect;
	private RectTransform scrollBody;
	public float visibleDelta;
	private Button button;
	private Color alpha;
	private float lastAnchoredPosition;
	
	void Start () {
		button = GetComponent<Button>();
		// Without a ScrollRect the component disables itself and leaves the button hidden and
		// inert.
		if (scrollRect==null){
			this.enabled=false;
			button.interactable=false;
			button.image.color = Color.clear;
			return;
		}
		// NaN matches no real position, so the first Update always sets the button state.
		lastAnchoredPosition = float.NaN;
		scrollBody = scrollRect.content;
		alpha = Color.white;
		alpha.a = 0f;
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(()=>{
			// Zeroing velocity stops scroll inertia from fighting the tween; cancel drops an
			// earlier tween still running.
			scrollRect.velocity = Vector2.zero;
			LeanTween.cancel(scrollBody.gameObject);
			LeanTween.move(scrollBody,Vector2.zero,0.2f);
		});
		button.interactable=false;
		button.image.color = Color.clear;
	}
	
	void Update () {
		if (lastAnchoredPosition.Equals(scrollBody.anchoredPosition.y))
			return;
		if (Mathf.Abs(scrollBody.anchoredPosition.y)>visibleDelta){
			button.interactable=true;
			// With visibleDelta 100 and y at 150, alpha is (150-100)/100 = 0.5; it reaches full at
			// 200. A zero or negative visibleDelta gives full opacity.
			alpha.a = visibleDelta>0?(Mathf.Abs (scrollBody.anchoredPosition.y)-visibleDelta)/visibleDelta:1f;
			button.image.color=alpha; 
		}else{
			button.interactable=false;
			button.image.color = Color.clear;
		}
		lastAnchoredPosition = scrollBody.anchoredPosition.y;
	}
}
