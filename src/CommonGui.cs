/*
 * Shows the five shared board cards. The constructor finds common/common0 to common/common4 and
 * the first SpriteRenderer of each, then hides them. open_flop fills slots 0 to 2, open_turn slot
 * 3 and open_river slot 4 with sprites from GMscript.getCardSprite. Each plays its sound when
 * audio is on and the clip is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonGui
{
    public List<GameObject> cards;
    public List<SpriteRenderer> cardsSprite;
    private GMscript GMptr;

    public CommonGui(GMscript GMptr)
    {
        this.GMptr = GMptr;

        cards = new List<GameObject>();
        cardsSprite = new List<SpriteRenderer>();
        string stName = "common/common";


        for (int i = 0; i < 5; i++)
        {
            string fullName = stName + i.ToString();
            GameObject obj = GameObject.Find(fullName);
            cards.Add(obj);
            // Each slot object must exist and have a SpriteRenderer on itself or a child, or
            // construction fails here.
            cardsSprite.Add((SpriteRenderer)obj.GetComponentsInChildren(typeof(SpriteRenderer))[0]);
        }

        hideAll();
    }

    public void hideAll()
    {
        for (int i = 0; i < cards.Count; i++)
            cards[i].GetComponent<Renderer>().enabled = false;
    }

    public void open_flop(List<XCard> flop)
    {
        if (GMptr.audioEnable && GMptr.flopSound)
            GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.flopSound);

        // flop must hold at least three cards, and only the first three are used.
        for (int i = 0; i < 3; i++)
        {
            cardsSprite[i].sprite = GMscript.getCardSprite(flop[i]);
            cardsSprite[i].GetComponent<Renderer>().enabled = true;
        } 
    }

    public void open_turn(XCard turn)
    {
        if (GMptr.audioEnable && GMptr.commonSound)
            GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.commonSound);

        cardsSprite[3].sprite = GMscript.getCardSprite(turn);
        cardsSprite[3].GetComponent<Renderer>().enabled = true;
    }

    public void open_river(XCard river)
    {
        if (GMptr.audioEnable && GMptr.commonSound)
            GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.commonSound);

        cardsSprite[4].sprite = GMscript.getCardSprite(river);
        cardsSprite[4].GetComponent<Renderer>().enabled = true;
    }
}
