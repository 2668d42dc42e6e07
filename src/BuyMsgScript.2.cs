/*
 * Handles the buy dialog's buttons: "ok" buys ItemId, "try" starts a trial game, and any answer
 * closes the dialog and restores the boards.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyMsgScript : MonoBehaviour
{
  public MenuScript ms;
  public string ItemId;
  public GameObject msg;
  public Text MsgText;

  public void buyMessageBox(string id)
  {
    if (id == "ok")
    {
      ms.buy(ItemId);
    }

    else if (id == "try")
    {
      Config.TryGame = true;
      ms.play();
    }

    msg.SetActive(false);
    ms.boards.SetActive(true);

  }
}
