/*
 * Shows one shop slot: if its item ID exists in the shop balance data, the slot fills in its cost,
 * count, cost icon and card picture, and its button opens the confirm panel. Setup runs from Start
 * if it hasn't run yet, and runs again each time the profile manager raises LoadingDone. Each item
 * that sets up joins a static list shared by all slots. RefreshAllShopItems and
 * highlightedItemsCount read that list to update animation icons and to count items the player can
 * afford. A slot whose ID is missing is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemScript : MonoBehaviour
{
    private Image _thisImage;
    public Image thisImage
    {
        get
        {
            if (_thisImage == null)
                _thisImage = GetComponent<Image>();
            return _thisImage;
        }
    }
    public int itemID = -1;
    public bool setAnimation = true;
    public Text costText;
    public Text countText;
    public Image costIcon;
    public Image itemIcon;
    public Button itemBtn;
    public GameObject animationIcon;
    /// <summary>
    /// True when the cost type is metal (either spelling) or gold and the matching profile balance
    /// covers the cost, e.g. gold 120 against cost 100; any other type, an empty type or a negative
    /// ID gives false.
    /// </summary>
    public bool isHighlighted
    {
        get
        {
            if (!string.IsNullOrEmpty(_costType) && itemID > -1)
            {
                switch (_costType)
                {
                    case "METAL":
                    case "METALL":
                        return BaseProfile.instance.metal >= ShopBalance.GetCost(itemID);
                    case "GOLD":
                        return BaseProfile.instance.gold >= ShopBalance.GetCost(itemID);
                    default:
                        return false;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Items are added on successful setup and removed on re-setup or destroy, so hidden items drop
    /// out of counts and refreshes.
    /// </summary>
    private static List<ShopItemScript> _allShopItems;
    public static int highlightedItemsCount
    {
        get
        {
            if (_allShopItems != null && _allShopItems.Count > 0)
            {
                return _allShopItems.Count(x => x.isHighlighted);
            }
            return 0;
        }
    }

    private int _cardID = -1;
    private string _type;

    private bool _inited;

    private string _costType;

    void Awake()
    {
        _inited = false;
        // Subscribing here makes a later profile load rerun setup; Start handles the case where it
        // hasn't run before then.
        ProfileManager.instance.LoadingDone += InitShopItem;
    }

    void Start()
    {
        if (!_inited)
            InitShopItem();
    }

    public void ReInitShopItem()
    {
        _inited = false;
        // Removal first lets InitShopItem add it back only if the ID still exists.
        if (_allShopItems != null && _allShopItems.Contains(this))
            _allShopItems.Remove(this);
        InitShopItem();
    }

    public void RefreshShopItem()
    {
        // Uninitialized items are skipped, so a hidden slot never shows the animation icon.
        if (_inited && animationIcon != null && setAnimation)
            animationIcon.SetActive(isHighlighted);
    }

    public static void RefreshAllShopItems()
    {
        if (_allShopItems == null)
            return;
        for (int i = 0, iMax = _allShopItems.Count; i < iMax; i++)
            _allShopItems[i].RefreshShopItem();
    }

    void InitShopItem()
    {
        if (ShopBalance.IsExist(itemID))
        {
            _inited = true;

            if (_allShopItems == null)
                _allShopItems = new List<ShopItemScript>();
            if (!_allShopItems.Contains(this))
                _allShopItems.Add(this);

            // Brings back a slot hidden by an earlier setup whose ID was missing.
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            _type = ShopBalance.GetType(itemID);

            if (_type.Contains("CARD"))
            {
                try
                {
                    // Takes every digit in the type, e.g. "CARD12" gives 12; a type with no digits
                    // makes Parse throw, leaving the ID at -1.
                    _cardID = int.Parse(new string(_type.Where(char.IsDigit).ToArray()));
                }
                catch
                {
                    _cardID = -1;
                }
            }

            if (costText != null)
            {
                if (ShopBalance.GetCost(itemID) > -1)
                    costText.text = ShopBalance.GetCost(itemID).ToString();
                else
                    costText.text = string.Empty;
            }

            if (countText != null)
            {
                if (_type.Contains("TROPHY"))
                {
                    int trophyTier;
                    // A type such as "TROPHY3" gives tier 3 and shows that tier's card count; an
                    // unparsable tier or unknown tier shows the localized trophy label.
                    if (int.TryParse(_type.Replace("TROPHY", string.Empty), out trophyTier))
                    {
                        TrophyBalance.TrophyBalanceString trbs = TrophyBalance.GetString(trophyTier);
                        if (trbs != null)
                        {
                            countText.text = "+" + trbs.cardsCount;
                        }
                        else
                        {
                            countText.text = Localization.GetText("trophy");
                        }
                    }
                    else
                    {
                        countText.text = Localization.GetText("trophy");
                    }
                }
                else if (ShopBalance.GetCount(itemID) > -1)
                {
                    countText.text = "+" + ShopBalance.GetCount(itemID);
                }
                else
                {
                    countText.text = string.Empty;
                }
            }

            _costType = ShopBalance.GetCostType(itemID);

            if (costIcon != null && !string.IsNullOrEmpty(_costType))
            {
                switch (_costType)
                {
                    case "METAL":
                    case "METALL":
                    case "GOLD":
                        // The sprite is reloaded only when its name doesn't already contain the
                        // lowercase cost type, e.g. gold loads "shop/gold_price".
                        if (!costIcon.sprite.name.Contains(_costType.ToLower()))
                            costIcon.sprite = Resources.Load<Sprite>("shop/" + _costType.ToLower() + "_price");
                        break;
                }
            }

            if (animationIcon != null && setAnimation)
                animationIcon.SetActive(isHighlighted);

            // A card sprite is loaded only when the current sprite isn't already named after the
            // card ID.
            if (itemIcon != null && _cardID >= 0 && !itemIcon.sprite.name.Equals(_cardID.ToString()))
                itemIcon.sprite = CardInCollectionScript.GetSpriteByID(_cardID);

            if (itemBtn != null)
            {
                // Clearing first keeps repeated setups from stacking duplicate click handlers.
                itemBtn.onClick.RemoveAllListeners();
                itemBtn.onClick.AddListener(() =>
                {
                    if (ShopPanelController.instance.confirmPanel != null)
                    {
                        ShopPanelController.instance.confirmPanel.OpenConfirmPanel(this, thisImage, itemIcon, countText, costText, costIcon);
                    }
                });
            }
        }
        else
        {
            gameObject.SetActive(false);
            _inited = false;
        }
    }

    void OnDestroy()
    {
        if (_allShopItems != null)
            _allShopItems.Remove(this);
        // The null check keeps unsubscribing from failing when the profile manager is already
        // gone.
        if (ProfileManager.instance != null)
        {
            ProfileManager.instance.LoadingDone -= InitShopItem;
        }
    }
}
