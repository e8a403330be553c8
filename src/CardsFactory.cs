using System;
using System.Collections.Generic;
using UnityEngine;
using AMUtils;

/// <summary>
/// The card data: cards by id or name at a level, and the units a played card brings.
/// </summary>
public class CardsFactory
{
	private static CardsFactory _instance;

	public static CardsFactory instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new CardsFactory();
			}
			return _instance;
		}
	}

	private readonly List<CardInfo> cards = new List<CardInfo>();
	private int lastUnitId;

	/// <summary>Reads Resources/cards: a JSON array of cards, each at level 1.</summary>
	CardsFactory()
	{
		foreach (AMJSONObject card in new AMJSONObject(Resources.Load<TextAsset>("cards").text, false).list)
		{
			cards.Add(new CardInfo(card));
		}
	}

	public CardInfo GetCardInfo(int cardId, int level)
	{
		CardInfo card = cards.Find(c => c.id == cardId);
		return card == null ? null : new CardInfo(card, level);
	}

	/// <summary>exitTime below zero keeps the card's own.</summary>
	public CardInfo GetCardInfo(string cardName, int level, float exitTime)
	{
		CardInfo card = cards.Find(c => c.name == cardName);
		return card == null ? null : new CardInfo(card, level, exitTime);
	}

	public List<UnitInfo> GetUnitInfo(int playerIndex, CardInfo card, Vector2 pos)
	{
		return GetUnitInfo(playerIndex, card, pos, card.count);
	}

	/// <summary>One unit stands on the point; more stand on a circle of half a cell around it.</summary>
	public List<UnitInfo> GetUnitInfo(int playerIndex, CardInfo card, Vector2 pos, int count)
	{
		List<UnitInfo> units = new List<UnitInfo>();
		for (int i = 0; i < count; i++)
		{
			Vector2 at = pos;
			if (i > 0)
			{
				float angle = 2f * Mathf.PI * i / (count - 1);
				at += new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 0.5f;
			}
			units.Add(new UnitInfo(playerIndex, ++lastUnitId, card, at));
		}
		return units;
	}
}
