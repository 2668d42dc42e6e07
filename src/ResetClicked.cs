/*
 * Drives the reset button: pressing it swaps the sprite and plays a click, releasing it hides the
 * boards and opens the confirmation dialog, and ResetMsgBox carries out the answer.
 */
using UnityEngine;
using PoqXert.MessageBox;
using System.IO;
using System;
using UnityEngine.SceneManagement;

public class ResetClicked : MonoBehaviour
{
    public Sprite defaultSprite;
    public Sprite PressedSprite;
    SpriteRenderer sr;

    public MenuScript ms;
    public GameObject msg;

    public AudioClip clickSound;

    public string msgType;



    AudioSource audioSrc;

    // Use this for initialization
    void Start()
    {
        sr = gameObject.GetComponentInChildren<SpriteRenderer>();
        audioSrc = (AudioSource)GameObject.Find("audio").GetComponentInChildren(typeof(AudioSource));
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Method(int id, DialogResult btn)
    {
        Debug.Log("Message ID: " + id + " Button: " + btn);
    }

    void OnMouseDown()
    {
        sr.sprite = PressedSprite;
        audioSrc.PlayOneShot(clickSound);
    }

    void OnMouseUp()
    {

        this.ms.boards.SetActive(false);

        if (!msg.activeSelf)
            this.msg.SetActive(true);

        sr.sprite = defaultSprite;
    }


    /// <summary>
    /// On "yes", deletes every data file except the key, copies the bundled files back in, clears
    /// saved progress, restores purchases and opens Login. Any failure is logged. The boards return
    /// and the dialog closes whatever the answer.
    /// </summary>
    public void ResetMsgBox(string id)
    {
        if (id == "yes")
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Config.FILES_PATH);

                foreach (FileInfo file in di.GetFiles())
                {
                    if (file.Name != Config.keyName)
                        file.Delete();
                }
                // copyFiles runs after the deletion, so every data file is written again from the
                // bundled resources.
                ms.copyFiles();
                Config.serial.clearAll();
                ms.restorePurch();
                SceneManager.LoadScene("Login");
            }
            catch(Exception e)
            {
                GMscript.print(e.ToString());
            }
        }
        this.ms.boards.SetActive(true);

        msg.SetActive(false);

    }
}
