using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OpenTrophyPopup : PopupPanel
{
    public LootInTrophy lootSpacer;
    public Transform lootGrid;
    private List<LootInTrophy> lootList;

    public void OpenTrophyPanel(Dictionary<string, int> loot)
    {
        // Existing grid children are reused, hidden ones too (the popup is closed when this runs);
        // only the shortfall is instantiated below.
        lootList = lootGrid.GetComponentsInChildren<LootInTrophy>(true).ToList();

        int onBound;
        int filledSlots = 0;
        if (loot != null && loot.Count > 0)
        {
            onBound = loot.Count - lootList.Count;
            if (onBound > 0)
            {
                LootInTrophy newLoot;
                Vector3 tempPos;
                for (int i = 0; i < onBound; i++)
                {
                    newLoot = Instantiate(lootSpacer);
                    newLoot.transform.SetParent(lootGrid);
                    newLoot.transform.localScale = Vector3.one;
                    tempPos = newLoot.transform.localPosition;
                    // Zero z keeps the new item in the grid's plane whatever position Instantiate
                    // gave it.
                    tempPos.z = 0f;
                    newLoot.transform.localPosition = tempPos;
                    lootList.Add(newLoot);
                }
            }

            onBound = loot.Count;
            for (int i = 0; i < onBound; i++)
            {
                filledSlots++;
                // Dictionary keys and values enumerate in the same order, so index i pairs a key
                // with its own count.
                lootList[i].gameObject.SetActive(true);
                lootList[i].SetLoot(loot.Keys.ElementAt(i), loot.Values.ElementAt(i));
            }
        }
        // Every slot after the filled ones is hidden, and with null or empty loot all of them
        // are.
        if (filledSlots < lootList.Count)
        {
            onBound = lootList.Count;
            for (int i = filledSlots; i < onBound; i++)
            {
                lootList[i].gameObject.SetActive(false);
            }
        }

        OpenPanel(false);
    }

}
