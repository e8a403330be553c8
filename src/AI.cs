/*
 * A computer opponent for one side of a battle. It picks one of the first four cards of its army,
 * sometimes with an enemy unit to answer, and plays it once that side's oil covers the card's cost
 * plus an extra wait. Each call to UpdateMe dispatches on the bot type. A call either chooses a
 * card, when nextCard is below zero, or checks oil and calls MakeMove, so choosing and playing
 * never happen in the same call. MakeMove places units through CardsFactory and BattleManager,
 * sends the played card to the back of the army and clears the choice, so the next call chooses
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AI
{
    public const int RANDOM_AI = 0;
    public const int SIMPLE_DEFENSE_AI = 1;
    //AI for tutorial battle
    public const int TUTORIAL_AI = 2;

    public const int STUPID_AI = 3;

    /// <summary>
    /// Picks the update strategy. Only the constructor that takes botType sets it, so the other
    /// constructors leave it at 0, which is RANDOM_AI.
    /// </summary>
    int _type;
    int _playerIndex;
    Army _army;

    /// <summary>
    /// The enemy unit the pending card answers. It is null when the card was picked at random, and
    /// it guides where getMovePosition places the card.
    /// </summary>
    UnitInfo nextEnemy;
    /// <summary>
    /// Number of cards played so far. The update methods use it to add extra oil waits to the
    /// opening moves.
    /// </summary>
    int movesCount;
    /// <summary>
    /// Slot index (0 to 3) of the pending card; -1 means no card is chosen yet.
    /// </summary>
    int nextCard = -1;

    public AI(Army aiArmy, int index)
    {
        _army = aiArmy;
        _playerIndex = index;
    }

    public AI(int index)
    {
        _army = new Army();
        _playerIndex = index;
    }

    /// <summary>
    /// When ToTheBattle.enemyProfile is set, the bot plays that profile's army; otherwise it gets a
    /// new Army built by the placeholder constructor.
    /// </summary>
    public AI(int index, int botType) {
        if (ToTheBattle.enemyProfile != null) {
            _army = ToTheBattle.enemyProfile.army;
        }
        else {
            _army = new Army();
        }
        _type = botType;
        _playerIndex = index;
    }

    public int playerIndex
    {
        get
        {
            return _playerIndex;
        }
    }

    public Army army
    {
        get
        {
            return _army;
        }
    }

    /// <summary>
    /// Indexes a slot, not a fixed card, because RollBackCard reorders the army after every move.
    /// </summary>
    int GetCardCost(int cardIndex)
    {
        return _army.cards[cardIndex].cost;
    }

    public void UpdateMe()
    {
        switch(_type)
        {
            case RANDOM_AI:
                UpdateRandomAI();
                break;
            case SIMPLE_DEFENSE_AI:
                UpdateDefenseAI();
                break;
            case TUTORIAL_AI:
                UpdateTutorialAI();
                break;
            case STUPID_AI:
                UpdateStupidAI();
                break;
            // Any unknown bot type behaves like RANDOM_AI.
            default:
                UpdateRandomAI();
                break;
        }
    }

    void UpdateDefenseAI()
    {
        // Drops a target that has left the battlefield, so a new card and target are chosen on
        // this same call.
        CheckAliveUnits();
        if (nextCard < 0)
        {
            SelectNextPriorityCard();
        }
        else
        {
            int waitElixir = 0;
            if (movesCount == 0)
            {
                // The first move waits for 3 more oil. The threshold is capped at MAX_OIL so that
                // it can still be reached: a cost-4 card on the first move needs min(7, MAX_OIL).
                waitElixir = 3;
            }
            if (BattleManager.instance.GetPlayerOil(_playerIndex) >= Mathf.Min(GetCardCost(nextCard) + waitElixir, BattleManager.MAX_OIL))
            {
                MakeMove();
            }
        }
    }

    void CheckAliveUnits()
    {
        if (nextEnemy != null && !BattleManager.instance.HasUnit(nextEnemy))
        {
            ClearNextMove();
        }
    }

    /// <summary>
    /// define next card and target by max priority
    /// </summary>
    void SelectNextPriorityCard()
    {
        // Takes the other side's units, which relies on player indexes being 0 and 1.
        List<UnitInfo> enemyUnits = BattleManager.instance.GetPlayerUnits(1 - _playerIndex);
        float priority;
        // Starts at 0, so only pairs with a strictly positive priority can win. With no enemies,
        // no matching pairs or only zero scores, the code falls back to a random card with no
        // target.
        float maxPriority = 0;
        int selectedCard = -1;
        UnitInfo selectedEnemy = null;
        //loop by unit types
        CardInfo card = null;
        // Scans only the first four slots, the playable hand. Because the comparison is strict,
        // ties keep the earliest card and enemy.
        for (int i = 0; i < 4; i++)
        {
            card = army.cards[i];
            for (int j = 0; j < enemyUnits.Count; j++)
            {
                if (BattleManager.instance.MatchTargetAndType(card.target, enemyUnits[j].cardInfo.type))
                {
                    priority = CalcMovePriority(card, enemyUnits[j]);
                    if (priority > maxPriority)
                    {
                        maxPriority = priority;
                        selectedCard = i;
                        selectedEnemy = enemyUnits[j];
                    }
                }
            }
        }

        if (selectedCard < 0)
        {
            SelectNextRandomCard();
        }
        else {
            nextCard = selectedCard;
            nextEnemy = selectedEnemy;
        }
    }

    /// <summary>
    /// Scores a card against an enemy. The enemy's hp is divided by the cube of its vertical
    /// distance from this side's main tower, so closer enemies rank much higher: hp 100 scores 12.5
    /// at distance 2 but about 1.56 at distance 4. The score is then multiplied by centre and card
    /// factors.
    /// </summary>
    float CalcMovePriority(CardInfo card, UnitInfo enemy)
    {
        float priority = 0;

        float posPriority;
        if (_playerIndex == 0)
        {
            posPriority = Mathf.Abs(BattleManager.PLAYER1_MAIN_TOWER.y - enemy.position.y);
        }
        else {
            posPriority = Mathf.Abs(BattleManager.PLAYER2_MAIN_TOWER.y - enemy.position.y);
        }
        priority = enemy.hp / (posPriority * posPriority * posPriority);
        // An enemy in the centre is multiplied by 900×range when its range is at least 8 (×7200 at
        // range 8), otherwise by 400×range. A range of 0 zeroes the score, so that pair is never
        // picked.
        if (BattleManager.instance.IsInCenter(enemy.position))
        {
            if (enemy.cardInfo.range >= 8)
            {
                priority *= 900 * enemy.cardInfo.range;
            }
            else
            {
                priority *= 400 * enemy.cardInfo.range;
            }
        }

        // Cards with hp are scored by hp×damage/hit_speed. Cards without hp are scored by the
        // damage they deal, with crown_damage preferred against towers, then scaled by area radius
        // and by 1000 for support cards.
        if (card.hp > 0)
        {
            //defense
            priority *= card.hp * card.damage / card.hit_speed;
        }
        else
        {
            if (enemy.IsTower)
            {
                if (card.crown_damage > 0)
                {
                    priority *= card.crown_damage;
                }
                else
                {
                    priority *= card.damage;
                }
            }
            else
            {
                if (card.damage > 0)
                {
                    priority *= card.damage;
                }
            }
            if (card.area_radius > 0)
            {
                priority *= card.area_radius;
            }
            if (card.cclass == "support")
            {
                priority *= 1000;
            }
        }

        return priority;
    }

    /// <summary>
    /// Plays once oil covers the cost and the battle time divided by (movesCount+1) is at least
    /// 30000. The n-th card therefore waits until 30000·n ms: the first at 30 s, the second at 60
    /// s.
    /// </summary>
    void UpdateTutorialAI()
    {
        if (nextCard < 0)
        {
            SelectNextPriorityCard();
        }
        else
        {
            if (BattleManager.instance.GetPlayerOil(_playerIndex) >= GetCardCost(nextCard)
                && (GameTimer.instance.GetBattleTimeMs() / (movesCount + 1)) >= 30000)
            {
                MakeMove();
            }
        }
    }

    void UpdateStupidAI()
    {
        if (nextCard < 0)
        {
            SelectNextPriorityCard();
        }
        else
        {
            // The extra wait shrinks by one per move: 4, 3, 2, 1, then 0. For example, a cost-3
            // card as the second move needs min(6, MAX_OIL).
            int waitElixir = Mathf.Max(4 - movesCount, 0);
            if (BattleManager.instance.GetPlayerOil(_playerIndex) >= Mathf.Min(GetCardCost(nextCard) + waitElixir, BattleManager.MAX_OIL))
            {
                MakeMove();
            }
        }
    }



    /// <summary>
    /// Never sets a target. Only the first move waits for 5 extra oil.
    /// </summary>
    void UpdateRandomAI()
    {
        if (nextCard < 0)
        {
            SelectNextRandomCard();
        }
        else
        {
            int waitElixir = 0;
            if (movesCount == 0)
            {
                waitElixir = 5;
            }
            if (BattleManager.instance.GetPlayerOil(_playerIndex) >= Mathf.Min(GetCardCost(nextCard) + waitElixir, BattleManager.MAX_OIL))
            {
                MakeMove();
            }
        }
    }

    void SelectNextRandomCard()
    {
        // The integer Range excludes its upper bound, so the slot is 0 to 3.
        nextCard = UnityEngine.Random.Range(0, 4);
    }

    void MakeMove()
    {
        movesCount++;
        // Reads the card before RollBackCard moves it, so nextCard still points at the card being
        // played.
        CardInfo card = _army.cards[nextCard];
        Vector2 pos = getMovePosition(card);
        List<UnitInfo> unitInfo = CardsFactory.instance.GetUnitInfo(_playerIndex, card, pos);

        // The move is stamped with the current battle time.
        BattleManager.instance.MakeMove(new CardMove(unitInfo, GameTimer.instance.GetBattleTimeMs()));
        _army.RollBackCard(nextCard);

        ClearNextMove();
    }

    /// <summary>
    /// With a target, support cards land on the enemy and air_troops land 2 below it. For player
    /// index 0, the code logs and returns (0,0). Long-range cards go 2 to either side of the rock,
    /// and other cards cover the centre, the towers or the bridge. The enemy's x is compared with
    /// the main tower's x to choose the lane, and an exact match picks a lane at random.
    /// </summary>
    Vector2 getMovePosition(CardInfo card)
    {
        Vector2 pos = new Vector2();

        if (nextEnemy != null)
        {
            if (card.cclass == "support")
            {
                pos.x = nextEnemy.position.x;
                pos.y = nextEnemy.position.y;
            }
            else if (card.name == "air_troops")
            {
                pos.x = nextEnemy.position.x;
                pos.y = nextEnemy.position.y - 2;
            }
            else if (_playerIndex == 0)
            {
                Debug.Log("ERROR: AI Is Player 1");
            }
            else if (card.range >= 8)
            {
                //сторож в центр
                pos.y = (BattleManager.ROCK.y + 1);
                // Offsets 2 toward the lane the enemy is in, one row past the rock.
                if (nextEnemy.position.x < BattleManager.PLAYER1_MAIN_TOWER.x)
                {
                    pos.x = BattleManager.ROCK.x - 2;
                }
                else
                {
                    pos.x = BattleManager.ROCK.x + 2;
                }
            }
            else if (BattleManager.instance.IsInCenter(nextEnemy.position))
            {
                pos.y = BattleManager.ROCK.y;
                pos.x = BattleManager.ROCK.x;
            }
            else if (nextEnemy.position.y < BattleManager.LEFT_BRIDGE.y)
            {
                pos.y = BattleManager.PLAYER2_LEFT_TOWER.y + 2;
                if (nextEnemy.position.x < BattleManager.PLAYER1_MAIN_TOWER.x)
                {
                    pos.x = BattleManager.PLAYER1_LEFT_TOWER.x + 2;
                }
                else if (nextEnemy.position.x > BattleManager.PLAYER1_MAIN_TOWER.x)
                {
                    pos.x = BattleManager.PLAYER1_RIGHT_TOWER.x - 2;
                }
                else //random
                {
                    if (UnityEngine.Random.Range(0f, 1f) >= 0.5f)
                    {
                        pos.x = BattleManager.PLAYER1_LEFT_TOWER.x + 2;
                        Debug.Log("RANDOM LEFT 3");
                    }
                    else
                    {
                        pos.x = BattleManager.PLAYER1_RIGHT_TOWER.x - 2;
                        Debug.Log("RANDOM RIGHT 3");
                    }
                }
            }
            else
            {
                pos.y = BattleManager.LEFT_BRIDGE.y - 2;
                if (nextEnemy.position.x < BattleManager.PLAYER1_MAIN_TOWER.x)
                {
                    pos.x = BattleManager.LEFT_BRIDGE.x + 1;
                }
                else if (nextEnemy.position.x > BattleManager.PLAYER1_MAIN_TOWER.x)
                {
                    pos.x = BattleManager.RIGHT_BRIDGE.x - 1;
                }
                else //random
                {
                    if (UnityEngine.Random.Range(0f, 1f) >= 0.5f)
                    {
                        pos.x = BattleManager.LEFT_BRIDGE.x + 1;
                        Debug.Log("RANDOM LEFT 4");
                    }
                    else
                    {
                        pos.x = BattleManager.RIGHT_BRIDGE.x - 1;
                        Debug.Log("RANDOM RIGHT 4");
                    }
                }
            }
            return pos;
        }
        else
        {
            // With no target, long-range cards go on the rock. Other cards go 2 past the bridge
            // line, on the side set by the player index, in a random lane.
            if (card.range >= 8)
            {
                //сторож в центр
                pos.y = BattleManager.ROCK.y;
                pos.x = BattleManager.ROCK.x;
            }
            else
            {
                ////если на другой половине
                if (_playerIndex == 0)
                {
                    pos.y = BattleManager.LEFT_BRIDGE.y + 2; 
                }
                else//оба за центр
                {
                    pos.y = BattleManager.LEFT_BRIDGE.y - 2;
                }
                if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                {
                    pos.x = BattleManager.LEFT_BRIDGE.x;
                    Debug.Log("RANDOM LEFT 5");
                }
                else
                {
                    pos.x = BattleManager.RIGHT_BRIDGE.x;
                    Debug.Log("RANDOM RIGHT 5");
                }
            }
        }

        return pos; 
    }

    /// <summary>
    /// Resetting both fields makes the next update choose a new card and target.
    /// </summary>
    void ClearNextMove()
    {
        nextCard = -1;
        nextEnemy = null;
    }
}
