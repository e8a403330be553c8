using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card data: cards by id or name at a level, and the units a played card brings.
/// </summary>
public class CardsFactory
{
	public static CardsFactory instance;

	public CardInfo GetCardInfo(int cardId, int level) { throw new NotImplementedException(); }
	public CardInfo GetCardInfo(string cardName, int level, float exitTime) { throw new NotImplementedException(); }
	public List<UnitInfo> GetUnitInfo(int playerIndex, CardInfo card, Vector2 pos) { throw new NotImplementedException(); }
	public List<UnitInfo> GetUnitInfo(int playerIndex, CardInfo card, Vector2 pos, int count) { throw new NotImplementedException(); }
}
