/*
 * Handles clicks on a menu row. Pressing darkens the label and plays a click. Releasing restores
 * the label and either launches the row's game through the menu script or, for a locked row,
 * starts a purchase. fileName, locked and gameType are filled by RightBoardScript.buildRows, and
 * Start finds the audio source and menu script by scene object name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedScrollerDemos.SelectionDemo;
using PoqXert.MessageBox;
using UnityEngine.SceneManagement;


public class rowClicked : MonoBehaviour {

    private TextMesh rowText = null;
    private MenuScript menuScript = null;
    private AudioClip clickSound;
    private AudioSource audioSrc;

    public string fileName = null;
    /// <summary>
    /// Defaults to locked until buildRows sets it.
    /// </summary>
    public bool locked = true;
    public Global.Enums.GameType gameType;


    // Use this for initialization
    void Start()
    {
        rowText = (TextMesh)gameObject.GetComponentsInChildren(typeof(TextMesh))[0];
        clickSound = (AudioClip)Resources.Load("sound/click", typeof(AudioClip));
        audioSrc = (AudioSource)GameObject.Find("audio").GetComponentInChildren(typeof(AudioSource));
        menuScript = (MenuScript)GameObject.Find("menuScript").GetComponentInChildren(typeof(MenuScript));
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
   private void OnMouseDown()
   {
       rowText.color = Color.black;
       try 
       { 
           // Any failure to play the click sound is ignored, so it never blocks the press.
           audioSrc.PlayOneShot(clickSound); 
       } catch (Exception ex) {} 
   }
   private void OnMouseUp() 
   {
       rowText.color = Color.white;
       // A row with an empty file name does nothing on release.
       if (fileName == string.Empty) 
       {
           return;
       } 
       if (locked)
           itemLocked();
       else {
           // Hands this row's file and game type to the shared Config before play starts.
           Config.file = fileName;
           Config.gameType = gameType;
           Config.gmScript = null;
           Config.TryGame = false;
           menuScript.play();
       }
           
   }

   /// <summary>
   /// Routes a locked row to a purchase. Config gets the file and game type first, so they are
   /// already set if the purchase completes.
   /// </summary>
   private void itemLocked()
   {
       int subjInd = menuScript.getSubjectIndex(rowText.text);
       // The good is chosen by subject index plus one, which skips the first entry of GetGoods;
       // subject index 1, for example, picks the third entry.
       string pc =  Config.storeA.GetGoods()[subjInd+1];

       try 
       { 
           Config.file = fileName;
           Config.gameType = gameType;
           // A subject index above 0 buys that subject's good. Otherwise the row is treated as a
           // chapter, and "ch" plus its chapter index is bought, so chapter 3 gives ch3.
           if (subjInd > 0)
           {
               menuScript.buyClicked(pc);
           } else 
           {
               int chOrder = menuScript.getChaptertIndex(rowText.text);
               pc = "ch" + chOrder;
               menuScript.buyChapterClicked(pc, rowText.text);
           }
       } catch (Exception exep) 
       {
           // Errors are shown in the logText UI element and also printed.
           Text logtext = GameObject.Find("logText").GetComponent<Text>();
           logtext.text = exep.ToString(); 
           GMscript.print(exep.ToString());
       }
       
   }

   private void openItem() 
   {
       menuScript.changeLock(rowText.text, false);
   }



}
