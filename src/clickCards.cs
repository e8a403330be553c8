/*
 * Handles one card slot in the player's hand. card() loads the card from army slot ID, and Update
 * shades a loader by how much oil is still missing. Pressing lifts the card and raises its draw
 * order; a drag that lasts past the first 0.1 s makes it follow the cursor and, above the hand
 * panel, show the unit sprite. Releasing there calls CreateUnit, which checks the cell, searches
 * the column for another, spends the card through BattleManager and rolls the slot to a new card.
 * Otherwise the card goes back, and onCardUp reports type 0 after a placement and 1 after a
 * return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class clickCards : MonoBehaviour {

    public delegate void OnCard(int cardNum, CardInfo card, int type=-1);
    public OnCard onCardDown;               // карта была выделена
    public OnCard onCardUp;                 // выделение карты было сброшено

    private int _ID = -1;
    public int ID
    {
        get { return _ID; }
        set { _ID = value; }
    }
    public Text textCard;
    public Canvas canvasCard;
    public SpriteRenderer selfSprite;
    public Collider2D selfCollider2D;
    public SpriteRenderer selfParent;
    public Image load;
    /// <summary>
    /// True while the card is lifted and waiting to be placed; cleared by DeSelect and by a
    /// successful CreateUnit.
    /// </summary>
    bool IsSelected;
    bool go;
    CardInfo info;
    Vector2 coordinates;
    Vector2 spawnPosition;
    Vector2 deltaPosition;
    Vector3 oldPosition;
    float timeClick;
    bool IsDragging;
    bool cardToGo;

    /// <summary>
    /// Offset added to a selected card's resting position.
    /// </summary>
    Vector3 CardShift = new Vector3 (0,1,0);
    
    void Start () {
        oldPosition = transform.position;
    }

    public void card() {
        info = MyGame.instance.army.cards[ID];        // присваиваем информацию о выбранной карте
        selfCollider2D.enabled = true;
        // Update shows the loader only after this first call.
        go = true;
    }
    
    void Update () {
        if (go) {
            float currentOil = BattleManager.instance.GetPlayerOil(MyGame.instance.playerIndex);    // текущий уровень баланса
            if (info.cost > currentOil) {                       // если баланс меньше стоимости карты
                // E.g. 3 oil for a cost of 5 fills 1 - 3 / 5 = 0.4.
                load.fillAmount = 1 - currentOil / info.cost;   // отображаем соответсвующее лоадеру значение 1 - баланс / стоимость
            }
            else {                                              // если баланс больше или равен стоимости карты
                load.fillAmount = 0;                            // отображаем полную готовность карты
            }
        }
    }

    public void DeSelect() {
        IsSelected = false;
        transform.position = oldPosition;
    }

    void OnMouseDown()  // нажатие на карту
    {
        timeClick = Time.unscaledTime;
        NTSound.GetSound("Tap").PlayOneShot();
        if (!IsSelected)
            transform.position = transform.position + CardShift;
        // Raised by 2 on every press; CreateUnit lowers both by 2.
        selfSprite.sortingOrder += 2;
        canvasCard.sortingOrder += 2;
        // Invoked without a null check, so a handler must be set before the first press.
        onCardDown(ID, info, -1);
        IsSelected = true;
    }

    void OnMouseDrag()  // перемещение кликнутой карты
    {
        // Within 0.1 s of unscaled time after the press, the gesture counts as a click rather than
        // a drag.
        if ((Time.unscaledTime - timeClick) <= 0.1f)
        {
            IsDragging = false;
            return;
        }
        IsDragging = true;
        coordinates = Camera.main.ScreenToWorldPoint (Input.mousePosition);

        transform.position = new Vector3 (coordinates.x, coordinates.y, -3);

        // Above the top edge of the hand panel, the card turns into the unit's hero sprite and
        // hides its text and loader.
        if (coordinates.y > selfParent.transform.position.y + selfParent.bounds.size.y/2)
        {
            cardToGo = true;
            canvasCard.gameObject.SetActive(false);
            load.gameObject.SetActive(false);
            selfSprite.sprite = Resources.Load<Sprite>("heroes/" + info.id);
        }
        else
        {
            cardToGo = false;
            canvasCard.gameObject.SetActive(true);
            load.gameObject.SetActive(true);
            selfSprite.sprite = CardInCollectionScript.GetSpriteByID(info.id);
        }
    }

    void OnMouseUp()    // сброс выделения кликнутой карты
    {
        // A plain click leaves the card lifted and selected.
        if (!IsDragging)
        {
            return;
        }
        if (cardToGo)       // если перетащили карту на поле
        {
            CreateUnit(MyGame.instance.SceneToFieldPosition(transform.position));
            load.gameObject.SetActive(true);
        }
        else                // если не перетащили карту
        {
            onCardUp(ID, info, 1);
            BackCard();
        }
    }

    public void CreateUnit(Vector2 pos)
    {
        if (!IsSelected)
            return;

        Vector2 newPosition = pos;
        bool canCreate = CanCreateUnit(newPosition);
        if (!canCreate)
        {
            // Falls back to the first valid cell further along the same column. Vector2.down (0,
            // -1) marks that none was found, since a found cell never has a negative row.
            newPosition = newUnitPosition(pos);
            if (newPosition != Vector2.down)
            {
                canCreate = true;
            }
        }
        
        // Placement needs both a valid cell and enough oil at release time.
        if (canCreate && BattleManager.instance.GetPlayerOil(MyGame.instance.playerIndex) >= info.cost) {
            List<UnitInfo> iUnits = CardsFactory.instance.GetUnitInfo(MyGame.instance.playerIndex, info, newPosition);
            UnitFactory.instance.CreateUnits(iUnits);
            NewCard(iUnits);
            onCardUp(ID, info, 0);
            IsSelected = false;
        }
        else
        {
            onCardUp(ID, info, 1);
            BackCard();
        }

        // Undoes the draw-order raise from OnMouseDown whether or not a unit was made.
        selfSprite.sortingOrder = selfSprite.sortingOrder - 2;
        canvasCard.sortingOrder = canvasCard.sortingOrder - 2;
        IsDragging = false;
    }

    bool CanCreateUnit(Vector2 position) {
        // Cells must lie strictly inside the field; exit_type 0 allows any such cell.
        if (position.x > 0 && position.y > 0 && position.x < BattleManager.FIELD_SIZE.c && position.y < BattleManager.FIELD_SIZE.r) {
            if (info.exit_type == 0)
            {
                return true;
            }
            else {
                if (position.y > selfParent.transform.position.y + selfParent.bounds.size.y / 2)
                {
                    // The grid is indexed [row, column] with truncated coordinates, so (3.7, 5.2)
                    // checks cell [5, 3]; only the values 1 and 3 allow placement.
                    if (MyGame.instance.clickCards[(int)position.y, (int)position.x] == 1 || 
                        MyGame.instance.clickCards[(int)position.y, (int)position.x] == 3 )
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    Vector2 newUnitPosition(Vector2 position) {
        if (position.x > 0 && position.y > 0 && position.x < BattleManager.FIELD_SIZE.c && position.y < BattleManager.FIELD_SIZE.r) {
            // Scans rows from the truncated y up to FIELD_SIZE.r - 1 and returns whole-number
            // coordinates. For example, from (2.6, 4.3) it tries [4, 2], then [5, 2], and so on.
            for (int i=(int)position.y; i < BattleManager.FIELD_SIZE.r; i++)
            {
                if (MyGame.instance.clickCards[i, (int)position.x] == 1 || 
                    MyGame.instance.clickCards[i, (int)position.x] == 3)
                {
                    return new Vector2((int)position.x, i);
                }
            }
        }
        return Vector2.down;
    }

    void BackCard() 
    {
        // A card that is still selected returns to its lifted spot.
        if (IsSelected)
            transform.position = oldPosition + CardShift;
        else
            transform.position = oldPosition;
        selfSprite.sprite = CardInCollectionScript.GetSpriteByID(info.id);
        canvasCard.gameObject.SetActive(true);
    }
    
    void NewCard(List<UnitInfo> iUnits)
    {
        selfSprite.sprite = Resources.Load<Sprite>(" ");
        transform.position = oldPosition;
        LeanTween.cancel(gameObject);
        // Records the play with the current battle time before the slot is rolled.
        BattleManager.instance.MakeMove(new CardMove(iUnits, GameTimer.instance.GetBattleTimeMs()));
        MyGame.instance.army.RollBackCard(ID);
        selfSprite.sprite = CardInCollectionScript.GetSpriteByID(MyGame.instance.army.cards[ID].id);
        // Refreshes fiveCard from army slot 4.
        MyGame.instance.fiveCard.sprite = CardInCollectionScript.GetSpriteByID(MyGame.instance.army.cards[4].id);
        // Re-reads info from the rolled slot so the cost text below matches the new card.
        card();
        textCard.text = info.cost + string.Empty;
        canvasCard.gameObject.SetActive(true);
    }
}
