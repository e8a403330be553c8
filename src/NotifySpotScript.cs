/*
 * Shows a count badge that fades in over half a second and fades out, deactivating its object when
 * the fade ends. isShowing records which of the two was last asked for. A count below 1, or a
 * missing CanvasGroup or Text, hides the badge at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotifySpotScript : MonoBehaviour
{
    public CanvasGroup thisCanvasGroup;
    public Text text;
    public bool isShowing = false;

    /// <summary>
    /// Both references are needed by every tween path, so either one missing makes the badge only
    /// switch itself off.
    /// </summary>
    public bool valid
    {
        get
        {
            if (thisCanvasGroup != null && text != null)
            {
                return true;
            }
            return false;
        }
    }

    public void Appear(int count)
    {
        if (count < 1 || !valid)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.isShowing = true;

        // The fade starts from fully transparent even if the badge was already visible.
        thisCanvasGroup.alpha = 0;
        this.gameObject.SetActive(true);
        this.text.text = count.ToString();

        // A fade-out still running would hide the badge when it completes.
        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, (float value) => {
            thisCanvasGroup.alpha = value;
        }, 0, 1, 0.5f);
    }

    public void Disappear(bool withoutTween = false)
    {
        this.isShowing = false;

        if (!valid)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // Skips the fade and hides at once.
        if (withoutTween)
        {
            thisCanvasGroup.alpha = 0;
            this.gameObject.SetActive(false);
            return;
        }

        LeanTween.value(this.gameObject, (float value) => {
            thisCanvasGroup.alpha = value;
        }, 1, 0, 0.5f)
        .setOnComplete(() => {
            this.gameObject.SetActive(false);
        });
    }
}
