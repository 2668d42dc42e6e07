/*
 * Handles the record board buttons. Index 1 shows the all-time log and index 2 the weekly log,
 * both from MenuScript, while index 3 opens the full-unlock purchase dialog. Clicks are ignored
 * while a dialog is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

class RecordClick : MonoBehaviour
{
    MenuScript ms;

    // Use this for initialization
    void Start()
    {
        ms = GameObject.Find("menuScript").GetComponentInChildren<MenuScript>();
    }

    public void f()
    {


    }

    public void OnClick(int indx)
    {
        if (ms.msgActive)
            return;

        // A user still on the default name is sent to the Login scene, but only for indexes other
        // than 3.
        if (Config.serial.get_level().userName == Config.default_username && indx != 3)
        {
            SceneManager.LoadScene("Login");

        }

        if (indx == 1)
        {
            TextMesh t = (TextMesh)GameObject.Find("Record").GetComponentsInChildren(typeof(TextMesh))[0];
            t.text = ms.AllTimeLog;
        }
        else if (indx == 2)
        {
            TextMesh t = (TextMesh)GameObject.Find("Record").GetComponentsInChildren(typeof(TextMesh))[0];
            t.text = ms.CurWeakLog;
        }
        else if (indx == 3)
        {
            ms.buyClicked(Config.storeA.GetGoods()[0]);
            return;
        }

        // Before the board is shown, every bullet is moved back with goLeft(false).
        foreach (GameObject o in ms.allBultes)
        {
            BulletClick b = o.GetComponentInChildren<BulletClick>();
            b.goLeft(false);
        }

        BigBoardScript s = GameObject.Find("Record").GetComponentInChildren<BigBoardScript>();
        s.show();
    }


}
