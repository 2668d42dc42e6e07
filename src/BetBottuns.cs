/*
 * Drives the betting controls on one canvas. The constructor finds the call, bet, fold and all-in
 * buttons and the slider by tag, and the other methods switch them on or off and set their labels.
 * The argument form of showAll decides whether there is room to raise. When there is not, it sets
 * allInState, which the argument-free showAll reads later to restore the same limited set of
 * buttons. updateCall and updateBet write amounts rounded to two decimals, and hideAll turns off
 * both canvases.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BetBottuns
{
    /// <summary>
    /// sliderCanvas may be null, and every use checks it first.
    /// </summary>
    private Canvas canvas, sliderCanvas;
    public bool active;
    public bool allInState = false;
    private GameObject callBtn;
    private GameObject betBtn;
    private GameObject foldBtn;
    private GameObject allInBtn;
    private GameObject slider;
    private CamMovment camMovment;

    public BetBottuns(Canvas canvas, Canvas sliderCanvas)
    {
        this.canvas = canvas;
        this.sliderCanvas = sliderCanvas;
       
        if (sliderCanvas != null)
            sliderCanvas.enabled = false;

        // FindGameObjectWithTag returns one active object per tag, or null if none is active, so
        // objects that are inactive when the constructor runs are not found.
        callBtn = GameObject.FindGameObjectWithTag("CallBtn");
        betBtn = GameObject.FindGameObjectWithTag("BetBtn");
        foldBtn = GameObject.FindGameObjectWithTag("FoldBtn");
        allInBtn = GameObject.FindGameObjectWithTag("AllInBtn");
        slider = GameObject.FindGameObjectWithTag("Slider");

        camMovment = (CamMovment)Camera.main.GetComponent(typeof(CamMovment));
    }

    public void enDisAll(bool val)
    {
        // Only direct children of the canvas are visited, and from each only the first Button on
        // it or its descendants is switched.
        foreach (Transform child in canvas.transform)
        {
            UnityEngine.UI.Button b = child.gameObject.GetComponentInChildren<UnityEngine.UI.Button>();
            if (b != null)
            {
                b.interactable = val;
            }
        }

        UnityEngine.UI.Slider sli = slider.GetComponentInChildren<UnityEngine.UI.Slider>();
        sli.interactable = val;
    }

    public void showAll(double max_bet, double min_bet, double small, double toCall)
    {
        canvas.enabled = true;
        // Slider steps are counted in small blinds: min_bet 4, max_bet 20 and small 2 give steps 2
        // to 10, with Convert.ToInt32 rounding to the nearest whole step.
        if (max_bet > min_bet)
        {
            Scroll scroll = slider.GetComponentInChildren<Scroll>();
            if (Config.OldGui)
                scroll.show();
            scroll.numOfSteps(System.Convert.ToInt32(min_bet / small), System.Convert.ToInt32(max_bet / small));
            allInState = false;
            enDisAll(true);
        }
        else
        {
            // There is no room to raise, so everything is disabled first and then only the actions
            // allowed here are switched back on.
            allInState = true;
            enDisAll(false);
            if (Config.OldGui)
            {
                Text txt = betBtn.GetComponentInChildren<Text>();
                txt.text = string.Empty;  // hide bet button
            }

            // Bet and all-in stay usable only when the amount to call is below the minimum bet,
            // e.g. toCall 3 with min_bet 10.
            if (toCall < min_bet)
            {
                betBtn.GetComponentInChildren<UnityEngine.UI.Button>().interactable = true;
                allInBtn.GetComponentInChildren<UnityEngine.UI.Button>().interactable = true;
            }

            foldBtn.GetComponentInChildren<UnityEngine.UI.Button>().interactable = true;
            if (toCall > 0)
            {
                callBtn.GetComponentInChildren<UnityEngine.UI.Button>().interactable = true;
            }
        }
        // With nothing to call, the call button reads as a check. The new layout puts the word in
        // CallCheckTxt and a short letter on the button itself.
        if (toCall == 0)
        {
            Text txt = Config.OldGui ? callBtn.GetComponentInChildren<Text>() : GameObject.Find("CallCheckTxt").GetComponent<Text>();
            txt.text = "Check";

            if (!Config.OldGui)
            {
                Text callBtnTxt = callBtn.GetComponentInChildren<Text>();
                callBtnTxt.text = "C";
            }
        }
        else
        {
            updateCall(toCall);
        }

        if (!Config.no_delay && Config.OldGui) 
            camMovment.play(true);
    }

    /// <summary>
    /// Reopens the controls without new amounts, reusing allInState from the last call with
    /// arguments. In that state only fold and call are enabled, without checking toCall.
    /// </summary>
    public void showAll()
    {
        canvas.enabled = true;
        if (allInState == false)
            enDisAll(true);
        else
        {
            enDisAll(false);
            foldBtn.GetComponentInChildren<UnityEngine.UI.Button>().interactable = true;
            callBtn.GetComponentInChildren<UnityEngine.UI.Button>().interactable = true;
        }
            
        
        if (Config.OldGui)
            camMovment.play(true);
    }

    public void hideAll()
    {
        canvas.enabled = false;

        if (sliderCanvas != null)
            sliderCanvas.enabled = false;
    }

    private string doubleToStr(double val)
    {
        // Rounds to two decimals before formatting, e.g. 3.456 becomes "3.46". ToString uses the
        // current culture's decimal separator.
        return Math.Round(val, 2).ToString();
    }

    public void updateCall(double num)
    {
        Text txt = callBtn.GetComponentInChildren<Text>();
        txt.text = Config.OldGui ? "Call\n" + doubleToStr(num) : doubleToStr(num);

        if (!Config.OldGui)
        {
            Text callCheckTxt = GameObject.Find("CallCheckTxt").GetComponent<Text>();
            callCheckTxt.text = "Call";
        }
    }

    public void updateBet(double num, double small)
    {
        Text txt = GameObject.Find("BetSum").GetComponent<Text>();
        // num arrives as a count of small blinds and becomes an amount. The remainder drops any
        // fraction of a blind, e.g. num 7.5 with small 2 gives 15 - 1 = 14.
        num = num * small- num*small % small;  // round down for min increase
        txt.text = doubleToStr(num);
    }

    public bool visibile()
    {
        return canvas.enabled;
    }
}
