/*
 * A tab button that, when selected, deselects its two sibling tabs, switches to its enabled
 * sprites and fills the shared scroller with the chapters of subject `index`. SetItems builds
 * ScrollerData entries from three parallel lists supplied by the menu script and merges them into
 * `_data` by chapter name. refresh() only raises a flag; the reload happens on the next Update,
 * where a selected tab re-reads its items and an unselected one selects itself. Selecting also
 * holds the parent Animator on the first frame of its current state, and dis() lets it run again.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;

public class BtnScript : MonoBehaviour
{

    public Image btnImage;
    public Image txtImage;
    public Image underLineImage;
    public AudioClip popSound;

    /// <summary>
    /// The two sibling tabs; selecting this tab calls dis() on both, so both must be assigned.
    /// </summary>
    public BtnScript otherBtn1;
    public BtnScript otherBtn2;

    public Sprite enSprite;
    public Sprite disSprite;
    public Sprite enTxtSprite;
    public Sprite disTxtSprite;

    public ScrollerController scrollerController;

    /// <summary>
    /// True while this tab is selected; OnClick ignores clicks in that state.
    /// </summary>
    bool enState = false;

    /// <summary>
    /// Kept across selections and refreshes, so chapters stay as the same objects and are updated
    /// in place.
    /// </summary>
    public List<ScrollerData> _data = new List<ScrollerData>();

    public IMSmenuScript ms;

    /// <summary>
    /// Subject index passed to the menu script's chapter, file and lock queries; 2 and 3 get
    /// special game types in SetItems.
    /// </summary>
    public int index;

    public EnhancedScroller enhancedScroller;

    /// <summary>
    /// Raised by refresh() and consumed in the next Update.
    /// </summary>
    bool refreshPending = false;


    public void OnClick()
    {
        if (!enState)
            en();
    }

    // Use this for initialization
    void Start()
    {
        // Start replaces any inspector value of ms with the component on the object named
        // menuScript.
        ms = GameObject.Find("menuScript").GetComponent<IMSmenuScript>();
        popSound = (AudioClip) Resources.Load("sound/pop");
    }

    // Update is called once per frame
    void Update()
    {
        if (refreshPending)
        {
            refreshPending = false;
            sync_refresh();
        }
    }

    private void en()
    {
        // The sound plays through the menu script's AudioSource, so that object needs one.
        ms.GetComponent<AudioSource>().PlayOneShot(popSound);
        this.otherBtn1.dis();
        this.otherBtn2.dis();
        this.btnImage.sprite = this.enSprite;
        this.txtImage.sprite = this.enTxtSprite;
        this.underLineImage.enabled = true;

        // SetItems runs first so the list handed to the scroller carries the current lock flags.
        this.SetItems();
        this.scrollerController.loadChapters(_data);
        this.enhancedScroller.LinearVelocity = -100;

        this.enState = true;
        Animator anim = GetComponentInParent<Animator>();
        AnimatorStateInfo currentState = anim.GetCurrentAnimatorStateInfo(0);
        // Restarting layer 0's current state at time 0 and then setting speed 0 freezes it on its
        // first frame while the tab is selected; dis() sets speed back to 1.
        anim.Play(currentState.fullPathHash, -1, 0);
        anim.speed = 0;
    }

    public void refresh()
    {
        refreshPending = true;
    }

    private void sync_refresh()
    {
        // A selected tab only re-reads items and refreshes the scroller; an unselected one goes
        // through en(), which also plays the sound and deselects the siblings.
        if (enState)
        {
            this.SetItems();
            scrollerController.refresh();
        }
        else
        {
            en();
        }
    }

    public void dis()
    {
        Animator animator = GetComponentInParent<Animator>();
        animator.speed = 1;
        this.btnImage.sprite = this.disSprite;
        this.txtImage.sprite = this.disTxtSprite;
        this.underLineImage.enabled = false;
        this.enState = false;
    }


    private void SetItems()
    {
        // The three lists are read in step by i, so they must list the same chapters in the same
        // order.
        List<string> chapters = IMSmenuScript.allChapters(index, ms.xmp);
        List<string> files = ms.allFiles(index);
        List<bool> locked = ms.allLocked(index);
        for (int i = 0; i < chapters.Count; i++)
        {
            // Subject 2 maps chapters 0 to 5 to fixed game types; later subject-2 chapters and
            // every other subject fall through to XML.
            Global.Enums.GameType gameType;

            // Chapter 0 is Seassion, chapter 1 RecordGame, and every later chapter
            // HeadsUp.
            if (index == 3) //session
            {
                gameType = (i == 0 ? Global.Enums.GameType.Seassion : i == 1 ? Global.Enums.GameType.RecordGame : Global.Enums.GameType.HeadsUp);
            }
            else if((index==2) && (i==0))
            gameType = Global.Enums.GameType.HandCombinations;
            else if((index==2) && (i==1))
                gameType = Global.Enums.GameType.PreFlopOddsSD;
            else if((index==2) && (i==2))
                gameType = Global.Enums.GameType.PreFlopOddsFlop;
            else if((index==2) && (i==3))
                gameType = Global.Enums.GameType.PreFlopRange;
            else if((index==2) && (i==4))
                gameType = Global.Enums.GameType.FlopPotOdds;
            else if((index==2) && (i==5))
                gameType = Global.Enums.GameType.TurnPotOdds;
            else
            gameType = Global.Enums.GameType.XML;

            ScrollerData sd = new ScrollerData(chapters[i], files[i], locked[i], gameType);
            // If a chapter with the same name already exists, its file, lock, avatar and game type
            // are overwritten and no new entry is added.
            ScrollerData sdPtr = _data.Find(x => x.itemName == chapters[i]);
            if (sdPtr == null)
                _data.Add(sd);
            else
            {
                sdPtr.fileName = sd.fileName;
                sdPtr.locked = sd.locked;
                sdPtr.itemAvatarImage = sd.itemAvatarImage;
                sdPtr.gameType = sd.gameType;
            }
        }

    }

}
