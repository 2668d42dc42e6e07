/*
 * Turns clicks on a UI element into calls on the GMscript found on the object named GM, choosing
 * the call by the element's tag. Start caches the label text as a default and hides the element's
 * canvas unless it is the hand or replay button, so those other buttons stay hidden until show is
 * called. updateText, resetText and resetDefaultText manage the label. hide, show and visible act
 * on the whole enclosing canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnClick : MonoBehaviour
{
    private GMscript gm;
    private Text label = null;
    private string defaultText;
    private Canvas canvas;

    void Start()
    {
        // Found by name once in Start, so OnClick relies on an object named GM with a GMscript
        // existing before any click.
        gm = GameObject.Find("GM").GetComponent("GMscript") as GMscript;
        label = GetComponentInChildren<Text>();
        canvas = GetComponentInParent<Canvas>();

        if (label != null)
            defaultText = label.text;

        // hide turns off the nearest parent canvas, which hides every element on that canvas, not
        // just this one.
        if (this.gameObject.tag != "HandBtn" && this.gameObject.tag != "ReplayBtn")
            this.hide();
    }

    public void OnClick() 
    {
        // While gm.handVisbile is set, clicks on every tagged button do nothing, the hand button
        // included.
        if (gm.handVisbile)
        {
            return;
        }

        // Sound failures, e.g. a missing AudioSource, are swallowed so the click still takes
        // effect.
        try
        {
            if (gm.audioEnable)
                gm.GetComponent<AudioSource>().PlayOneShot(gm.ClickSound);
        }
        catch
        {
            // nada
        }
        
        
        // Tags are compared in order, and a tag not listed here does nothing. Several tags share
        // one handler, e.g. BackBtn and OptionBtn both call OptionClicked.
        if (this.gameObject.tag == "BetBtn") 
        {
            gm.betClicked();
        }
        else if (this.gameObject.tag == "CallBtn")
        {
            gm.callClicked();
        }
        else if (this.gameObject.tag == "FoldBtn") 
        {
            gm.foldCliked();
        }
        else if (this.gameObject.tag == "PlusBtn")
        {
            gm.plusCliked();
        }
        else if (this.gameObject.tag == "MinusBtn")
        {
            gm.minusCliked();
        }
        else if (this.gameObject.tag == "HandBtn")
        {
            gm.HndCliked();
        }
        else if (this.gameObject.tag == "HalfPotBtn")
        {
            gm.halfPotClicked();
        }
        else if (this.gameObject.tag == "OnePotBtn")
        {
            gm.onePotClicked();
        }
        else if (this.gameObject.tag == "ReplayBtn")
        {
            gm.replayClicked();
        }
        else if (this.gameObject.tag == "AllInBtn")
        {
            gm.AllInClicked();
        }
        else if (this.gameObject.tag == "OptionBtn")
        {
            gm.OptionClicked();
        }
        else if (this.gameObject.tag == "MenuBtn")
        {
            gm.GoToMenu();
        }
        else if (this.gameObject.tag == "SoundBtn")
        {
            gm.SoundBtnClicked();
        }
        else if (this.gameObject.tag == "CoachOnOffBtn")
        {
            gm.CoachOnOffBtnClicked();
        }
        else if (this.gameObject.tag == "Toggle")
        {
            // The option toggle writes its state straight into Config.ContAfterFold rather than
            // going through GMscript.
            Toggle toggle = GameObject.Find("ResumeToggle").GetComponent<Toggle>();
            Config.ContAfterFold = toggle.isOn;
        }
        else if (this.gameObject.tag == "BackBtn")
        {
            gm.OptionClicked();
        }

        else if (this.gameObject.tag == "StatBtn" || this.gameObject.tag == "BackOptBtn" ||
                this.gameObject.tag == "statExit")
        {
            gm.StatClicked();
        }
        else if (this.gameObject.tag == "oddsOpt1" || this.gameObject.tag == "oddsOpt2" ||
                this.gameObject.tag == "oddsOpt3")
        {
            // oddsOpt1, oddsOpt2 and oddsOpt3 map to the indexes 0, 1 and 2.
            gm.OddsOptClicked(this.gameObject.tag == "oddsOpt1" ? 0 : (this.gameObject.tag == "oddsOpt2" ? 1 : 2));
        }
        else if (this.gameObject.tag == "skipBtn")
        {
            gm.skipClicked();
        } 
        else if (this.gameObject.tag == "Couch")
        {
            gm.coachBtnClick();
        }
        else if (this.gameObject.tag == "rstBtn")
        {
            gm.resetBtnClick();
        }
    }

   
    
    /// <summary>
    /// Changes only the stored default; the label keeps its current text until resetText is called.
    /// </summary>
    public void resetDefaultText(string text)
    {
        defaultText = text;
    }

    public void resetText()
    {
        updateText(defaultText);
    }

    public void updateText(string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    public string getText()
    {
        return label.text;
    }

    public void hide()
    {
        this.canvas.enabled = false;
    }

    public void show()
    {
        this.canvas.enabled = true;
    }

    public bool visible()
    {
        return this.canvas.enabled;
    }
}
