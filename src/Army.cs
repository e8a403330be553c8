/*
 * Holds an eight-card deck and three tower cards built through CardsFactory. Every constructor
 * builds the towers and then shuffles the deck. The first four slots act as the hand; RollBackCard
 * sends a played card to the end and moves the next queued card into the hand.
 */
using System.Collections.Generic;
using UnityEngine;

public class Army
{
    List<CardInfo> _cards;

    List<CardInfo> _towers;

    public Army()
    {
        _cards = new List<CardInfo>();
        // Placeholder deck of card ids 1 to 8, each at a random level from 1 to 3 (the upper bound
        // 4 is excluded).
        for (int i = 0; i < 8; i++)//temp code
        {
            _cards.Add(CardsFactory.instance.GetCardInfo(i + 1, UnityEngine.Random.Range(1, 4)));
        }

        CreateTowers(); 
        
        shuffle();
        show();
    }



    public Army(List<CardInfo> armyCards)
    {
        // Keeps the caller's list itself, so shuffling and rollbacks reorder that same list.
        _cards = armyCards;
        CreateTowers();
        shuffle(); 
    }

    public Army(List<CardInfo> armyCards, int userLevel)
    {
        _cards = armyCards;
        CreateTowers(userLevel);
        shuffle();
    }

    public Army(List<int> cards, List<int> levels)
    {
        _cards = new List<CardInfo>();
        // Reads the first eight entries of both lists; a shorter list throws
        // ArgumentOutOfRangeException.
        for (int i = 0; i < 8; i++)
        {
            _cards.Add(CardsFactory.instance.GetCardInfo(cards[i], levels[i]));
        }
        CreateTowers();
        shuffle();
    }

    public Army(List<int> cards, List<int> levels, int userLevel)
    {
        _cards = new List<CardInfo>();
        for (int i = 0; i < 8; i++)
        {
            _cards.Add(CardsFactory.instance.GetCardInfo(cards[i], levels[i]));
        }
        CreateTowers(userLevel);
        shuffle();
    }

    public List<CardInfo> cards
    {
        get
        {
            return _cards;
        }
    }

    public List<CardInfo> towers
    {
        get
        {
            return _towers;
        }
    }

    /// <summary>
    /// Tower ids are -1, -2 and -3, and all three share one random level from 1 to 3.
    /// </summary>
    void CreateTowers()
    {
        _towers = new List<CardInfo>();
        int towersLevel = UnityEngine.Random.Range(1, 4);
        for (int i = 0; i < 3; i++)
        {
            _towers.Add(CardsFactory.instance.GetCardInfo(-(i + 1), towersLevel));
        }
    }

    void CreateTowers(int userLevel)
    {
        _towers = new List<CardInfo>();
        for (int i = 0; i < 3; i++)
        {
            _towers.Add(CardsFactory.instance.GetCardInfo(-(i + 1), userLevel));
        }
    }


    /// <summary>
    /// Moves the played card to slot 7 and fills its slot from slot 4, shifting 5 to 7 forward. For
    /// example, [A,B,C,D | E,F,G,H] with slot 1 played becomes [A,E,C,D | F,G,H,B].
    /// </summary>
    public void RollBackCard(int cardIndex)
    {
        CardInfo card = _cards[cardIndex];
        _cards[cardIndex] = _cards[4];
        _cards[4] = _cards[5];
        _cards[5] = _cards[6];
        _cards[6] = _cards[7];
        _cards[7] = card;
    }

    /// <summary>
    /// Performs eight swaps of two random slots, skipped when both slots are the same, so some
    /// cards may stay in place.
    /// </summary>
    void shuffle()
    {
        for (int i = 0; i < 8; i++)
        {
            int a = UnityEngine.Random.Range(0, 8);
            int b = UnityEngine.Random.Range(0, 8);
            if (a != b)
            {
                CardInfo card = _cards[a];
                _cards[a] = _cards[b];
                _cards[b] = card;
            }
        }
    }

    /// <summary>
    /// Logs each card's id and cost.
    /// </summary>
    private void show()
    {
        string str = string.Empty;
        for (int i = 0; i < 8; i++)
        {
            str += _cards[i].id + ":" + _cards[i].cost + " ";
        }
        Debug.Log(str);
    }
}
