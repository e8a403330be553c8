/*
 * Shows loading progress on an optional slider and text label, and caches the required PopupPanel
 * from the same object in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
[ExecuteInEditMode]
public class LoadingPopup : MonoBehaviour {
    public Slider progressBar;
    public Text progressLabel;
    public string loadingText = "Loading";
    [HideInInspector]
    public PopupPanel panel;

    void Awake() {
        panel = GetComponent<PopupPanel>();
    }

    public void SetProgress(float progress) {
        if (progressBar)
            progressBar.value = progress;
        // The percentage is cut down rather than rounded, so a progress of 0.999 shows "Loading
        // 99%".
        if (progressLabel)
            progressLabel.text = loadingText + " " + ((int)(progress * 100)).ToString() + "%";
    }
}
