// The host's build of the main scene's trophy parts: the trophy panel's four slots (TrophySlot0..3, each a button with
// its image, slider, labels and ready pad), the start/open-now dialog, the loot popup (one LootInTrophy in its grid,
// kept outside the panel so the shop can show a bought trophy's loot), and the trophy manager with the notification
// setter.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void BuildTrophyPanel(GameObject canvas, PopupPanel panel)
	{
		GameObject managerObject = Obj("TrophyManager", canvas);
		TrophyManager manager = managerObject.AddComponent<TrophyManager>();
		managerObject.AddComponent<NotificationSetter>();
		manager.slots = new List<TrophyObject>();
		for (int i = 0; i < 4; i++)
		{
			TrophyObject slot = Ui<TrophyObject>("TrophySlot" + i, panel.gameObject);
			slot.slotID = i;
			slot.button = slot.gameObject.AddComponent<Button>();
			slot.image = Ui<Image>("image", slot.gameObject);
			slot.image.sprite = Blank("box");
			slot.slider = Ui<Slider>("slider", slot.gameObject);
			slot.timeLabel = Label("timeLabel", slot.gameObject);
			slot.activeTimeLabel = Label("activeTimeLabel", slot.gameObject);
			slot.readyToOpenPad = Ui<Image>("readyToOpenPad", slot.gameObject, false);
			manager.slots.Add(slot);
		}

		StartTrophyDialogPopup dialog = Ui<StartTrophyDialogPopup>("startTrophyDialogPopup", canvas, false);
		dialog.trophyImage = Ui<Image>("trophyImage", dialog.gameObject);
		dialog.timeLabel = Label("timeLabel", dialog.gameObject);
		dialog.cardsLabel = Label("cardsLabel", dialog.gameObject);
		dialog.costLabel = Label("costLabel", dialog.gameObject);
		dialog.confirmButton = Ui<Button>("confirmButton", dialog.gameObject);
		Ui<Button>("closeButton", dialog.gameObject).onClick.AddPersistentListener(dialog.ClosePanel, "ClosePanel");
		manager.startTrophyDialogPopup = dialog;

		OpenTrophyPopup loot = Ui<OpenTrophyPopup>("openTrophyPopup", canvas, false);
		loot.lootGrid = Ui<GridLayoutGroup>("lootGrid", loot.gameObject).transform;
		loot.lootSpacer = Ui<LootInTrophy>("lootSpacer", loot.lootGrid.gameObject);
		loot.lootSpacer.lootImage = Ui<Image>("lootImage", loot.lootSpacer.gameObject);
		loot.lootSpacer.lootCount = Label("lootCount", loot.lootSpacer.gameObject);
		Ui<Button>("closeButton", loot.gameObject).onClick.AddPersistentListener(loot.ClosePanel, "ClosePanel");
		manager.openTrophyPopup = loot;
	}
}
