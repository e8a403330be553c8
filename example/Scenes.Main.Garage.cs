// The host's build of the main scene's garage panel (the card collection): GaragePanelController with its tile
// prefab, and the CardInfoPopupPanel with its card view, stat lines, buttons and the eight deck slots.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Stat lines of the popup (its fields) and the captions the inspector gives them; DamageLabel's is set by code.</summary>
	static readonly string[,] statLines =
	{
		{ "HealthLabel", "Hitpoints" }, { "ArmorLabel", "Armor" }, { "DpsLabel", "Damage per second" }, { "DamageLabel", "" },
		{ "CrownDamageLabel", "Crown damage" }, { "AtackSpeedLabel", "Hit speed" }, { "TargetLabel", "Targets" },
		{ "MoveSpeedLabel", "Speed" }, { "RangeLabel", "Range" }, { "EngageTimeLabel", "Deploy time" }, { "CountLabel", "Count" },
		{ "LifeTimeLabel", "Lifetime" }, { "SpawnTimeLabel", "Spawn time" }, { "AreaRadiusLabel", "Radius" },
		{ "SpawnUnitInfo", "Spawns" }, { "SpawnUnitLevel", "Spawn level" },
	};

	static partial void BuildGaragePanel(GameObject canvas, PopupPanel panel)
	{
		GameObject go = panel.gameObject;
		GaragePanelController garage = go.AddComponent<GaragePanelController>();
		garage.cardPrefab = CardTilePrefab();
		garage.collectionParent = Ui<GridLayoutGroup>("Collection", go).transform;

		CardInfoPopupPanel popup = Ui<CardInfoPopupPanel>("CardInfoPopup", go, false);
		garage.cardInfoPanel = popup;
		GameObject pop = popup.gameObject;
		popup.shopPopupToggle = canvas.GetComponentInChildren<InterfaceManager>(true).shopToggle;
		popup.useBtn = Ui<Button>("useBtn", pop);
		popup.backBtn = Ui<Button>("backBtn", pop);
		popup.upgradeBtn = Ui<Button>("upgradeBtn", pop);
		popup.upgradeCostText = Label("upgradeCostText", popup.upgradeBtn.gameObject);
		Button close = Ui<Button>("closeBtn", pop);
		close.onClick.AddPersistentListener(popup.ClosePanel, "ClosePanel");
		popup.cImage = Ui<Image>("cImage", pop);
		popup.cLevelText = Label("cLevelText", pop);
		popup.cCostText = Label("cCostText", pop);
		popup.cCountSlider = Ui<Slider>("cCountSlider", pop);
		popup.cCountSlider.fillRect = Ui<Image>("Fill", popup.cCountSlider.gameObject).GetComponent<RectTransform>();
		popup.cUpArrow = Ui<Image>("cUpArrow", pop);
		popup.cCountText = Label("cCountText", pop);
		popup.cNameText = Label("cNameText", pop);
		popup.cStoryText = Label("cStoryText", pop);

		popup.StatParent = Obj("StatParent", pop);
		for (int i = 0; i < statLines.GetLength(0); i++)
		{
			StatsLine line = Ui<StatsLine>(statLines[i, 0], popup.StatParent);
			line.icon = Ui<Image>("icon", line.gameObject);
			line.icon.sprite = Blank(statLines[i, 0]);
			line.highlight = Ui<Image>("highlight", line.gameObject);
			line.fieldName = Label("fieldName", line.gameObject, statLines[i, 1]);
			line.fieldValue = Label("fieldValue", line.gameObject);
			typeof(CardInfoPopupPanel).GetField(statLines[i, 0]).SetValue(popup, line);
		}

		popup.DeckParent = Obj("DeckParent", pop, false);
		for (int i = 0; i < 8; i++)
		{
			CardTile(Obj("DeckSlot" + i, popup.DeckParent));
		}
	}

	/// <summary>The collection's tile prefab (an asset, as Unity loads it), built once per engine run.</summary>
	static CardInCollectionScript CardTilePrefab()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/CardTile");
		if (prefab == null)
		{
			prefab = new GameObject("CardTile", typeof(RectTransform));
			Engine.RegisterPrefab("ui/CardTile", prefab);
			CardTile(prefab);
		}
		return prefab.GetComponent<CardInCollectionScript>();
	}

	/// <summary>A card tile's parts on the object: picture, level, cost, count slider and text, arrow, and the tap button.</summary>
	static CardInCollectionScript CardTile(GameObject go)
	{
		CardInCollectionScript tile = go.AddComponent<CardInCollectionScript>();
		tile.button = go.AddComponent<Button>();
		tile.image = Ui<Image>("image", go);
		tile.levelText = Label("levelText", go);
		tile.costText = Label("costText", go);
		tile.countSlider = Ui<Slider>("countSlider", go);
		tile.countSliderFill = Ui<Image>("countSliderFill", tile.countSlider.gameObject);
		tile.countSliderFill.sprite = Blank("countSliderFill");
		tile.countSlider.fillRect = tile.countSliderFill.GetComponent<RectTransform>();
		tile.countText = Label("countText", go);
		tile.UpArrow = Ui<Image>("UpArrow", go);
		tile.UpArrow.sprite = Blank("UpArrow");
		return tile;
	}
}
