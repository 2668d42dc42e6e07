/*
 * One of two paired tabs on the records screen. Clicking a disabled tab enables it, disables its
 * partner, and asks RecordScript to show the log for the given id. The "exit" id destroys
 * RecordRoot and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordButton : MonoBehaviour {
    public RecordButton ontherButton;
    public Sprite enSprite;
    public Sprite disSprite;
    public Image image;
    public bool enState;
    private RecordScript rs;
	void Start () {
        // Requires a scene object named "Script" that carries a RecordScript.
        rs=GameObject.Find("Script").GetComponent<RecordScript>();
        if (enState)
        {
            en();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick(string id)
    {
        // A failure to find or play the click sound is ignored, so the click is still handled.
        try
        {
            AudioSource aud = Config.imsMenuScript.GetComponentInParent<AudioSource>();
            aud.PlayOneShot((AudioClip)Resources.Load("sound/click2"));
        }
        catch { }
       
        if (id == "exit")
        {
            Destroy(GameObject.Find("RecordRoot"));
            Config.imsMenuScript.ImBack();
            return;
        }
        if (!enState)
        {
            en();
            ontherButton.dis();
        }
        rs.updateText(id);
    }

    public void en()
    {
        enState = true;
        image.sprite = enSprite;
    }

    public void dis()
    {
        enState = false;
        image.sprite = disSprite;
    }
}
