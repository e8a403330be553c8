/*
 * Popup that writes its inspector text to a label whenever the panel opens, or shows a given
 * message through ShowMessage.
 */
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.UI;

[RequireComponent(typeof(PopupPanel))]
[ExecuteInEditMode] // Editor Preview Mode.
public class TextPopup : MonoBehaviour {

    public Text textLabel;
    [Multiline(5)]
    public string text;

    [HideInInspector]
    public PopupPanel panel;

    public virtual void Awake()
    {
        panel = GetComponent<PopupPanel>();
        panel.onOpenPanel.AddListener(delegate { SetText(); });
    }

    public void SetText()
    {
        textLabel.text = text;
    }

    public void SetText(string message)
    {
        textLabel.text = message;
    }

    public void ShowMessage (string message)
    {
        panel.OpenPanel (false);
        // Called after OpenPanel, so if opening runs the onOpenPanel listener, the message still
        // replaces the default text.
        SetText(message);
    }

}
