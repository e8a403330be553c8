using System.Collections.Generic;
using System.Xml;
using AMUtils;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The data the game reads without a scene: cards, card stats, the shop table, XML infos, language codes, shuffles.</summary>
public class DataTests
{
	[Fact]
	public void CardIsParsedAtLevelOneAndScaledByATenthALevel()
	{
		CardInfo card = new CardInfo(new AMJSONObject("{\"id\":7,\"name\":\"t34\",\"class\":\"troops\",\"cost\":5,\"hp\":100,\"damage\":30,\"crown_damage\":10,\"range\":2.5,\"spawn_level\":1}", false));
		Assert.Equal(7, card.id);
		Assert.Equal(1, card.level);
		Assert.Equal(1f, card.exit_time);
		Assert.Equal(-1, card.exit_type);

		CardInfo up = new CardInfo(card, 3);
		Assert.Equal(3, up.level);
		Assert.Equal(121, up.hp);
		Assert.Equal(Mathf.CeilToInt(30 * Mathf.Pow(1.1f, 2)), up.damage);
		Assert.Equal(3, up.spawn_level);
		Assert.Equal(2.5f, up.range);
		Assert.Equal(5, up.cost);

		CardInfo spawned = new CardInfo(card, 1, 0f);
		Assert.Equal(0f, spawned.exit_time);
		Assert.Equal(100, spawned.hp);
	}

	[Fact]
	public void PowerUpCardsAlsoScaleRadiusAndRange()
	{
		CardInfo card = new CardInfo(new AMJSONObject("{\"id\":20,\"name\":\"power\",\"class\":\"power_up\",\"area_radius\":2.5,\"range\":10}", false));
		CardInfo up = new CardInfo(card, 2);
		Assert.Equal(3f, up.area_radius);
		Assert.Equal(11f, up.range);
	}

	[Fact]
	public void MalformedCardJsonKeepsTheDefaults()
	{
		CardInfo card = new CardInfo(new AMJSONObject("{not json", false));
		Assert.Equal(0, card.id);
		Assert.Equal(1, card.count);
	}

	[Fact]
	public void CardStatSerialisesIdLevelAndUsage()
	{
		CardStat stat = new CardStat(5, 2);
		stat.IncUsageCount();
		stat.IncUsageCount();
		AMJSONObject json = new AMJSONObject(stat.ToJsonObject().ToString(), false);
		Assert.Equal(5, (int)json.GetField("card_id").n);
		Assert.Equal(2, (int)json.GetField("lvl").n);
		Assert.Equal(2, (int)json.GetField("hz").n);
	}

	[Fact]
	public void ShopTableLooksRowsUpByIdAndTakesNewPrices()
	{
		ShopBalance.ClearBalance();
		ShopBalance.AddString(1, "METAL", 50, 1000, "GOLD");
		ShopBalance.AddString(7, "CARD5", 200, 1, "METAL");
		ShopBalance.AddString(7, "CARD6", 999, 1, "METAL");
		Assert.Equal("CARD5", ShopBalance.GetType(7));
		Assert.Equal("GOLD", ShopBalance.GetCostType(1));
		Assert.Equal(1000, ShopBalance.GetCount(1));
		ShopBalance.SetNewCost(7, 250);
		Assert.Equal(250, ShopBalance.GetCost(7));
		Assert.Equal(-1, ShopBalance.GetCost(3));
		Assert.Null(ShopBalance.GetType(3));
		Assert.False(ShopBalance.IsExist(3));
		Assert.True(ShopBalance.IsExist(1));
	}

	[Fact]
	public void ItemInfoReadsItsAttributesAndZeroForAMissingOne()
	{
		XmlDocument xml = new XmlDocument();
		xml.LoadXml("<item row=\"9\" col=\"3\"/>");
		ItemInfo item = new ItemInfo(xml);
		Assert.Equal(9, item.row);
		Assert.Equal(3, item.col);
		Assert.Equal(0, item.type);
	}

	[Fact]
	public void DeviceLanguageGivesItsTwoLetterCode()
	{
		try
		{
			Application.systemLanguage = SystemLanguage.Russian;
			Assert.Equal("RU", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
			Application.systemLanguage = SystemLanguage.ChineseTraditional;
			Assert.Equal("ZH", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
			Application.systemLanguage = SystemLanguage.Unknown;
			Assert.Equal("EN", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
	}

	[Fact]
	public void ShuffleReturnsAShuffledCopy()
	{
		List<int> numbers = new List<int>();
		for (int i = 0; i < 50; i++)
		{
			numbers.Add(i);
		}
		List<int> shuffled = RandomListTool.RandomizeIntegers(numbers);
		Assert.NotSame(numbers, shuffled);
		Assert.Equal(0, numbers[0]);
		Assert.Equal(49, numbers[49]);
		shuffled.Sort();
		Assert.Equal(numbers, shuffled);
	}
}
