/*
 * Quit dialog: the id "yes" quits the application, and any other id destroys the ExitRoot overlay
 * and hands control back to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitScript : MonoBehaviour
{
    GameObject Root;
    // Use this for initialization
    void Start()
    {
        Root = GameObject.Find("ExitRoot");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onClick(string id)
    {

        GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("sound/click2"));
        if (id == "yes")
        {
            Application.Quit();
        }
        else
        {
            Destroy(Root);
            Config.imsMenuScript.ImBack();
        }

    }

}
