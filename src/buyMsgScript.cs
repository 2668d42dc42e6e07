/*
 * Purchase prompt shown over the menu. Start builds the message from Config.buyScreen and the
 * chapter name, then clears Config.buyScreen, so each request is shown only once. Buying returns
 * to the menu, starts a purchase with an item id derived from the chapter, and destroys BuyRoot.
 * "Later" optionally logs a Facebook event, then closes the prompt the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class buyMsgScript : MonoBehaviour {

    public Text MsgText;
    string ChapName;

	// Use this for initialization
	void Start ()
	{
	    setText();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   void setText()
   {
       // Config.buyScreen must be set before this Start runs; the chapter name is looked up by its
       // subject and chapter index.
       ChapName = IMSmenuScript.allChapters(Config.buyScreen.subject, Config.xmpPtr)[Config.buyScreen.chapter];
       if (Config.buyScreen.subject == 2) //training
       {
           MsgText.text = "Get full access! Unlock the training section.";
       }
       else if (Config.buyScreen.subject == 3) //session
       {
           MsgText.text = "Get full access to our unique AI Holdem trainer along with endless exercises and topics!";
       }
       else
       {
           MsgText.text = "Unlock Cahpter: " + ChapName;
       }
       Config.buyScreen = null;
   }

   public void FBEvent(string message)
   {
       var parameters = new Dictionary<string, object>();
       parameters["Buy screen after trail"] = message;

       Facebook.Unity.FB.LogAppEvent(
   "UserNotBuy",
   parameters: parameters);
   }


    public void buyClick()
    {
        GameObject eventSys = GameObject.Find("BuyEventSystem");
        // The prompt's own event system is turned off before control returns to the menu.
        eventSys.SetActive(false);
        Config.imsMenuScript.ImBack();
        Config.imsMenuScript.buy(getItemId(ChapName));
        GameObject canvasM = GameObject.Find("BuyRoot");
        Destroy(canvasM);
    }

    /// <summary>
    /// Maps the chapter to a store item id: subject 0 gives "ch" plus the chapter index (e.g.
    /// "ch3"), 2 gives "training", 3 gives "session", and any other subject uses the chapter name.
    /// </summary>
    public string getItemId(string ChapName)
    {
        int subjectIndex = Config.imsMenuScript.getSubjectIndex(ChapName);
        string res;
        if (subjectIndex == 0)
        {
            res = "ch" + Config.imsMenuScript.getChaptertIndex(ChapName);
        }
        else if (subjectIndex == 2)
        {
            res = "training";
        }
        else if (subjectIndex == 3)
        {
            res = "session";
        }
        else
        {
           res= ChapName;
        }
        return res;
    }


    public void laterClick()
    {
        if (Config.FbEvent)
        {
            try
            {
                FBEvent(ChapName);
            }
            catch { }
        }
     
        GameObject canvasM = GameObject.Find("BuyRoot");
        Destroy(canvasM);
        Config.imsMenuScript.ImBack();
    }
}
