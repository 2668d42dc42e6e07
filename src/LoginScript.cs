/*
 * Lets the player set a display name, either by typing it or by logging in with Facebook, then
 * saves it and loads the menu scene. A Facebook login sets fb_task_started and sends three Graph
 * API requests. Each callback (first name, last name, picture) only stores its result and raises
 * fb_task_ended. Update polls every frame until the counter reaches 3 or the cancel flag is set,
 * then fills the input field and restores the button and waiting text. The picture is cut to a
 * circle and written as a PNG to Config.ProfileImagePath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

class LoginScript : MonoBehaviour
{

    public InputField inputF;
    public Button nextBtn;
    public Text waitingTxt;
    /// <summary>
    /// Number of Graph callbacks that have finished for the current login, from 0 to 3; Update
    /// resets it to 0 once it handles the result.
    /// </summary>
    private int fb_task_ended = 0;
    private bool fb_task_started = false;
    private string waitingTxtOrig;
    private string first_name;
    private string last_name;
    private bool fb_task_canceld = false;

    private void Awake()
    {
        fb_task_ended = 0;
        waitingTxt.enabled = false;
        waitingTxtOrig = waitingTxt.text;
        if (!FB.IsInitialized) {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        } else {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    private void Update()
    {
        // The callbacks only set fields, so all UI changes for the Facebook flow happen here, once
        // per frame while a login is pending.
        if (fb_task_started)
        {

            nextBtn.enabled = false;
            waitingTxt.enabled = true;

            StartCoroutine(changeText());

            // The result is applied only when all three callbacks have reported, or when
            // AuthCallback has reported a cancelled login.
            if (fb_task_ended == 3 || fb_task_canceld)
            {

                if (!fb_task_canceld)
                {

                    // Keeps the first name and adds the last initial, e.g. "Ana" and "Lee" give
                    // "Ana L."; an empty last name gives just "Ana".
                    string fullName = last_name.Length > 0 ? first_name + " " + last_name.ToCharArray()[0] + "." : first_name;
                    inputF.text = fullName;
                }
                else
                {
                    // A cancelled login leaves the input field as it was and only clears the flag
                    // for the next attempt.
                    fb_task_canceld = false;
                }
                waitingTxt.enabled = false;
                waitingTxt.text = waitingTxtOrig;
                fb_task_started = false;
                fb_task_ended = 0;
                nextBtn.enabled = true;
            }

        }

    }

    /// <summary>
    /// Each call adds one dot right away; the wait comes after the append, so it does not delay the
    /// dot. Once the text is longer than 50 characters it is first reset to the original waiting
    /// text.
    /// </summary>
    IEnumerator changeText()
    {

        if (waitingTxt.text.ToCharArray().Length > 50)
        {
            waitingTxt.text = waitingTxtOrig;
        }

        waitingTxt.text = waitingTxt.text + ".";
        yield return new WaitForSeconds(1f);
    }


    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }


    /// <summary>
    /// Does nothing when the field is empty. A failure in the optional Facebook event is swallowed
    /// so that the name is still saved and the scene still loads.
    /// </summary>
    public void OnNextClick()
    {
        this.GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("sound/click2"));

        try
        {
            if (inputF.text.Length > 0)
            {
                if (Config.FbEvent)
                {
                    try
                    {
                        LogUserLoginEvent(inputF.text);
                    }
                    catch { }
                }
                Config.serial.get_level().userName = inputF.text;
                Config.serial.save();
                SceneManager.LoadScene(Config.menuScreenString);
            }
        }
        catch (Exception ex)
        {
            GMscript.print(ex.ToString());
        }
    }

    public void LogUserLoginEvent(string userName)
    {
        var parameters = new Dictionary<string, object>();
        parameters["UserName"] = userName;

        Facebook.Unity.FB.LogAppEvent(
    "UserLogin",
    parameters: parameters);
    }
    public void OnFBClick()
    {
        this.GetComponent<AudioSource>().PlayOneShot((AudioClip)Resources.Load("sound/click2"));

        fb_task_started = true;
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    /// <summary>
    /// A cancelled or failed login sets the cancel flag, which Update uses to end the waiting state
    /// without waiting for any Graph callbacks.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // The three requests run independently and may finish in any order. Each one adds to
            // fb_task_ended, which is why Update waits for a count of 3.
            FB.API("me?fields=first_name", HttpMethod.GET, get_first_name);
            FB.API("me?fields=last_name", HttpMethod.GET, get_last_name);
            FB.API("/me/picture?width=180",HttpMethod.GET ,GetPicture);
            
        }
        else
        {
            Debug.Log("User cancelled login");
            fb_task_ended = 0;
            fb_task_canceld = true;
        }
    }

    // An error or a missing field gives an empty name; the counter rises either way.
    private void get_first_name(IGraphResult result)
    {
        object name;
        first_name = result.Error == null && result.ResultDictionary.TryGetValue("first_name", out name) ? name.ToString() : string.Empty;
        fb_task_ended += 1;
    }
    private void get_last_name(IGraphResult result)
    {
        object name;
        last_name = result.Error == null && result.ResultDictionary.TryGetValue("last_name", out name) ? name.ToString() : string.Empty;
        fb_task_ended += 1;
    }


    void GetPicture(IGraphResult result)
    {
        if (result.Error == null)
        {
            SaveTextureToFile(result.Texture);
        }
        // Counted even on error, so a failed picture request does not leave Update waiting
        // forever.
        fb_task_ended += 1;
    }
    void SaveTextureToFile(Texture2D texture)
    {
        try
        {
            // The circle is centred in the image with a radius of half the shorter side, e.g.
            // 180x200 gives radius 90 centred at (90, 100).
            int minRadius = Math.Min(texture.width, texture.height) / 2;
            Texture2D tex = CalculateTexture(texture.height, texture.width, minRadius, texture.width / 2, texture.height / 2, texture);

            byte[] bytes = tex.EncodeToPNG();

            // The file is written only when the encoded PNG is larger than 10000 bytes; smaller
            // results are dropped.
            if (bytes.Length > 10000)
            {
                File.WriteAllBytes(Config.ProfileImagePath, bytes);
            }

        }
        catch (Exception ex)
        {
            GMscript.print("SaveTextureToFile Failed: " + ex.ToString());
        }


    }

    /// <summary>
    /// Walks the source pixels in the row-major order that GetPixels returns. Row x is i / w and
    /// column y is the remainder, e.g. w=4 and i=6 give row 1, column 2. Pixels within r of the
    /// centre are copied; all others become transparent. The column is measured against cx and the
    /// row against cy.
    /// </summary>
    private Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
    {
        Color[] cols = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
        Texture2D tex = new Texture2D(w, h);
        for (int i = 0; i < h * w; i++)
        {
            int x = Mathf.FloorToInt((float)i / w);
            int y = Mathf.FloorToInt(i - (x * w));

            if (r * r >= ((y - cx) * (y - cx) + (x - cy) * (x - cy)))
            {
                tex.SetPixel(y, x, cols[i]);
            }
            else
            {
                tex.SetPixel(y, x, Color.clear);
            }
        }
        tex.Apply();
        return tex;
    }
}
