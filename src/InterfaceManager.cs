/*
 * Mirrors the shared profile's gold, metal, level, name, rating, experience and country onto
 * labels each time the profile raises its change event. It also wires tab toggles to popup panels
 * so one tab is open at a time, with the main screen toggle as the home state. Name edits are
 * written back to the profile and passed to LoginManager.SetPlayerName. The no-ads button and shop
 * analytics are hooked up. When the app regains focus after more than two minutes away, the active
 * scene reloads unless that check is suppressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AnalytiAll;
using System.Collections.Generic;
using System;

public class InterfaceManager : MonoBehaviour
{
    public Text goldLabel;
    public Text metalLabel;
    public Text expLabel;
    public Text levelLabel;
    public InputField playerName;
    public Text ratingLabel;
    public Slider expSlider;
    public Image ratingPad;
    public Image countryFlag;

    public Sprite[] padsForRating;
    public Sprite[] flagsForCountries;

    [Header("NoAdsButtonStuff")]
    public Button noAdsButton;
    public UnityIAPShop iapShop;

    [Header("NavigationButtonsLogic")]
    // Main screen toggle
    public Toggle mainScreenToggle;
    // Tabs toggles
    public List<Toggle> toggles;
    // Tabs panels
    public List<PopupPanel> panels;


    [Header("Global links")]
    public Toggle shopToggle;
    public Toggle garageToggle;
    public Toggle clansToggle;
    public Toggle acheivmentsToggle;

    /// <summary>
    /// The toggle currently on, either a tab or mainScreenToggle, so that opening another can
    /// switch it off.
    /// </summary>
    private Toggle lastToggle;

    /// <summary>
    /// Static, so the focus state outlives scene reloads.
    /// </summary>
    static bool _ignoreFocusLoss = false;
    static float outOfFocus;

    private static InterfaceManager _instance = null;
    /// <summary>
    /// Found by a scene search on first access and set again in Start; a destroyed instance
    /// compares as null, so the next access searches again.
    /// </summary>
    public static InterfaceManager instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<InterfaceManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Maps lastToggle to the panel at the same index; the main screen toggle, or a toggle beyond
    /// the panels list, gives null.
    /// </summary>
    private PopupPanel lastPanel
    {
        get
        {
            if(lastToggle == null)
            {
                return null;
            }
            int ind = toggles.IndexOf(lastToggle);
            if(ind >= 0 && ind < panels.Count)
            {
                return panels[ind];
            }
            return null;
        }
    }

    void Awake()
    {
        // Subscribed in Awake, before Start, and removed in OnDestroy so the profile stops calling
        // a destroyed manager.
        BaseProfile.instance.InterfaceValuesChanged += UpdateValues;
    }

    void Start ()
    {
        _instance = this;
        // Only the first min(toggles, panels) pairs are wired; ind copies i so each listener keeps
        // its own index.
        for (int i = 0; i < Mathf.Min(toggles.Count, panels.Count); i++)
        {
            int ind = i;
            toggles[ind].onValueChanged.AddListener(
                delegate (bool arg0)
                {
                    if (arg0)
                    {
                        // The sound plays only while the toggle is still interactable; it is then
                        // locked so clicking it again can't close the tab.
                        if(toggles[ind].interactable)
                        {
                            NTSound.PlayOneShot("scene");
                        }
                        toggles[ind].interactable = false;
                        // Switching the main screen and the previous tab off runs their listeners,
                        // which unlock them and close the previous panel.
                        mainScreenToggle.isOn = false;
                        if(lastToggle != null)
                        {
                            lastToggle.isOn = false;
                        }
                        // lastToggle changes only when the panel actually opens.
                        if(!panels[ind].isShowing)
                        {
                            panels[ind].OpenPanel(false);
                            lastToggle = toggles[ind];
                        }
                    }
                    else
                    {
                        // Closing any tab requests an interstitial ad before the panel closes.
                        AMEvents.Ad.Interstitial.ShowInterstitial();
                        toggles[ind].interactable = true;
                        panels[ind].ClosePanel();
                    }
                });

            
        }

        mainScreenToggle.onValueChanged.AddListener(delegate (bool arg0)
        {
            if(arg0)
            {
                if(mainScreenToggle.interactable)
                {
                    NTSound.PlayOneShot("scene");
                }
                mainScreenToggle.interactable = false;
                // Returning home switches the open tab off, which closes its panel through that
                // tab's listener.
                if(lastToggle != mainScreenToggle)
                {
                    if(lastToggle != null)
                    {
                        lastToggle.isOn = false;
                    }
                    lastToggle = mainScreenToggle;
                }
            }
            else
            {
                mainScreenToggle.interactable = true;
            }
        });

        if (shopToggle != null)
        {
            shopToggle.onValueChanged.AddListener(delegate (bool arg0) {
                if (arg0)
                {
                    AnalytiAll.EventManager.InappShopButtonClick();
                }
            });
        }
        SetNoAdsButton();
        // lastToggle is set explicitly because the listener runs only when isOn actually changes.
        mainScreenToggle.isOn = true;
        lastToggle = mainScreenToggle;
    }

    void SetNoAdsButton()
    {
        if(noAdsButton == null)
        {
            return;
        }
        // Clearing first leaves exactly one handler however often this is called.
        noAdsButton.onClick.RemoveAllListeners();
        noAdsButton.onClick.AddListener(
            delegate ()
            {
                AMEvents.Ad.Banner.OnCrossClicked();
            });
    }

    public void UpdateValues()
    {

        if(noAdsButton != null)
        {
            noAdsButton.gameObject.SetActive(!AMEvents.Ad.Banner.IsAdDisabled());
        }

        if(goldLabel != null)
        {
            goldLabel.text = BaseProfile.instance.gold.ToString();
        }
        if(metalLabel != null)
        {
            metalLabel.text = BaseProfile.instance.metal.ToString();
        }
        if(levelLabel != null)
        {
            levelLabel.text = BaseProfile.instance.level.ToString();
        }
        if(playerName != null)
        {
            playerName.text = BaseProfile.instance.playerName;
            // This runs on every profile change, so the old onEndEdit handler is removed to avoid
            // stacking handlers.
            playerName.onEndEdit.RemoveAllListeners();
            playerName.onEndEdit.AddListener(delegate (string arg0) {
                arg0 = arg0.Trim();
                // A blank or whitespace-only name reverts to the stored one; otherwise the trimmed
                // name is stored, shown and sent on.
                if (string.IsNullOrEmpty(arg0))
                {
                    playerName.text = BaseProfile.instance.playerName;
                } else
                {
                    BaseProfile.instance.playerName = arg0;
                    playerName.text = arg0;
                    StartCoroutine(LoginManager.SetPlayerName(arg0));
                }
                });
        }
        if(ratingLabel != null)
        {
            ratingLabel.text = BaseProfile.instance.rating.ToString();
        }
        if(expLabel != null)
        {
            // A level at or past the table length shows an empty label and a full bar; otherwise
            // level 3 reads expToNextLevel[2], e.g. 50 of 200 shows "50/200" and a slider at 0.25.
            if (BaseProfile.instance.level >= BaseProfile.expToNextLevel.Length)
            {
                expLabel.text = String.Empty;
                expSlider.value = 1;
            } else
            {
                expLabel.text = BaseProfile.instance.trunkExp + "/" + BaseProfile.expToNextLevel[BaseProfile.instance.level - 1];
                expSlider.value = (float)BaseProfile.instance.trunkExp / BaseProfile.expToNextLevel[BaseProfile.instance.level - 1];
            }
        }
        if(ratingPad != null && padsForRating != null && padsForRating.Length > 0)
        {
            // Each 200 rating points moves one pad up; e.g. rating 650 gives index 3, clamped
            // between 0 and the last pad.
            int ind = (int)(BaseProfile.instance.rating / 200f);
            if(ind < 0)
            {
                ind = 0;
            }
            if(ind > padsForRating.Length - 1)
            {
                ind = padsForRating.Length - 1;
            }
            ratingPad.sprite = padsForRating[ind];
        }
        if(countryFlag != null && flagsForCountries != null && flagsForCountries.Length > 0)
        {
            // The country id indexes flags directly, clamped into the array's range.
            int ind = BaseProfile.instance.playerCountry;
            if(ind < 0)
            {
                ind = 0;
            }
            if(ind > flagsForCountries.Length - 1)
            {
                ind = flagsForCountries.Length - 1;
            }
            countryFlag.sprite = flagsForCountries[ind];
        }
    }

    public void StartTutorialGame()
    {
        BaseProfile.instance.tutorial = true;
        Main.instance.LoadScene("Game");
    }

    /// <summary>
    /// Negative ids become 0; no upper bound is applied here, since the flag lookup clamps.
    /// </summary>
    public void SetPlayerCountry(int countryId)
    {
        if(countryId < 0)
        {
            countryId = 0;
        }
        BaseProfile.instance.playerCountry = countryId;
    }

    /// <summary>
    /// Clearing the flag resets the focus-loss time to now, so time spent while it was set is not
    /// counted as absence.
    /// </summary>
    public static bool ignoreFocusLoss
    {
        get
        {
            return _ignoreFocusLoss;
        }
        set
        {
            _ignoreFocusLoss = value;
            if(value == false)
            {
                outOfFocus = Time.realtimeSinceStartup;
            }
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus == false)
        {
            outOfFocus = Time.realtimeSinceStartup;
        }
        else
        {
            float deltaTime = Time.realtimeSinceStartup - outOfFocus;
            // An absence of more than 120 seconds reloads the scene unless ignoreFocusLoss is set;
            // a shorter one adds whole seconds to TrophyManager's local time, e.g. 45.7 s adds 45.
            if (deltaTime > 120 && !ignoreFocusLoss)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
            else
            {
                TrophyManager.instance.localTime += (long)deltaTime;
            }
            outOfFocus = 0;
        }
    }

    void OnDestroy()
    {
        BaseProfile.instance.InterfaceValuesChanged -= UpdateValues;
    }
}
