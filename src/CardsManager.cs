/*
 * Connects the deck cards to the arena highlights and the tutorial. After a 3-second delay (1
 * second in tutorial mode), init numbers each card and hooks its press and release callbacks.
 * Pressing a card shows the highlights for its exit type and deselects the others. Releasing hides
 * them and advances the tutorial. A mouse press on this object passes the field position to every
 * card's CreateUnit.
 */
using UnityEngine;


public class CardsManager : MonoBehaviour
{
    public GameObject DeckObject;
    public clickCards[] deckCards;
    public SpriteRenderer[] arenaHighlights;
    private int deckLength;

    void Start()
    {
        if(!BaseProfile.instance.tutorial) 
        {
            Invoke("init", 3f);
        }
        else 
        {
            Invoke("init", 1f);
        }
    }

    void init()
    {
        for (int i = 0; i < deckCards.Length; i ++)
        {
            deckCards[i].ID = i;
            deckCards[i].card ();
            deckCards[i].onCardDown = cardDown;
            deckCards[i].onCardUp = cardUp;
            // deckLength counts only the cards set up here, so the loops in cardDown and
            // OnMouseDown touch no card until init has run.
            deckLength ++;
        }
    }

    public void HandleDeck(bool IsEnabled)
    {
        DeckObject.SetActive(IsEnabled);
    }

    public void cardDown(int id, CardInfo card, int type = -1)
    {
        if(BaseProfile.instance.tutorial) 
        {
            MyGame.instance.tutorialHand.SetActive(false);
            LeanTween.cancel(MyGame.instance.tutorialHand);
            MyGame.instance.tutorialHand.transform.position = new Vector2(-2.06f, -7.92f);
        }

        // The exit type picks which of the four highlights show: 0 shows none, 1 only the first, 2
        // the first three, 3 the first and fourth, and anything else only the first.
        // arenaHighlights therefore needs four entries.
        switch (card.exit_type)
        {
            case 0:
                arenaHighlights[0].gameObject.SetActive(false);
                arenaHighlights[1].gameObject.SetActive(false);
                arenaHighlights[2].gameObject.SetActive(false);
                arenaHighlights[3].gameObject.SetActive(false);
                break;
            case 1:
                arenaHighlights[0].gameObject.SetActive(true);
                arenaHighlights[1].gameObject.SetActive(false);
                arenaHighlights[2].gameObject.SetActive(false);
                arenaHighlights[3].gameObject.SetActive(false);
                break;
            case 2:
                arenaHighlights[0].gameObject.SetActive(true);
                arenaHighlights[1].gameObject.SetActive(true);
                arenaHighlights[2].gameObject.SetActive(true);
                arenaHighlights[3].gameObject.SetActive(false);
                break;
            case 3:
                arenaHighlights[0].gameObject.SetActive(true);
                arenaHighlights[3].gameObject.SetActive(true);
                arenaHighlights[1].gameObject.SetActive(false);
                arenaHighlights[2].gameObject.SetActive(false);
			break;
            default:
                arenaHighlights[0].gameObject.SetActive(true);
                arenaHighlights[1].gameObject.SetActive(false);
                arenaHighlights[2].gameObject.SetActive(false);
                arenaHighlights[3].gameObject.SetActive(false);
                break;
        }

        for (int i = 0; i < deckLength; i ++)
        {
            // Cards are matched by the ID given in init, so every card except the pressed one is
            // deselected.
            if(deckCards[i].ID != id) deckCards[i].DeSelect();
        }
    }

    public void cardUp(int id, CardInfo card, int type = -1)
    {
        // Type 0 hides the highlights and steps the tutorial; type 1 shows the guiding hand only
        // before the first tutorial step.
        if(type == 0)
        {
            arenaHighlights[0].gameObject.SetActive(false);
            arenaHighlights[1].gameObject.SetActive(false);
            arenaHighlights[2].gameObject.SetActive(false);
            arenaHighlights[3].gameObject.SetActive(false);
            
            // The counter rises only in tutorial mode while below 100. The first type-0 release
            // shows the text, and the second hides it and sets the counter to 100, which ends
            // further steps.
            if(MyGame.instance.tutorCnt < 100 && BaseProfile.instance.tutorial) 
            {
                MyGame.instance.tutorCnt ++;
            }
            if(MyGame.instance.tutorCnt == 1) 
            {
                MyGame.instance.tutorialText.SetActive(true);
            }
            else if(MyGame.instance.tutorCnt == 2) 
            {
                MyGame.instance.tutorialText.SetActive(false);
                MyGame.instance.tutorCnt = 100;
            }
        }
        else if(type == 1 && MyGame.instance.tutorCnt == 0 && BaseProfile.instance.tutorial) 
        {
            MyGame.instance.tutorialHand.SetActive(true);
            MyGame.instance.MoveHand();
        }
    }

    void OnMouseDown()
    {
        Vector2 position = MyGame.instance.SceneToFieldPosition(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        for (int i = 0; i < deckLength; i ++)
        {
            deckCards[i].CreateUnit(position);
        }
        
    }

    void Update()
    {
        
    }
}
