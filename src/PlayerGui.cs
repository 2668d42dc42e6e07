/*
 * Drives the table visuals for one poker seat. It finds the seat's scene objects by path under
 * "Players/p{id}", switches their renderers and active state as a hand goes on, and passes chip,
 * sound and card-sprite work to the shared GMscript instance. The constructor hides everything at
 * the end, so each seat starts blank. Within a street, setAction draws chips only for the increase
 * over TotalBetInStreet, and clrForNewStreet, dealCard, playerFold and hideAll reset that total to
 * zero. Showing hole cards goes through setOpenCards, which keeps other seats' cards face-down in
 * a normal game unless there is a win state or debug mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Global;

public class PlayerGui
{
    /// <summary>
    /// Shared game manager that supplies sound clips, audio and state flags, chip animation, pot
    /// transfer and object destruction.
    /// </summary>
    private GMscript GMptr;
    /// <summary>
    /// The two shadow cards and frame_bg are looked up only for seat 0 when Config.OldGui is false;
    /// otherwise they stay null, so any code that uses them checks the same condition or checks for
    /// null.
    /// </summary>
    private GameObject openCard0, openCard1, shadowCard,shadowCard2, frame_bg;
    public GameObject player
    {
        get;
        set;
    }
    private GameObject tableCards, moneyLeftText, betButton, betText, dButton, actionBullet, ActionSymbol, bullet, frame;
    private TextMesh moneyLeftTextMesh, betTextMesh, actionTextMesh;
    /// <summary>
    /// Objects whose renderers hideAll turns off; each one needs a Renderer on the object itself,
    /// because hideAll calls GetComponent&lt;Renderer&gt;() on it without a null check.
    /// </summary>
    public List<GameObject> allGo;
    /// <summary>
    /// The bet amount already drawn as chips in this street, so a later bet animates only the
    /// difference.
    /// </summary>
    public double TotalBetInStreet;
    /// <summary>
    /// Chip objects made for this seat; clrChips destroys them, while fold and new-street hand them
    /// to the pot instead.
    /// </summary>
    public List<GameObject> allChips = new List<GameObject>();
    private GameObject chip;
    /// <summary>
    /// A null sprite on either renderer means no hole cards are assigned, and the card show and
    /// hide methods then do nothing.
    /// </summary>
    private SpriteRenderer card0S, card1S;

    public PlayerGui(int id, GMscript GMptr) {
        this.GMptr = GMptr;
        this.allGo = new List<GameObject>();
        this.id = id;
        // For id 3 this finds "Players/p3", and children are then found by paths such as
        // "Players/p3/openCard0".
        string player_name = "Players/p" + id;
        this.player = GameObject.Find(player_name);
        player_name += "/";
        this.openCard0 = GameObject.Find(player_name + "openCard0");
        this.openCard1 = GameObject.Find(player_name + "openCard1");
        // With the new GUI, seat 0 starts with its shadow card backgrounds hidden and its frame
        // background shown.
        if (!Config.OldGui && id == 0)
        {
            this.shadowCard = GameObject.Find(player_name + "openCardBG");
            this.shadowCard.GetComponentInChildren<SpriteRenderer>().enabled = false;
            this.shadowCard2 = GameObject.Find(player_name + "openCardBG2");
            this.shadowCard2.GetComponentInChildren<SpriteRenderer>().enabled = false;
            this.frame_bg = GameObject.Find(player_name + "frame_bg");
            this.frame_bg.GetComponentInChildren<SpriteRenderer>().enabled = true;
        }
        this.tableCards = GameObject.Find(player_name + "tableCards");
        this.moneyLeftText = GameObject.Find(player_name + "MoneyLeft");
        this.betButton = GameObject.Find(player_name + "BetB");
        this.betText = GameObject.Find(player_name + "BetB/BetText");
        this.dButton = GameObject.Find(player_name + "DealerB");
        this.actionBullet = GameObject.Find(player_name + "Action");
        this.ActionSymbol = GameObject.Find(player_name + "ActionSymbol");
        this.chip = GameObject.Find(player_name + "chip");
        this.frame = GameObject.Find(player_name + "Frame");
        this.bullet = GameObject.Find(player_name + "Player");

        // Takes the first TextMesh on the object or its children; indexing [0] throws if there is
        // none.
        this.moneyLeftTextMesh = (TextMesh)this.moneyLeftText.GetComponentsInChildren(typeof(TextMesh))[0];
        this.betTextMesh = (TextMesh)this.betText.GetComponentsInChildren(typeof(TextMesh))[0];
        this.actionTextMesh = (TextMesh)this.actionBullet.GetComponentsInChildren(typeof(TextMesh))[0];
        // The cached card renderers must be set before hideAll runs, because hideAll clears their
        // sprites.
        this.card0S = (SpriteRenderer)this.openCard0.GetComponentsInChildren(typeof(SpriteRenderer))[0];
        this.card1S = (SpriteRenderer)this.openCard1.GetComponentsInChildren(typeof(SpriteRenderer))[0];
        this.allGo.Add(this.openCard0);
        this.allGo.Add(this.openCard1);
        if (!Config.OldGui && id == 0)
        {
            this.allGo.Add(this.shadowCard);
            this.allGo.Add(this.shadowCard2);
        }
        // Table cards are optional for a seat, so they are added only when found.
        if (this.tableCards != null)
        {
            this.allGo.Add(this.tableCards);
        }

        this.allGo.Add(this.moneyLeftText);
        this.allGo.Add(this.betButton);
        this.allGo.Add(this.betText);
        this.allGo.Add(this.dButton);
        this.allGo.Add(this.actionBullet);
        this.allGo.Add(this.chip);
        this.allGo.Add(this.ActionSymbol);

        // Must come after allGo is filled and the card renderers are cached.
        this.hideAll();

        this.moneyLeftTextMesh.GetComponent<Renderer>().sortingOrder = 1;
        this.betTextMesh.GetComponent<Renderer>().sortingOrder = 1;
        // Action text uses sorting order 10 so it is drawn over the money and bet texts, which use
        // 1.
        this.actionTextMesh.GetComponent<Renderer>().sortingOrder = 10;
        this.betTextMesh.GetComponent<Renderer>().sortingLayerName = "player";
    }

    public int id { get; set; }
    public bool isUser { get; set; }

    public bool isActive() {
        // Also false when a parent object is inactive, even if the seat object itself is active.
        return this.player.activeInHierarchy;
    }

    public void showPlayer() {
        player.SetActive(true);
        // Passing nulls hides any open cards and does not clear the existing sprites.
        this.updateCards(null, null);
    }

    public void hidePlayer() {
        player.SetActive(false);
    }

    public void showHideBullet(bool show, bool setopenCards) {
        if (this.frame != null)
        {
            this.frame.SetActive(show);
        }
        this.bullet.SetActive(show);
        if (this.tableCards != null)
        {
            this.tableCards.SetActive(show);
        }
        this.moneyLeftText.SetActive(show);
        this.actionBullet.SetActive(show);
        this.ActionSymbol.SetActive(show);
        
        // Card visibility follows show only when the caller asks for it.
        if (setopenCards) setOpenCards(show);

        //change frame bg
        if (this.id == 0 && this.frame_bg != null)
        {
            this.frame_bg.GetComponent<SpriteRenderer>().enabled = show;
        }
    }
    
    public void hideAll() {
        TotalBetInStreet = 0;
        // Turns off renderers only; the objects themselves stay active.
        for (int i = 0; i < this.allGo.Count; i++) {
            this.allGo[i].GetComponent<Renderer>().enabled = false;
        }
        // Clearing the sprites disables setOpenCards, showCards and hideCards until updateCards
        // assigns new cards.
        card0S.sprite = null;
        card1S.sprite = null;
        clrChips();
    }

    public void hideMoneyLeft() {
        this.moneyLeftText.SetActive(false);
    }

    public void changeDealerB(bool show) {
        this.dButton.GetComponent<Renderer>().enabled = show;
    }

    public void updateMoney(double curSum) {
        // For example, 100.456 is shown as "100.46$".
        this.moneyLeftTextMesh.text = doubleToStr(curSum) + "$";
        this.moneyLeftTextMesh.GetComponent<Renderer>().enabled = true;
    } 

    public void updateCards(XCard card0, XCard card1) {
        if (card0 == null || card1 == null)
        {
            this.setOpenCards(false);
        }
        else {
            // The renderers are looked up again before new card sprites are assigned.
            this.card0S = (SpriteRenderer)this.openCard0.GetComponentsInChildren(typeof(SpriteRenderer))[0];
            this.card1S = (SpriteRenderer)this.openCard1.GetComponentsInChildren(typeof(SpriteRenderer))[0];

            this.card0S.sprite = GMscript.getCardSprite(card0);
            this.card1S.sprite = GMscript.getCardSprite(card1);

            // New cards are set face-down; showCards reveals them later.
            setOpenCards(false);
        }
    }

    public void showCards() {
        if (this.card0S.sprite != null && this.card1S.sprite != null)
        {
            setOpenCards(true);
            // In a win state the face-down table cards are hidden, so only the revealed cards
            // remain.
            if (this.tableCards != null && this.GMptr.winState)
            {
                this.tableCards.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    public void hideCards()
    {
        if (this.card0S.sprite != null && this.card1S.sprite != null)
        {
            setOpenCards(false);
            if (this.tableCards != null) this.tableCards.GetComponent<Renderer>().enabled = false;
        }
    }

    public void dealCard() {
        // A new deal starts this seat's street total from zero.
        this.TotalBetInStreet = 0;
        if (GMptr.audioEnable && GMptr.DealCardSound)
            GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.DealCardSound);
        if (this.tableCards != null)
        {
            this.tableCards.GetComponent<Renderer>().enabled = true;
        }
        this.moneyLeftText.SetActive(true);
    }

    public void playerFold() {
        this.TotalBetInStreet = 0;
        this.setOpenCards(false);
        if (this.tableCards != null)
        {
            this.tableCards.GetComponent<Renderer>().enabled = false;
        }
        this.betButton.GetComponent<Renderer>().enabled = false;
        this.betText.GetComponent<Renderer>().enabled = false;
        this.moneyLeftText.SetActive(false);

        if (GMptr.audioEnable && GMptr.FallSound)
            GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.FallSound);
       
        // Chips go to the pot and the list is emptied, so a later clrChips does not destroy them.
        GMptr.chipsToPot(this.allChips);
        allChips.Clear();
    }

    private void applaySymbol(Enums.Action action)
    {
        this.ActionSymbol.GetComponent<Renderer>().enabled = true;
        SpriteRenderer mySpriteRenderer = this.ActionSymbol.GetComponent<SpriteRenderer>();
        // The sprite folder depends on which GUI is active.
        string path = Config.OldGui ? "New/Table/BetPanel/" : "IMS/main/";
        if (action == Enums.Action.Fold)
        {
            mySpriteRenderer.sprite = (Sprite)Resources.Load(path + "FoldTriangle", typeof(Sprite));
        }
        else if (action == Enums.Action.Check)
        {
            mySpriteRenderer.sprite = (Sprite)Resources.Load(path + "CheckTriangle", typeof(Sprite));

        }
        else if (action == Enums.Action.Call || action == Enums.Action.AllInCall)
        {
            mySpriteRenderer.sprite = (Sprite)Resources.Load(path + "CallTriangle", typeof(Sprite));
        }
        else if (action == Enums.Action.Raise || action == Enums.Action.AllInRaise)
        {
            mySpriteRenderer.sprite = (Sprite)Resources.Load(path + "RaiseTriangle", typeof(Sprite));
        }
        else {
            mySpriteRenderer.sprite = (Sprite)Resources.Load(path + "CheckTriangle", typeof(Sprite));
        }
        
    }

    public void clrChips()
    {
        foreach (GameObject img in allChips)
        {
            GMptr.destroy(img);
        }
        this.allChips.Clear();
    }

    public void playerLost(bool game_end) {
        // At the end of a game, the open cards are left as they are.
        if(!game_end)
            this.setOpenCards(false);
        if (this.tableCards != null)
        {
            this.tableCards.GetComponent<Renderer>().enabled = false;
        }
        this.betButton.GetComponent<Renderer>().enabled = false;
        this.betText.GetComponent<Renderer>().enabled = false;        
    }

    private void setOpenCards(bool val) {
        // Does nothing while no cards are assigned.
        if (this.card0S.sprite == null || this.card1S.sprite == null) return;
        // Showing cards is refused for seats other than 0 in a normal game, unless there is a win
        // state or debug mode; hiding is always allowed.
        if (val && !GMptr.winState && id != 0  && GMptr.noramlGame && !GMptr.debugMode) return;
        
        this.openCard0.GetComponent<Renderer>().enabled = val;
        this.openCard1.GetComponent<Renderer>().enabled = val;
        // Only seat 0 has shadow cards, and only with the new GUI.
        if (this.id == 0) {
            if (!Config.OldGui)
            {
                this.shadowCard.GetComponent<Renderer>().enabled = val;
                this.shadowCard2.GetComponent<Renderer>().enabled = val;
            }
        }

        
    }

    public void playerWin(double sumAfterWin)
    {
        if (GMptr.audioEnable && GMptr.winSound)
            GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.winSound);
        this.updateMoney(sumAfterWin);
    }

    private string doubleToStr(double val)
    {
        // Rounds to two decimals; the decimal separator follows the current culture.
        return (Math.Round(val, 2)).ToString();
    }

    public void setAction(double sum, double money_left, Enums.Action action) {
        this.applaySymbol(action);
        // The enum name becomes the label, and clrForNewStreet checks that label against "AllIn".
        this.actionTextMesh.text = action.ToString();
        this.actionBullet.GetComponent<Renderer>().enabled = true;
        if (action == Enums.Action.Fold)
        {
            this.playerFold();
        }
        else {
            this.betButton.GetComponent<Renderer>().enabled = true;
            // A zero amount shows the bet button with no amount text.
            if (sum > 0)
            {
                this.betText.GetComponent<Renderer>().enabled = true;
                this.betTextMesh.text = doubleToStr(sum) + "$";

            }
            else {
                betText.GetComponent<Renderer>().enabled = false;
            }
            if (GMptr.audioEnable)
            {
                // Sounds play only for plain Raise, Call and Check, so the all-in variants and
                // other actions play none here.
                if (GMptr.BetSound && action == Enums.Action.Raise)
                GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.BetSound);
                if (GMptr.CallSound && action == Enums.Action.Call)
                    GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.CallSound);
                if (GMptr.CheckSound && action == Enums.Action.Check)
                    GMptr.GetComponent<AudioSource>().PlayOneShot(GMptr.CheckSound);
            }
            updateMoney(money_left);
            // If 20 was already bet this street and the new sum is 50, chips for 30 are animated;
            // checks, init mode and Config.no_delay skip the animation.
            if (sum - TotalBetInStreet > 0 && action != Enums.Action.Check && !GMptr.InitMode && !Config.no_delay)
            {
                GMptr.chipsAnimation((float)(sum-TotalBetInStreet) , this.chip, this.betButton, this);
            }
            // The total is updated even when the animation is skipped, so the next bet measures
            // from this sum.
            TotalBetInStreet = sum;            
        }
    }

    public void clrForNewStreet() {
        this.betButton.GetComponent<Renderer>().enabled = false;
        this.betText.GetComponent<Renderer>().enabled = false;
        // An "AllIn" label stays across streets; any other label is cleared.
        if(this.actionTextMesh.text != "AllIn")
            this.actionTextMesh.text = string.Empty;
        // This street's chips move to the pot before the street total is reset.
        GMptr.chipsToPot(this.allChips);
        allChips.Clear();
        this.TotalBetInStreet = 0;
        this.ActionSymbol.GetComponent<Renderer>().enabled = false;
    }
	}
