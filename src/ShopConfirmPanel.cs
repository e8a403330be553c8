/*
 * Runs an in-game shop purchase for one item from a popup panel. StartBuyItem logs a request event
 * chosen by the item's ShopBalance type, then starts the IEStartBuyItem coroutine unless one is
 * already running. The coroutine posts the profile's unique ID and itemID to the server and reads
 * the JSON reply. A reply with "cards" opens a trophy. A reply with a true "status" updates metal,
 * card counts, currency and the cached cost. A false status plays a "wrong" sound. The
 * buyingInProgress flag is shared by all these methods, and itemID and shopItem must already hold
 * the current item.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public partial class ShopConfirmPanel : PopupPanel {

    public Image ItemPad;
    public Image ItemIcon;

    public GameObject TrophyCountPad;
    Text lootCardsLabel;
    public GameObject MetalCountPad;
    Text MetalCountValue;

    public CardInCollectionScript ItemCard;

    public Text CostValue;
    public Image CostIcon;
    public Button BuyButton;

    private int itemID;
    private ShopItemScript shopItem;
    private bool buyingInProgress;

    public void OnClosePanel() {

        // Clearing the flag lets a later StartBuyItem start a new request.
        buyingInProgress = false;

        StopCoroutine(IEStartBuyItem());
    }

    private void StartBuyItem() {

        // itemID must exist in ShopBalance; an unknown ID gives null here, and the Contains call
        // below would then throw.
        string _typeString = ShopBalance.GetType(itemID);

        // Contains is a substring test, so a type such as "CARD12" matches CARD; METAL is tested
        // first.
        if (_typeString.Contains("METAL")) {
            AnalytiAll.EventManager.LogEvent("Ingame Shop - Request Purchase - METAL (ID: " + itemID + ")");
        } else if (_typeString.Contains("CARD")) {
            AnalytiAll.EventManager.LogEvent("Ingame Shop - Request Purchase - CARD (ID: " + itemID + ")");
        } else if (_typeString.Contains("TROPHY")) {
            AnalytiAll.EventManager.LogEvent("Ingame Shop - Request Purchase - TROPHY (ID: " + itemID + ")");
        } else {
            AnalytiAll.EventManager.LogEvent("Ingame Shop - Request Purchase - (?) (ID: " + itemID + ")");
        }

        // The request event above is logged even when this check blocks a second, concurrent
        // request.
        if (!buyingInProgress) {
            Debug.Log("StartBuyItem");
            StartCoroutine(IEStartBuyItem());
        }
    }

    private IEnumerator IEStartBuyItem() {
        buyingInProgress = true;

        WWWForm form = new WWWForm();
        form.AddField("UID", BaseProfile.instance.uniqueid);
        form.AddField("ID", itemID);

        WWW _requestBuyItem = new WWW(LoginManager.serverURL + "api/method/buy_no_inapp", form);
        // Polls once per frame until the request finishes.
        while (!_requestBuyItem.isDone) {
            yield return null;
        }

        if (_requestBuyItem.error == null) {
            // The flag is cleared before parsing, so a reply with neither "cards" nor "status"
            // ends with nothing changed and a new purchase allowed.
            buyingInProgress = false;

            string _responceStr = _requestBuyItem.text;
            AMUtils.AMJSONObject _responceJson = new AMUtils.AMJSONObject(_responceStr, false);
            _requestBuyItem.Dispose();

            if (_responceJson.HasField("cards")) {
                TrophyManager.instance.OpenTrophyByWWWString(_responceStr);

                AnalytiAll.EventManager.LogEvent("Ingame Shop - Purchase Confirmed - TROPHY (ID: " + itemID + ")");

                // Metal is reduced by the cost cached in ShopBalance, not by a value from this
                // reply.
                BaseProfile.instance.metal = BaseProfile.instance.metal - ShopBalance.GetCost(itemID);

                OpenConfirmPanel(shopItem, shopItem.thisImage, shopItem.itemIcon, shopItem.countText, shopItem.costText, shopItem.costIcon);

                ShopItemScript.RefreshAllShopItems();
            } else if (_responceJson.HasField("status")) {
                if (_responceJson.GetField("status").b) {

                    bool _refreshNeeded = false;

                    /* десериализация ответа сервера */
                    if (_responceJson.HasField("value")) {
                        string _refItemTypeString = ShopBalance.GetType(itemID);
                        if (_refItemTypeString.Contains("METAL")) {
                            AnalytiAll.EventManager.LogEvent("Ingame Shop - Purchase Confirmed - METAL (ID: " + itemID + ")");
                            // "value" is the new absolute metal total, cast from the JSON number.
                            BaseProfile.instance.metal = (int)_responceJson.GetField("value").n;
                            _refreshNeeded = true;
                        } else if (_refItemTypeString.Contains("CARD")) {
                            AnalytiAll.EventManager.LogEvent("Ingame Shop - Purchase Confirmed - CARD (ID: " + itemID + ")");
                            // The card ID is built from the digits in the type string; for
                            // example, "CARD12" gives "12" and then 12, and "value" becomes that
                            // card's new count.
                            int _id = int.Parse(new string(_refItemTypeString.Where(char.IsDigit).ToArray()));
                            BaseProfile.instance.playersDeck.SetCardCount(_id, (int)_responceJson.GetField("value").n);
                        } else {
                            AnalytiAll.EventManager.LogEvent("Ingame Shop - Purchase Confirmed - (?) (ID: " + itemID + ")");
                        }
                    }
                    if (_responceJson.HasField("cost_type") && _responceJson.HasField("currency_value")) {
                        // Both "METAL" and "METALL" set metal; "currency_value" replaces the
                        // balance outright; other currency types are ignored.
                        switch (_responceJson.GetField("cost_type").str) {
                            case "METAL":
                            case "METALL":
                                BaseProfile.instance.metal = (int)_responceJson.GetField("currency_value").n;
                                break;
                            case "GOLD":
                                BaseProfile.instance.gold = (int)_responceJson.GetField("currency_value").n;
                                break;
                            default: break;
                        }
                    }
                    if (_responceJson.HasField("cost")) {
                        int _dynamicCost = (int)_responceJson.GetField("cost").n;
                        // If the server cost differs from the cached one, for example 120 against
                        // 100, the table and label become 120 and the item is re-initialised.
                        if (_dynamicCost != ShopBalance.GetCost(itemID)) {
                            ShopBalance.SetNewCost(itemID, _dynamicCost);
                            CostValue.text = ShopBalance.GetCost(itemID).ToString();
                            _refreshNeeded = true;
                        }
                    }
                    // A card purchase alone does not set this flag; only a metal purchase or a
                    // cost change does.
                    if (_refreshNeeded) {
                        shopItem.ReInitShopItem();
                    }


                    OpenConfirmPanel(shopItem, shopItem.thisImage, shopItem.itemIcon, shopItem.countText, shopItem.costText, shopItem.costIcon);

                    ShopItemScript.RefreshAllShopItems();
                } else {
                    AnalytiAll.EventManager.LogEvent("Ingame Shop - Purchase Not Allowed (ID: " + itemID + ")");

                    NTSound.PlayOneShot("wrong");
                }
            }
        } else {
            // On a network error the request is disposed, a connection error popup is shown, and
            // the flag is cleared so the purchase can be retried.
            Debug.LogError(_requestBuyItem.error);

            AnalytiAll.EventManager.LogEvent("Ingame Shop - Purchase Error (ID: " + itemID + ")", Main.toDictionary("connection error", _requestBuyItem.error));


            _requestBuyItem.Dispose();

            InfoPopupController.ThrowConnectionError(false);

            buyingInProgress = false;
        }

    }

}
