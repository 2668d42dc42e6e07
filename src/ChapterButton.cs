/*
 * A scroller cell showing one chapter's name and avatar, with green text when unlocked and white
 * when locked. A click copies the chapter's file, game type, name and lock flag into Config,
 * clears Config.gmScript, optionally logs a Facebook app event and asks the menu script to start
 * play.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class ChapterButton : EnhancedScrollerCellView
{
    public Text itemNameText;
    public Image itemAvatarImage;
    private ScrollerData data;

    IMSmenuScript menuScript;

    public void SetData(ScrollerData data)
    {
        // Looked up on every bind, so an IMSmenuScript must exist in the scene before SetData is
        // called.
        menuScript = GameObject.FindObjectOfType(typeof(IMSmenuScript)) as IMSmenuScript;
        this.data = data;
        itemNameText.text = data.itemName;
        itemAvatarImage.sprite = data.itemAvatarImage;

        if (!data.locked)
        {
            itemNameText.color = Color.green;
        }
        else
        {
            itemNameText.color = Color.white;
        }

        RefreshCellView();
    }

    public void OnClick()
    {
        menuScript.GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("sound/click2"));
        Config.file = data.fileName;
        Config.gameType = data.gameType;
        Config.gmScript = null;
        // A locked chapter still starts; its lock flag becomes Config.TryGame.
        Config.TryGame = data.locked;
        Config.SubjectName = data.itemName;

        if (Config.FbEvent)
        {
            // Any exception from the analytics call is swallowed so play still starts.
            try
            {
                FBEvent(data.itemName, data.locked);
            }
            catch
            {

            }
        }
        menuScript.play();
    }

    public void FBEvent(string message, bool trial)
    {
        var inputs = new Dictionary<string, object>();
        inputs["GameName"] = message;
        inputs["Locked"] = trial;
        Facebook.Unity.FB.LogAppEvent(
          "Play",
          parameters: inputs
        );
    }

    public override void RefreshCellView()
    {
        itemAvatarImage.sprite = data.itemAvatarImage;
    }
}
