/*
 * Keeps the player's owned cards and three deck setups of card ids. At construction the setups are
 * loaded from PlayerPrefsX keys playerSetup_0 to playerSetup_2, with -1 and 8 as defaults, and
 * SaveSetups writes them back. The card list starts empty and grows only through the add and set
 * methods. Lookups return -1 for an unknown id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AMUtils;

public class Deck
{
	private List<Card> _cardList;
	public List<int>[] setup;
	public AMJSONObject serverSetupsCache = null;

	public Deck()
	{
		setup = new List<int>[3];
		for (int i = 0; i < setup.Length; i++) {
			setup [i] = new List<int>(PlayerPrefsX.GetIntArray ("playerSetup_" + i, -1, 8));
		}
		_cardList = new List<Card>();
	}

	public List<Card> allAvailableCards
	{
		get{ return _cardList; }
	}

	public List<int> allAvailableIDs
	{
		// Builds a new list on every access.
		get{ return (from x in _cardList select x.id).ToList(); }
	}

	/// <summary>
	/// A negative index saves all three setups; an index past the end saves nothing.
	/// </summary>
	public void SaveSetups(int ind = -1)
	{
		if (ind < 0) {
			for(int i = 0; i < setup.Length; i++) {
				PlayerPrefsX.SetIntArray ("playerSetup_" + i, setup[i].ToArray());
			}
		} else {
			if (ind < setup.Length)
				PlayerPrefsX.SetIntArray ("playerSetup_" + ind, setup[ind].ToArray());
		}
	}

	public void AddCardToDeck(int _id, int _count, int _level, int _shopCost = 1)
	{
		if (_id < 0)
			return;
		// An existing entry is overwritten, including shopCost, which falls back to 1 when not
		// given.
		int ind = _cardList.FindIndex (x => x.id == _id);
		if (ind < 0)
		{
			_cardList.Add(new Card (_id, _count, _level, _shopCost));
		} else
		{
			_cardList[ind].count = _count;
			_cardList[ind].level = _level;
            _cardList[ind].shopCost = _shopCost;
		}
	}

	public void AddCardCount(int _id, int _add_count)
	{
		if (_id < 0)
			return;
		if (_add_count < 0)
			return;
		Card find = _cardList.Find (x => x.id == _id);
		if (find != null) {
			find.count += _add_count;
		}
	}

	public void SetCardCount(int _id, int _count)
	{
		if (_id < 0)
			return;
		Card find = _cardList.Find (x => x.id == _id);
		if (find != null)
			find.count = _count;
		else{
			// An unknown id is added at level 1 with shop cost 1.
			AddCardToDeck (_id, _count, 1, 1);
		}
	}

	public void SetCardLevel(int _id, int _level)
	{
		if (_id < 0)
			return;
		Card find = _cardList.Find (x => x.id == _id);
		if (find != null)
			find.level = _level;
		else{
			AddCardToDeck (_id, 1, _level, 1);
		}
	}

	public void AddCardToDeck(Card _card)
	{
		if (_card.id < 0)
			return;
		// Unlike the other overload, an existing id is left untouched.
		if (_cardList.Find (x => x.id == _card.id) == null) {
			_cardList.Add (_card);
		}
	}

	public int GetCardLevel(int _id)
	{
		Card find = _cardList.Find (x => x.id == _id);
		if (find != null) {
			return find.level;
		}
		return -1;
	}

	public int GetCardCount(int _id)
	{
		Card find = _cardList.Find (x => x.id == _id);
		if (find != null) {
			return find.count;
		}
		return -1;
	}

    public int GetCardShopCost(int _id)
    {
        Card find = _cardList.Find(x => x.id == _id);
        if (find != null)
            return find.shopCost;
        // Unknown ids cost 1.
        return 1;
    }
}
