/*
 * Binds the sound and music toggles and sliders to NTSound.volume and NTMusic.volume, keeping each
 * toggle on only while its volume is above zero. Awake loads the current volumes into the
 * controls. It then wires slider listeners that write the volume and flip the toggle, and toggle
 * listeners that mute to zero or restore a remembered level. A flag for each channel stops a
 * slider-driven flip from re-running the toggle logic. When a PopupPanel is present, the UID label
 * refreshes on each opening; otherwise it is set once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundPanel : MonoBehaviour
{
    public enum ToggleMode
    {
        Toggle,
        SpriteSwap,
        Alpha
    }



    [Header("Sound")]
    [Tooltip("Кнопка вкл/выкл звука")]
    public Toggle soundToggle;
    [Tooltip("Слайдер управления звуком")]
    public Slider soundSlider;
    [SerializeField]
    public Sprite soundOff;
    [SerializeField]
    public Sprite soundOn;
    [Header("Music")]
    [Tooltip("Кнопка вкл/выкл музыки")]
    public Toggle musicToggle;
    [Tooltip("Слайдер управления громкостью музыки")]
    public Slider musicSlider;
    [SerializeField]
    public Sprite musicOff;
    [SerializeField]
    public Sprite musicOn;



    [Header("Toggle Visual Behaviour")]
    public ToggleMode toggleMode = ToggleMode.Toggle;
    public float offAlpha = 0.5f;
    private Image soundImage;
    private Image musicImage;
    private Color tempColor;
	private bool isChangedBySliderSound;
	private bool isChangedBySliderMusic;
	/// <summary>
	/// Static, so the last non-zero level outlives this panel and is shared by every instance; 0
	/// means nothing is remembered yet.
	/// </summary>
	private static float sVol;
	private static float mVol;
    [HideInInspector]
    public PopupPanel panel;
    [Space]
    public Text uidLabel;

    void Awake()
    {
        panel = GetComponent<PopupPanel>();
        if (panel != null)
        {
            bool alreadyWired = false;

            // Looks for a listener set in the inspector with this method name, so OnOpenSoundPanel
            // is not added a second time at runtime.
            for (int i = 0; i < panel.onOpenPanel.GetPersistentEventCount(); ++i)
            {
                if (panel.onOpenPanel.GetPersistentMethodName(i) == "OnOpenSoundPanel")
                {
                    alreadyWired = true;
                    break;
                }
            }
            if (!alreadyWired)
            {
                panel.onOpenPanel.AddListener(OnOpenSoundPanel);
            }
        }

        soundImage = soundToggle.GetComponent<Image>();
        musicImage = musicToggle.GetComponent<Image>();

        // Visual listeners are added before the initial isOn assignment below, so they react to it
        // and to every later flip, including flips made by the sliders.
        switch (toggleMode)
        {
            case ToggleMode.Toggle:
                break;
            case ToggleMode.Alpha:
                soundToggle.onValueChanged.AddListener(delegate(bool isOn)
                        {
                            tempColor = soundImage.color;
                            tempColor.a = isOn ? 1f : offAlpha;
                            soundImage.color = tempColor;
                        });
                musicToggle.onValueChanged.AddListener(delegate(bool isOn)
                        {
                            tempColor = musicImage.color;
                            tempColor.a = isOn ? 1f : offAlpha;
                            musicImage.color = tempColor;
                        });
                break;
            case ToggleMode.SpriteSwap:
                soundToggle.onValueChanged.AddListener(delegate(bool isOn)
                        {
                            soundImage.sprite = isOn ? soundOn : soundOff;
                        });
                musicToggle.onValueChanged.AddListener(delegate(bool isOn)
                        {
                            musicImage.sprite = isOn ? musicOn : musicOff;
                        });
                soundImage.sprite = NTSound.volume != 0 ? soundOn : soundOff;
                musicImage.sprite = NTMusic.volume != 0 ? musicOn : musicOff;
                break;
        }
        // The controls are filled before the volume listeners exist, so this setup does not write
        // back to NTSound or NTMusic.
        soundToggle.isOn = NTSound.volume != 0;
        soundSlider.value = NTSound.volume;
        musicToggle.isOn = NTMusic.volume != 0;
        musicSlider.value = NTMusic.volume;
        soundSlider.onValueChanged.AddListener(delegate ( float v )
		{
			NTSound.volume = v;
			// Acts only when the slider crosses zero. For example, dragging from 0.3 to 0 turns
			// the toggle off, and the flag makes the toggle listener skip its own muting.
			if (soundToggle.isOn != v > 0)
			{
				isChangedBySliderSound = true;
				soundToggle.isOn = v > 0;
				if (v > 0)
				{
					sVol = v;
				}
			}
		});
        

        soundToggle.onValueChanged.AddListener(delegate(bool isOn)
        {
			if (isChangedBySliderSound)
			{
				isChangedBySliderSound = false;
				return;
			}
			isChangedBySliderSound = false;
			if (isOn)
			{
				// Turning on after a mute restores the saved level, such as 0.7, or 0.5 if none
				// was saved. Setting the slider then writes the volume through the slider
				// listener.
				if (sVol == 0)
				{
					sVol = 0.5f;
				}
				soundSlider.value = sVol;
			}
			else
			{
				// Saves the current level for the next unmute. Zeroing the slider re-enters the
				// slider listener, which finds the toggle already off and changes nothing more.
				sVol = NTSound.volume;
				NTSound.volume = 0;

                soundSlider.value = 0;
			}
        });
        // Music mirrors the sound logic, with its own flag and saved level.
        musicSlider.onValueChanged.AddListener(delegate(float v)
		{
			NTMusic.volume = v;
			if (musicToggle.isOn != v > 0)
			{
				isChangedBySliderMusic = true;
				musicToggle.isOn = v > 0;
				if (v > 0)
				{
					mVol = v;
				}
			}
        });

		musicToggle.onValueChanged.AddListener(delegate (bool isOn)
		{
			if (isChangedBySliderMusic)
			{
				isChangedBySliderMusic = false;
				return;
			}
			isChangedBySliderMusic = false;
			if (isOn)
			{
				if (mVol == 0)
				{
					mVol = 0.5f;
				}
				musicSlider.value = mVol;
			}
			else
			{
				mVol = NTMusic.volume;
                NTMusic.volume = 0;
                musicSlider.value = 0;
			}
		});
    }

    void Start()
    {
        // Without a PopupPanel nothing calls OnOpenSoundPanel, so the UID label is filled once
        // here.
        if (panel == null)
        {
            OnOpenSoundPanel();
        }
    }

    void OnDestroy()
    {
        if (panel != null)
        {
            panel.onOpenPanel.RemoveListener(OnOpenSoundPanel);
        }
    }

    public void OnOpenSoundPanel()
    {
        if (uidLabel != null)
        {
            uidLabel.text = "UID: " + BaseProfile.instance.uniqueid;
        }
    }

}
