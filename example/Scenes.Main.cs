// The host's build of the main scene ("MainMenu", loaded from the main scene's bundle): the menu with its tabs and
// panels, the managers, and the loading overlay. Each panel's content is built by its own file (the hooks below).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildMain()
	{
		GameObject managers = Root("Managers");
		GameObject canvas = Root("Canvas");
		InterfaceManager menu = Ui<InterfaceManager>("Menu", canvas);
		menu.mainScreenToggle = Ui<Toggle>("MainToggle", canvas);
		menu.toggles = new List<Toggle>();
		menu.panels = new List<PopupPanel>();
		foreach (string tab in new[] { "Shop", "Garage", "Trophy", "Settings" })
		{
			menu.toggles.Add(Ui<Toggle>(tab + "Toggle", canvas));
			menu.panels.Add(Panel(tab + "Panel", canvas));
		}
		menu.shopToggle = menu.toggles[0];
		menu.garageToggle = menu.toggles[1];
		InfoPopupController info = Ui<InfoPopupController>("InfoPopup", canvas);
		info.errorPopup = Ui<TextPopup>("ErrorPopup", canvas, false);
		info.errorPopup.panel = info.errorPopup.GetComponent<PopupPanel>();
		info.errorPopup.textLabel = Label("errorLabel", info.errorPopup.gameObject);
		BuildMenu(managers, canvas, menu);
		BuildShopPanel(canvas, menu.panels[0]);
		BuildGaragePanel(canvas, menu.panels[1]);
		BuildTrophyPanel(canvas, menu.panels[2]);
		BuildSettingsPanel(canvas, menu.panels[3]);
		BuildBattleButton(canvas);
	}

	/// <summary>The managers, the menu's labels and the loading overlay.</summary>
	static partial void BuildMenu(GameObject managers, GameObject canvas, InterfaceManager menu);

	static partial void BuildShopPanel(GameObject canvas, PopupPanel panel);

	static partial void BuildGaragePanel(GameObject canvas, PopupPanel panel);

	static partial void BuildTrophyPanel(GameObject canvas, PopupPanel panel);

	static partial void BuildSettingsPanel(GameObject canvas, PopupPanel panel);

	static partial void BuildBattleButton(GameObject canvas);
}
