/*
 * Fills a popup with one card's stats at the level the player owns and previews what the next
 * level adds. From there the player can upgrade the card through a server request or swap it into
 * the current deck setup. InitiateOpenPanel copies header visuals from the tapped collection tile
 * and builds next-level data only when the owned count meets the requirement. It writes each stat
 * line with an increase suffix where the next level is higher. OnUpgradeBtn starts IEUpgradeCard,
 * which applies the server reply to the profile and reopens the panel, while SwitchPads flips
 * between the stats view and the deck-slot view that OnUseBtn fills.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class CardInfoPopupPanel : PopupPanel {

	[Header("Panel Control")]
	public Toggle shopPopupToggle;
	public Button useBtn;
	public Button backBtn;
	public Button upgradeBtn;
	public Text upgradeCostText;
	public GameObject StatParent;
	public GameObject DeckParent;

	[Header("Card Info")]
	public Image cImage;
	public Text cLevelText, cCostText;
	public Slider cCountSlider;
	/// <summary>
	/// Backing field for the fill Image; the property fetches it from the slider's fill rect on
	/// first use and caches it, so cCountSlider must be assigned before the panel opens.
	/// </summary>
	private Image _cCountSliderFill;
	private Image cCountSliderFill{
		get{
			if (_cCountSliderFill == null)
			{
				_cCountSliderFill = cCountSlider.fillRect.GetComponent<Image> ();
			}
			return _cCountSliderFill;
		}
	}
	public Image cUpArrow;
	public Text cCountText;
	public Text cNameText;
	public Text cStoryText;
	
	[Header("Card Stats")]
	public StatsLine HealthLabel;
	public StatsLine ArmorLabel;
	public StatsLine DpsLabel;
	public StatsLine DamageLabel;
	public StatsLine CrownDamageLabel;
	public StatsLine AtackSpeedLabel;
	public StatsLine TargetLabel;
	public StatsLine MoveSpeedLabel;
	public StatsLine RangeLabel;
	public StatsLine EngageTimeLabel;
	public StatsLine CountLabel;
	public StatsLine DurationLabel;
	public StatsLine LifeTimeLabel;
	public StatsLine SpawnTimeLabel;
	public StatsLine AreaRadiusLabel;
	public StatsLine SpawnUnitInfo;
	public StatsLine SpawnUnitLevel;
	
	[Header("-----------")]
	private CardInfo _cInfo;
	/// <summary>
	/// Stays null unless the card is upgradable, and every increase suffix depends on it being set.
	/// </summary>
	private CardInfo _cInfoNextLevel;
	private CardInCollectionScript _cRes;
	/// <summary>
	/// Filled once from DeckParent's children on the first OnUseBtn and reused afterwards.
	/// </summary>
	private List<CardInCollectionScript> cardsUIList;
	private bool upgradable = false;
	/// <summary>
	/// Set while an upgrade request is pending, so OnUpgradeBtn cannot start a second one.
	/// </summary>
	private bool upgradeInProgress = false;

	/// <summary>
	/// Also called on an already visible panel after an upgrade; then only the contents refresh,
	/// and OpenPanel and the use/back wiring are skipped. cRes supplies the header sprites and
	/// texts.
	/// </summary>
	public void InitiateOpenPanel(CardInfo cInfo, CardInCollectionScript cRes, bool withoutTween = false)
	{
		upgradeInProgress = false;
		// GetCardLevel returns -1 for a card not in the deck, which also differs from cInfo.level
		// and triggers the rebuild below.
		int level = BaseProfile.instance.playersDeck.GetCardLevel (cInfo.id);
		if (cInfo.level != level )
		{
			_cInfo = new CardInfo(cInfo, level);
		}else{
			_cInfo = cInfo;
		}
		_cRes = cRes;
		int countToNextLvl = Balance.GetCountToNextLevel (_cInfo.level, _cInfo.rarity);
		// Needs a next level (requirement above 0) and enough copies, e.g. a requirement of 4 with
		// 5 owned is upgradable and 3 owned is not; an unowned card's -1 count never meets a
		// positive requirement.
		upgradable = countToNextLvl > 0 && (BaseProfile.instance.playersDeck.GetCardCount (_cInfo.id) >= countToNextLvl );
		int costToNextLvl = Balance.GetCostToNextLevel (_cInfo.level, _cInfo.rarity);
		// A non-positive cost leaves the previous cost text in place.
		if (costToNextLvl > 0 && upgradeCostText != null)
			upgradeCostText.text = costToNextLvl.ToString();
		if( upgradable )
		{
			_cInfoNextLevel = new CardInfo(_cInfo, _cInfo.level + 1);
		}else{
			_cInfoNextLevel = null;
		}
		if (upgradeBtn != null)
		{
			upgradeBtn.interactable = upgradable;
			// Cleared on every call and re-added near the end only when upgradable, so repeated
			// opens never stack OnUpgradeBtn handlers.
			upgradeBtn.onClick.RemoveAllListeners();
		}
		// The header mirrors the tile's current state instead of recomputing it.
		cImage.sprite = cRes.image.sprite;
		cLevelText.text = cRes.levelText.text;
		cCostText.text = cRes.costText.text;
		cCountSlider.value = cRes.countSlider.value;
		cCountSliderFill.sprite = cRes.countSliderFill.sprite;
		cCountText.text = cRes.countText.text;
		if (upgradable){
			cUpArrow.sprite = cRes.UpArrow.sprite;
			cUpArrow.enabled = true;
		}else{
			cUpArrow.enabled = false;
		}
		cNameText.text = Localization.instance.GetTextByKey (_cInfo.name);
		// For power_up cards, %T% becomes lifetime and %V% the largest of speed, range, damage and
		// armor, each cast to int; e.g. speed 12.5, range 0, damage 10, armor 0 gives "12".
		if (_cInfo.cclass == "power_up")
		{
			int max_val = Mathf.Max (Mathf.Max ((int) _cInfo.speed, (int) _cInfo.range), Mathf.Max (_cInfo.damage, (int) _cInfo.armor));
			cStoryText.text = Localization.instance.GetTextByKey (_cInfo.name + "_def").Replace ("%T%", _cInfo.lifetime.ToString ()).Replace ("%V%", max_val.ToString ());
			cStoryText.text += "\n" + Localization.instance.GetTextByKey ("also_universal");
		}else{
			cStoryText.text = Localization.instance.GetTextByKey (_cInfo.name + "_def");
			if (_cInfo.country.Equals("universal"))
				cStoryText.text += "\n\n" + Localization.instance.GetTextByKey("universaltroops");
		}

		// Each stat block follows one pattern: write the current value, clear the highlight, then,
		// if next-level data exists and its value is strictly higher, append the difference as
		// colored rich text and enable the highlight. Equal or lower values get no suffix.
		HealthLabel.fieldValue.text = _cInfo.hp.ToString ();
		HealthLabel.highlight.enabled = false;
		if (_cInfoNextLevel != null)
		{
			int dif = _cInfoNextLevel.hp - _cInfo.hp;
			if (dif > 0)
			{
				HealthLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif + "</color>";
				HealthLabel.highlight.enabled = true;
			}
		}
		// For power_up cards this and several later stats show a percent sign on both the value
		// and the increase.
		ArmorLabel.fieldValue.text = _cInfo.armor.ToString ();
		if (_cInfo.cclass == "power_up") {
			ArmorLabel.fieldValue.text += "%";
		}
		ArmorLabel.highlight.enabled = false;
		if (_cInfoNextLevel != null)
		{
			float dif = _cInfoNextLevel.armor - _cInfo.armor;
			if (dif > 0f)
			{
				// The increase is rounded up, e.g. a gain of 2.2 shows as +3, while the base value
				// keeps its float format.
				ArmorLabel.fieldValue.text += " <color=#A9DA55FF>+" + Mathf.CeilToInt(dif);
				if (_cInfo.cclass == "power_up") {
					ArmorLabel.fieldValue.text += "%";
				}
				ArmorLabel.fieldValue.text += "</color>";
				ArmorLabel.highlight.enabled = true;
			}
		}

		// Damage divided by hit_speed, truncated to int, e.g. 100 / 1.5 shows 66. When hit_speed
		// is 0 this line is hidden further down.
		DpsLabel.fieldValue.text = ((int)(_cInfo.damage / _cInfo.hit_speed)).ToString();
		DpsLabel.highlight.enabled = false;
		if (_cInfoNextLevel != null)
		{
			// The increase is the difference of the two truncated values, e.g. 66 now and 73 next
			// shows +7.
			int dif = (int)(_cInfoNextLevel.damage / _cInfoNextLevel.hit_speed) - (int)(_cInfo.damage / _cInfo.hit_speed);
			if (dif > 0)
			{
				DpsLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif + "</color>";
				DpsLabel.highlight.enabled = true;
			}
		}

		DamageLabel.fieldValue.text = _cInfo.damage.ToString();
		DamageLabel.highlight.enabled = false;
		// The field name is set too: area-radius cards read area damage, and power_up cards always
		// keep the plain damage name.
		if (_cInfo.cclass == "power_up") {
			DamageLabel.fieldValue.text += "%";
			DamageLabel.fieldName.text = Localization.GetText("damage");
		} else if (!_cInfo.area_radius.Equals(0f)) {
			DamageLabel.fieldName.text = Localization.GetText("areadamage");
		} else {
			DamageLabel.fieldName.text = Localization.GetText("damage");
		}
		if (_cInfoNextLevel != null)
		{
			int dif = _cInfoNextLevel.damage - _cInfo.damage;
			if (dif > 0)
			{
				DamageLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif;
				if (_cInfo.cclass == "power_up") {
					DamageLabel.fieldValue.text += "%";
				}
				DamageLabel.fieldValue.text += "</color>";
				DamageLabel.highlight.enabled = true;
			}
		}
		
		CrownDamageLabel.fieldValue.text = _cInfo.crown_damage.ToString();
		CrownDamageLabel.highlight.enabled = false;
		if (_cInfo.cclass == "power_up") {
			CrownDamageLabel.fieldValue.text += "%";
		}
		if (_cInfoNextLevel != null)
		{
			int dif = _cInfoNextLevel.crown_damage - _cInfo.crown_damage;
			if (dif > 0)
			{
				CrownDamageLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif;
				if (_cInfo.cclass == "power_up") {
					CrownDamageLabel.fieldValue.text += "%";
				}
				CrownDamageLabel.fieldValue.text += "</color>";
				CrownDamageLabel.highlight.enabled = true;
			}
		}
		
		AtackSpeedLabel.fieldValue.text = _cInfo.hit_speed.ToString();
		AtackSpeedLabel.highlight.enabled = false;
		if (_cInfo.cclass == "power_up") {
			AtackSpeedLabel.fieldValue.text += "%";
		}
		if (_cInfoNextLevel != null)
		{
			float dif = _cInfoNextLevel.hit_speed - _cInfo.hit_speed;
			if (dif > 0f)
			{
				AtackSpeedLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif;
				if (_cInfo.cclass == "power_up") {
					AtackSpeedLabel.fieldValue.text += "%";
				}
				AtackSpeedLabel.fieldValue.text += "</color>";
				AtackSpeedLabel.highlight.enabled = true;
			}
		}
		
		// The target text comes from the key "target_" plus the target value; this line has no
		// highlight handling.
		TargetLabel.fieldValue.text = Localization.instance.GetTextByKey ("target_" + _cInfo.target);
		
		MoveSpeedLabel.fieldValue.text = _cInfo.speed.ToString();
		MoveSpeedLabel.highlight.enabled = false;
		if (_cInfo.cclass == "power_up") {
			MoveSpeedLabel.fieldValue.text += "%";
		}
		if (_cInfoNextLevel != null)
		{
			float dif = _cInfoNextLevel.speed - _cInfo.speed;
			if (dif > 0f)
			{
				MoveSpeedLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif;
				if (_cInfo.cclass == "power_up") {
					MoveSpeedLabel.fieldValue.text += "%";
				}
				MoveSpeedLabel.fieldValue.text += "</color>";
				MoveSpeedLabel.highlight.enabled = true;
			}
		}
		
		RangeLabel.fieldValue.text = _cInfo.range.ToString();
		RangeLabel.highlight.enabled = false;
		if (_cInfo.cclass == "power_up") {
			RangeLabel.fieldValue.text += "%";
		}
		if (_cInfoNextLevel != null)
		{
			float dif = _cInfoNextLevel.range - _cInfo.range;
			if (dif > 0f)
			{
				RangeLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif;
				if (_cInfo.cclass == "power_up") {
					RangeLabel.fieldValue.text += "%";
				}
				RangeLabel.fieldValue.text += "</color>";
				RangeLabel.highlight.enabled = true;
			}
		}
		
		// Shows exit_time, and the visibility rules below hide it when that is 0 or 1.
		EngageTimeLabel.fieldValue.text = _cInfo.exit_time.ToString();
		EngageTimeLabel.highlight.enabled = false;
		if (_cInfoNextLevel != null)
		{
			float dif = _cInfoNextLevel.exit_time - _cInfo.exit_time;
			if (dif > 0f)
			{
				EngageTimeLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif + "</color>";
				EngageTimeLabel.highlight.enabled = true;
			}
		}
		
		CountLabel.fieldValue.text = _cInfo.count.ToString();
		// %C% in the description gets the plain count before the increase suffix is appended, so
		// the text never holds the rich-text markup.
		if (!string.IsNullOrEmpty (CountLabel.fieldValue.text))
			cStoryText.text = cStoryText.text.Replace ("%C%", CountLabel.fieldValue.text);
		CountLabel.highlight.enabled = false;
		if (_cInfoNextLevel != null)
		{
			int dif = _cInfoNextLevel.count - _cInfo.count;
			if (dif > 0)
			{
				CountLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif + "</color>";
				CountLabel.highlight.enabled = true;
			}
		}
		
		LifeTimeLabel.fieldValue.text = _cInfo.lifetime.ToString();
		LifeTimeLabel.highlight.enabled = false;
		if (_cInfoNextLevel != null)
		{
			int dif = _cInfoNextLevel.lifetime - _cInfo.lifetime;
			if (dif > 0)
			{
				LifeTimeLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif + "</color>";
				LifeTimeLabel.highlight.enabled = true;
			}
		}
		
		SpawnTimeLabel.fieldValue.text = _cInfo.spawn_time.ToString();
		// Same order as for count: %ST% is filled with the bare spawn time before any suffix is
		// added.
		if (!string.IsNullOrEmpty (SpawnTimeLabel.fieldValue.text))
			cStoryText.text = cStoryText.text.Replace ("%ST%", SpawnTimeLabel.fieldValue.text);
		SpawnTimeLabel.highlight.enabled = false;
		if (_cInfoNextLevel != null)
		{
			int dif = _cInfoNextLevel.spawn_time - _cInfo.spawn_time;
			if (dif > 0)
			{
				SpawnTimeLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif + "</color>";
				SpawnTimeLabel.highlight.enabled = true;
			}
		}
		
		AreaRadiusLabel.fieldValue.text = _cInfo.area_radius.ToString();
		AreaRadiusLabel.highlight.enabled = false;
		if (_cInfo.cclass == "power_up") {
			AreaRadiusLabel.fieldValue.text += "%";
		}
		if (_cInfoNextLevel != null)
		{
			float dif = _cInfoNextLevel.area_radius - _cInfo.area_radius;
			if (dif > 0f)
			{
				AreaRadiusLabel.fieldValue.text += " <color=#A9DA55FF>+" + dif;
				if (_cInfo.cclass == "power_up") {
					AreaRadiusLabel.fieldValue.text += "%";
				}
				AreaRadiusLabel.fieldValue.text += "</color>";
				AreaRadiusLabel.highlight.enabled = true;
			}
		}
		
		SpawnUnitInfo.fieldValue.text = Localization.instance.GetTextByKey (_cInfo.spawn_unit);
		SpawnUnitInfo.highlight.enabled = false;
		
		SpawnUnitLevel.fieldValue.text = _cInfo.spawn_level.ToString();
		SpawnUnitLevel.highlight.enabled = false;
		// %L% gets the bare spawn level before the increase suffix is appended.
		if (!string.IsNullOrEmpty (SpawnUnitLevel.fieldValue.text))
			cStoryText.text = cStoryText.text.Replace ("%L%", SpawnUnitLevel.fieldValue.text);
		if (_cInfoNextLevel != null)
		{
			float dif = _cInfoNextLevel.spawn_level - _cInfo.spawn_level;
			if (dif > 0f)
			{
				SpawnUnitLevel.fieldValue.text += " <color=#A9DA55FF>+" + dif + "</color>";
				SpawnUnitLevel.highlight.enabled = true;
			}
		}
		
		// Visibility is decided last and only from current-level values: a line with a zero or
		// empty value is hidden even if the next level would raise it. Count shows only above 1,
		// and both spawn lines depend on spawn_unit alone.
		SetLabelActive(HealthLabel.gameObject, (_cInfo.hp != 0));
		SetLabelActive(ArmorLabel.gameObject, !_cInfo.armor.Equals(0f));
		SetLabelActive(DpsLabel.gameObject, (_cInfo.damage != 0) && !_cInfo.hit_speed.Equals(0f));
		SetLabelActive(DamageLabel.gameObject, (_cInfo.damage != 0));
		SetLabelActive(CrownDamageLabel.gameObject, (_cInfo.crown_damage != 0));
		SetLabelActive(AtackSpeedLabel.gameObject, (!_cInfo.hit_speed.Equals(0f)));
		SetLabelActive(TargetLabel.gameObject, (_cInfo.target != string.Empty));
		SetLabelActive(MoveSpeedLabel.gameObject, (!_cInfo.speed.Equals(0f)));
		SetLabelActive(RangeLabel.gameObject, (!_cInfo.range.Equals(0f)));
		SetLabelActive(EngageTimeLabel.gameObject, (!_cInfo.exit_time.Equals(0f) && !_cInfo.exit_time.Equals(1f)));
		SetLabelActive(CountLabel.gameObject, (_cInfo.count > 1));
		SetLabelActive(LifeTimeLabel.gameObject, (_cInfo.lifetime != 0));
		SetLabelActive(SpawnTimeLabel.gameObject, (_cInfo.spawn_time != 0));
		SetLabelActive(AreaRadiusLabel.gameObject, (!_cInfo.area_radius.Equals(0f)));
		SetLabelActive(SpawnUnitInfo.gameObject, (_cInfo.spawn_unit != string.Empty));
		SetLabelActive(SpawnUnitLevel.gameObject, (_cInfo.spawn_unit != string.Empty));

		// Restores the stats view in case the deck-slot view was left open from an earlier
		// OnUseBtn.
		SwitchPads (true);
		if (upgradeBtn != null && upgradable){
			upgradeBtn.onClick.AddListener(OnUpgradeBtn);
		}
		// Use and back listeners are wired only on first open; refreshing a visible panel keeps
		// the existing ones.
		if (!isShowing)
		{
			OpenPanel (withoutTween);
			if (useBtn != null)
			{
				useBtn.onClick.RemoveAllListeners();
				useBtn.onClick.AddListener(OnUseBtn);
			}
			if (backBtn != null)
			{
				backBtn.onClick.RemoveAllListeners();
				backBtn.onClick.AddListener(OnBackBtn);
			}
		}
	}

	/// <summary>
	/// Calls SetActive only when the state actually changes, and skips a missing object.
	/// </summary>
	private void SetLabelActive(GameObject obj, bool state)
	{
		if (obj == null)
			return;
		if (obj.activeSelf != state)
			obj.SetActive (state);
	}

	/// <summary>
	/// Does nothing while a request is pending. With enough metal for the current level's cost it
	/// disables the button and starts the request; otherwise it switches on the shop toggle.
	/// </summary>
	private void OnUpgradeBtn()
	{
		if (!upgradeInProgress && _cInfo != null)
		{
			if(BaseProfile.instance.metal >= Balance.GetCostToNextLevel(_cInfo.level, _cInfo.rarity))
			{
				if (upgradeBtn != null)
					upgradeBtn.interactable = false;
				StartCoroutine(IEUpgradeCard());
			}
			else
			{
				StopCoroutine(IEUpgradeCard());
				if (shopPopupToggle != null)
					shopPopupToggle.isOn = true;
			}
		}
	}

	/// <summary>
	/// Posts the player's unique id and the card id to update_card and yields one frame at a time
	/// until the request finishes. A valid success reply updates metal, xp, card count and level,
	/// refreshes the collection and the tile, then reopens this panel with next-level data.
	/// </summary>
	IEnumerator IEUpgradeCard()
	{
		upgradeInProgress = true;
		WWWForm form = new WWWForm ();
		form.AddField ("UID", BaseProfile.instance.uniqueid);
		form.AddField ("CARD_ID", _cInfo.id);
		WWW www = new WWW (LoginManager.serverURL + "api/method/update_card", form);
		while (!www.isDone)
			yield return null;
		if (www.error == null)
		{
			// Cleared as soon as any reply arrives, before parsing, so none of the later branches
			// leaves an upgrade marked pending.
			upgradeInProgress = false;
			AMUtils.AMJSONObject jobj = new AMUtils.AMJSONObject (www.text, false);
			www.Dispose ();
			if (jobj.HasField("status"))
			{
				if (jobj.GetField("status").b)
				{
					// All five fields must be present; otherwise nothing is applied and an
					// unknown-error popup is shown.
					string[] fieldsToVerify = {"xp", "add_xp", "card_id", "level", "count"};
					if (jobj.HasFields(fieldsToVerify))
					{
						// Metal comes from the reply's "metall" field when present; otherwise the
						// cost for the level before the upgrade is subtracted locally.
						if (jobj.HasField("metall"))
							BaseProfile.instance.metal = (int)jobj.GetField("metall").n;
						else
							BaseProfile.instance.metal -= Balance.GetCostToNextLevel(_cInfo.level, _cInfo.rarity);
						BaseProfile.instance.exp = (int)jobj.GetField("xp").n;
						// Count and level are keyed by the card id in the reply, not by _cInfo.id.
						BaseProfile.instance.playersDeck.SetCardCount((int)jobj.GetField("card_id").n, (int)jobj.GetField("count").n);
						BaseProfile.instance.playersDeck.SetCardLevel((int)jobj.GetField("card_id").n, (int)jobj.GetField("level").n);
						AnalytiAll.EventManager.LogEvent("Upgrade Card (ID: " + (int)jobj.GetField("card_id").n + ")", Main.toDictionary("level", ((int)jobj.GetField("level").n).ToString()));

						GaragePanelController.instance.RefreshCollection();
						_cRes.InitCardInCollection((int)jobj.GetField("card_id").n, (int)jobj.GetField("level").n, (int)jobj.GetField("count").n, null);
						// Passing the next-level data lets InitiateOpenPanel compare it with the
						// deck's newly stored level and rebuild it if they differ.
						InitiateOpenPanel(_cInfoNextLevel, _cRes);
					}
					else
						InfoPopupController.ThrowUnknownError(false);
				}
				else
				{
					// A false status ends the upgrade quietly, with no popup.
					upgradeInProgress = false;
					yield break;
				}
			}
			else
			{
				// A reply without a status field is logged with its contents and shown as an
				// unknown error.
				AnalytiAll.EventManager.LogEvent ("CardInfoPopupPanel.cs Error", Main.toDictionary("bad json", jobj.ToString()));
				InfoPopupController.ThrowUnknownError(false);
				upgradeInProgress = false;
				yield break;
			}
		}
		else
		{
			// A transport error is logged and shown as a connection error, and the request is
			// disposed before the popup.
			AnalytiAll.EventManager.LogEvent ("CardInfoPopupPanel.cs Error", Main.toDictionary("connection error", www.error));
			www.Dispose ();
			InfoPopupController.ThrowConnectionError(false);
			upgradeInProgress = false;
			yield break;
		}
		upgradeInProgress = false;
	}

	/// <summary>
	/// Switches to the deck-slot view and makes each slot of the current setup a target: tapping
	/// slot i puts this card there, saves that setup and closes the panel. Each UI slot reads setup
	/// entry i, so the setup needs at least as many entries as there are slot tiles.
	/// </summary>
	private void OnUseBtn()
	{
		SwitchPads (false);
		if (cardsUIList == null)
			cardsUIList = new List<CardInCollectionScript> (DeckParent.GetComponentsInChildren<CardInCollectionScript> ());
		for (int i = 0; i < cardsUIList.Count; i++)
		{
			// Copies i so each lambda captures its own slot index rather than the shared loop
			// variable.
			int ind = i;
			int card_id = BaseProfile.instance.playersDeck.setup [BaseProfile.instance.currentSet] [i];
			if (card_id < 0)
				Debug.LogError ("Card ID < 0 !");
			
			cardsUIList [i].InitCardInCollection (card_id, BaseProfile.instance.playersDeck.GetCardLevel (card_id), BaseProfile.instance.playersDeck.GetCardCount (card_id), null);
			cardsUIList[i].button.onClick.RemoveAllListeners();
			cardsUIList[i].button.onClick.AddListener(
				() =>
				{
					// RemoveAt followed by Insert at the same index replaces one slot and keeps
					// the list length and the other slots' positions.
					BaseProfile.instance.playersDeck.setup [BaseProfile.instance.currentSet].RemoveAt (ind);
					BaseProfile.instance.playersDeck.setup [BaseProfile.instance.currentSet].Insert(ind, _cInfo.id);
					BaseProfile.instance.playersDeck.SaveSetups (BaseProfile.instance.currentSet);
					AnalytiAll.EventManager.LogEvent ("Add Card To Army (ID: " + _cInfo.id + ")", Main.toDictionary ("level", _cInfo.level.ToString ()));
					NTSound.PlayOneShot ("tap");
					ClosePanel ();
				}
			);
		}
	}

	/// <summary>
	/// Shows either the stats pad with use and upgrade buttons or the deck pad with the back
	/// button. The use button stays hidden while the card is already in the current setup, and
	/// upgrade shows only when a next level has a positive cost. It reads _cInfo, so it must not
	/// run before InitiateOpenPanel.
	/// </summary>
	public void SwitchPads(bool statsPadEnabled)
	{
		if (StatParent != null && StatParent.activeSelf != statsPadEnabled) {
			StatParent.SetActive(statsPadEnabled);
		}
		if (useBtn != null) {
			if (BaseProfile.instance.playersDeck.setup [BaseProfile.instance.currentSet].Contains (_cInfo.id)) {
				if (useBtn.gameObject.activeSelf)
					useBtn.gameObject.SetActive (false);
			} else {
				if (useBtn.gameObject.activeSelf != statsPadEnabled) {
					useBtn.gameObject.SetActive (statsPadEnabled);
				}
			}
		}
		if (upgradeBtn != null) {
			upgradeBtn.gameObject.SetActive(statsPadEnabled && Balance.GetCostToNextLevel (_cInfo.level, _cInfo.rarity) > 0);
		}
		if (DeckParent != null && DeckParent.activeSelf == statsPadEnabled) {
			DeckParent.SetActive(!statsPadEnabled);
		}
		if (backBtn != null && backBtn.gameObject.activeSelf == statsPadEnabled) {
			backBtn.gameObject.SetActive(!statsPadEnabled);
		}
	}

	public void OnBackBtn()
	{
		SwitchPads (true);
	}
}
