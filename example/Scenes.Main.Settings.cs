// The host's build of the main scene's settings panel: SoundPanel (sound and music toggles with their images,
// sliders, the UID label) and NotificationToggle, opened by the panel's open event as the inspector wires it.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void BuildSettingsPanel(GameObject canvas, PopupPanel panel)
	{
		SettingsPanel(panel);
	}

	/// <summary>The settings panel's parts on the (closed) panel object; its scripts wake when it first opens.</summary>
	public static SoundPanel SettingsPanel(PopupPanel panel)
	{
		GameObject go = panel.gameObject;
		SoundPanel sound = go.AddComponent<SoundPanel>();
		sound.toggleMode = SoundPanel.ToggleMode.SpriteSwap;
		sound.soundToggle = VolumeToggle("soundToggle", go);
		sound.soundSlider = Ui<Slider>("soundSlider", go);
		sound.soundOn = Blank("soundOn");
		sound.soundOff = Blank("soundOff");
		sound.musicToggle = VolumeToggle("musicToggle", go);
		sound.musicSlider = Ui<Slider>("musicSlider", go);
		sound.musicOn = Blank("musicOn");
		sound.musicOff = Blank("musicOff");
		sound.uidLabel = Label("uidLabel", go);
		NotificationToggle notification = go.AddComponent<NotificationToggle>();
		notification.notificationToggle = Ui<Toggle>("notificationToggle", go);
		panel.onOpenPanel.AddPersistentListener(notification.OnOpenPanel, "OnOpenPanel");
		return sound;
	}

	/// <summary>A toggle saved on, as the editor makes it, with the Image the panel swaps.</summary>
	static Toggle VolumeToggle(string name, GameObject parent)
	{
		Toggle toggle = Ui<Toggle>(name, parent);
		toggle.gameObject.AddComponent<Image>().sprite = Blank(name);
		toggle.isOn = true;
		return toggle;
	}
}
