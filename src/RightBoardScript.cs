/*
 * Slides a board of menu rows in and out, and fills those rows with labels, lock sprites and
 * per-row launch data. Start gathers the child rows sorted by tag and caches each row's text,
 * sprite and click handler in three parallel lists that buildRows indexes by position. show, hide
 * and replace only set flags; Update then eases the board each frame toward its shown target or
 * its start position. A pending replace becomes a show once the hide ends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EnhancedScrollerDemos.SelectionDemo;

public class RightBoardScript : MonoBehaviour {

    private Vector3 velocity = new Vector3();
    /// <summary>
    /// World position the board eases to when shown; the hidden position is captured in Start.
    /// </summary>
    private Vector3 target = new Vector3(0.76f, -1.85f, 0f);
    /// <summary>
    /// Countdown in seconds. While a slide runs, Update resets it to 0.03 every frame, so it only
    /// runs out after sliding stops.
    /// </summary>
    private float delta = -1f;
    private bool BoardShowPlaying = false;
    private bool BoardHidePlaying = false;
    /// <summary>
    /// Set by replace. While it is set, show and hide are ignored, and Update starts a show once
    /// the current hide has finished.
    /// </summary>
    private bool BoardReplace = false;
    private Vector3 sourceT;
    private bool visible = false;
    /// <summary>
    /// Parallel lists with one entry per child row in tag order; buildRows uses the same index i in
    /// all three.
    /// </summary>
    private List<TextMesh> allRowsTM = new List<TextMesh>();
    private List<SpriteRenderer> allRowsS = new List<SpriteRenderer>();
    private List<rowClicked> allRC = new List<rowClicked>();
    /// <summary>
    /// Menu index from the last buildRows call; the values 2 and 3 select special GameType mappings
    /// there.
    /// </summary>
    private int indx = 0;
    // Use this for initialization
    void Start () 
    {
        // Starting position with z forced to 0; hide returns the board here.
        sourceT = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0f);
        List<Transform> rowObjects = new List<Transform>();
        foreach (Transform t in transform) 
        {
            rowObjects.Add(t);
        }
        // Sorting by tag makes list position follow tag order instead of hierarchy order, so row i
        // is the child whose tag sorts i-th.
        rowObjects.Sort((Transform x, Transform y) => { return x.tag.CompareTo(y.tag); });
        foreach (Transform t in rowObjects) 
        {
            // Each row must contain at least one TextMesh, SpriteRenderer and rowClicked; the
            // first one found under the row is used.
            allRowsTM.Add((TextMesh)t.gameObject.GetComponentsInChildren(typeof(TextMesh))[0]);
            allRowsS.Add((SpriteRenderer)t.gameObject.GetComponentsInChildren(typeof(SpriteRenderer))[0]);
        }
        foreach (Transform t in rowObjects) 
        {
            allRC.Add((rowClicked)t.gameObject.GetComponentsInChildren(typeof(rowClicked))[0]);
        }
    }

    private void RightBoardVis(bool val) 
    {
        SpriteRenderer[] spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
        MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (SpriteRenderer s in spriteRenderers) 
        {
            s.enabled = val;
        }
        foreach (MeshRenderer s in meshRenderers) 
        {
            s.enabled = val;
        }
    }
    /// <summary>
    /// Applies the slide flags set by show, hide and replace, one SmoothDamp step per frame.
    /// </summary>
    void Update() 
    {
        // The countdown only decreases while it is non-negative, so it settles just below zero
        // when idle; it starts at -1.
        if (delta >= 0f)
        {
            delta -= Time.deltaTime;
        }
        bool finish = false;
        if (BoardShowPlaying) 
        {
            // SmoothDamp uses a 0.03 s smoothing time. Arrival is tested with Unity's Vector3 ==,
            // which treats positions within a tiny distance as equal, so the eased approach does
            // count as arriving.
            gameObject.transform.position =  Vector3.SmoothDamp(gameObject.transform.position, target, ref velocity, 0.03f);
            if (gameObject.transform.position == target) 
            { 
                finish = true;
            }
            delta = 0.03f;
        }
        if (BoardHidePlaying) 
        {
            gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position, sourceT, ref velocity, 0.03f);
            delta = 0.03f;
            if (gameObject.transform.position == sourceT) 
            {
                finish = true;
            } else 
            {
                // Keeps the object active while it is still travelling back.
                gameObject.SetActive(true);
            }
        }
        // Ends whichever slide was running. If a replace is pending, the finished hide is followed
        // at once by a show, giving a hide-then-show sequence.
        if (finish || delta <= 0f)
        {
            if (BoardShowPlaying) 
            {
                BoardShowPlaying = false;
            }
            if (BoardHidePlaying) 
            {
                BoardHidePlaying = false;
            }
            if (BoardReplace) 
            {
                BoardShowPlaying = true;
                BoardReplace = false;
                
            }
        }
    }

    /// <summary>
    /// Clears every row label and hides every row sprite, the sprite that buildRows turns on for
    /// locked rows.
    /// </summary>
    public void removeRowsText() 
    {
        foreach (TextMesh txtM in allRowsTM) 
        {
            txtM.text = string.Empty;
        }
        foreach (SpriteRenderer s in allRowsS) 
        {
            s.enabled = false;
        }
    }

    /// <summary>
    /// Fills row i from rows[i], files[i] and locked[i], so files and locked need at least
    /// rows.Count entries and rows.Count must not exceed the number of child rows. Each row also
    /// gets a GameType. For menu 3, row 0 is Seassion, row 1 is RecordGame and later rows are
    /// HeadsUp. For menu 2, rows 0 to 5 map in order from HandCombinations to TurnPotOdds. Anything
    /// else is XML; for example, indx 2 with i 4 gives FlopPotOdds.
    /// </summary>
    public void buildRows(List<string> rows, List<string> files, List<bool> locked, int indx) 
    {
        removeRowsText();
        this.indx = indx;
        for (int i = 0; i < rows.Count; i++) 
        {
            Global.Enums.GameType gameType;
            if (indx == 3) 
            { 
                gameType = (i == 0) ? Global.Enums.GameType.Seassion : ((i == 1) ? Global.Enums.GameType.RecordGame : Global.Enums.GameType.HeadsUp);
               
            } 
            else if (indx == 2 && i == 0)
            {
                gameType = Global.Enums.GameType.HandCombinations;
            } 
            else if (indx == 2 && i == 1) 
            {
                gameType = Global.Enums.GameType.PreFlopOddsSD;
            } 
            else if (indx == 2 && i == 2)
            {
                gameType = Global.Enums.GameType.PreFlopOddsFlop;
            } 
            else if (indx == 2 && i == 3)
            {
                gameType = Global.Enums.GameType.PreFlopRange;
            } 
            else if (indx == 2 && i == 4)
            {
                gameType = Global.Enums.GameType.FlopPotOdds;
            } 
            else if (indx == 2 && i == 5)
            {
                gameType = Global.Enums.GameType.TurnPotOdds;
            }
            else 
            {
                gameType = Global.Enums.GameType.XML; 
            }

            // load record
            if (indx == 2) 
            {
                // Only menu 2 rows show a saved record value; rows of other menus have their
                // record display hidden.
                loadRecord(i);
            } 
            else
            {
                disRecord(i);
            }

            allRowsTM[i].text = rows[i];
            allRowsS[i].enabled = locked[i];
            allRC[i].fileName = files[i];
            allRC[i].gameType = gameType;
            allRC[i].locked = locked[i];
        }
        // Hides record displays for unused rows up to index 8, so the scene objects record0 to
        // record8 are all covered.
        for (int i = rows.Count; i < 9; i++) 
        {
            disRecord(i); 
        }
    }
    /// <summary>
    /// Turns off the mesh renderer under the scene object named record plus the index; does nothing
    /// if no such object exists.
    /// </summary>
    private void disRecord(int indx) 
    {
        GameObject go = GameObject.Find("record" + indx.ToString());
        if (go != null)
        {
            var mr = go.GetComponentInChildren<MeshRenderer>();
            if (mr.enabled)
                mr.enabled = false;
        }
    }

    /// <summary>
    /// Shows this line's stored record from the current level when it is above zero, otherwise
    /// hides it. Unlike disRecord, this path expects the record object to exist.
    /// </summary>
    private void loadRecord(int line_indx) 
    {
        if (Config.serial.get_level().record[line_indx].record > 0)
        {
            string name = "record" + line_indx.ToString();
            var go = GameObject.Find(name);
            MeshRenderer mr = go.GetComponentInChildren<MeshRenderer>();
            mr.enabled = true;
            TextMesh tm = go.GetComponentInChildren<TextMesh>();
            tm.text = Config.serial.get_level().record[line_indx].record.ToString();
        }
        else
        {
            disRecord(line_indx);
        }
    }

    /// <summary>
    /// Ignored while a replace is in progress, so the hide-then-show sequence is not cut short.
    /// </summary>
    public void show() 
    {
        if (BoardReplace)
            return;

        BoardShowPlaying = true;
        BoardHidePlaying = false;
    }
    public void hide() 
    {
        if (BoardReplace) 
            return;
        BoardHidePlaying = true;
        BoardShowPlaying = false;
    }

    /// <summary>
    /// Starts a hide and flags a follow-up show, which Update starts once the board is back at its
    /// start position.
    /// </summary>
    public void replace() 
    {
        BoardReplace = true;
        BoardHidePlaying = true;
        BoardShowPlaying = false;
    }
}
