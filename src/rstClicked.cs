/*
 * Reset confirmation dialog. "yes" resets progress through the menu script, loads the Login scene
 * and closes the dialog; "exit" or "no" only close it. Closing destroys ROOT and returns to the
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class rstClicked : MonoBehaviour
{
    private IMSmenuScript ms;
	// Use this for initialization
	void Start () {
        // The menu script is cached at Start, so Config.imsMenuScript must already be set when the
        // dialog opens.
        ms=Config.imsMenuScript;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void clicked(string id)
    {
        this.GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("sound/click2"));
        if (id == "yes")
        {
            ms.ResetClicked();
            SceneManager.LoadScene("Login");
            destroy();
        }
        else if (id == "exit" || id=="no")
        {
            destroy();
        }
    }

    private void destroy()
    {
        GameObject canvasM = GameObject.Find("ROOT");
        Destroy(canvasM);
        Config.imsMenuScript.ImBack();
    }
}
