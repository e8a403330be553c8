using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A panel that opens and closes its own object: onOpenPanel fires when it starts opening,
/// onPanelOpened once it is shown (after a short scale tween unless opened without one), and
/// onClosePanel when it closes.
/// </summary>
public class PopupPanel : MonoBehaviour
{
	public UnityEvent onOpenPanel = new UnityEvent();
	public UnityEvent onPanelOpened = new UnityEvent();
	public UnityEvent onClosePanel = new UnityEvent();
	public float tweenTime = 0.25f;

	private bool _isShowing;

	public bool isShowing
	{
		get { return _isShowing; }
	}

	public void OpenPanel(bool withoutTween)
	{
		_isShowing = true;
		gameObject.SetActive(true);
		onOpenPanel.Invoke();
		if (withoutTween)
		{
			onPanelOpened.Invoke();
			return;
		}
		LeanTween.cancel(gameObject);
		transform.localScale = Vector3.zero;
		// Unscaled, so panels open while the game is paused.
		LeanTween.scale(gameObject, Vector3.one, tweenTime).setIgnoreTimeScale(true).setOnComplete(delegate ()
		{
			onPanelOpened.Invoke();
		});
	}

	public void ClosePanel()
	{
		_isShowing = false;
		LeanTween.cancel(gameObject);
		transform.localScale = Vector3.one;
		gameObject.SetActive(false);
		onClosePanel.Invoke();
	}
}
