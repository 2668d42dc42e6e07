/*
 * Collects up to five text fields of user feedback and decides whether to send them. A send needs
 * at least two filled fields and must pass the stored count and time limits. When it goes ahead,
 * the send is recorded in Config.serial and the fields are joined into one '&'-separated string.
 * That string goes to Config.client on a background thread, and a thank-you message shows for 1.5
 * seconds. Every exit, whether after thanks, a skipped send or Escape, goes through Quit. Quit
 * either loads the menu scene or destroys "Root" and hands control back to the menu script.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;


namespace Assets.menu
{
    class Feedback : MonoBehaviour
    {
        /// <summary>
        /// Rebuilt on every click so that hasVal and the message builder read the same five fields,
        /// in this order; the order sets the numbering in the sent text.
        /// </summary>
        Text[] inputL;
        public Text input1;
        public Text input2;
        public Text input3;
        public Text input4;
        public Text input5;

        public GameObject evenSystem;


        /// <summary>
        /// Written on the main thread before the worker thread starts and read only by
        /// sendToServerThread; a later click overwrites it.
        /// </summary>
        string txtToSend = string.Empty;

        

        void Start()
        {
            if (Config.squareScreen && Config.OldGui)
            {
                SetResolution();
            }

            evenSystem.SetActive(true);
        }

        private void SetResolution()
        {
            // Forces a 16:9 camera and squeezes every found object vertically, so a y scale of 1
            // becomes 0.9.
            Camera.main.aspect = 16.0f / 9.0f;
            float scale = 0.9f;
            GameObject[] gameObjects = GameObject.FindObjectsOfType<GameObject>();

            foreach (var obj in gameObjects)
            {
                obj.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y * scale, obj.transform.localScale.z);
            }
        }
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                Quit();
        }
        public void Quit()
        {
            if (Config.OldGui)
            {
                SceneManager.LoadScene(Config.menuScreenString);
            }
            else
            {
                exit();
            }

        }
        private void exit()
        {
            // Root is destroyed before ImBack runs, so the menu script takes over with this screen
            // already gone.
            UnityEngine.Object.Destroy(GameObject.Find("Root"));
            Config.imsMenuScript.ImBack();
        }

        public void OnClick()
        {
            inputL = new Text[5];
            inputL[0] = input1;
            inputL[1] = input2;
            inputL[2] = input3;
            inputL[3] = input4;
            inputL[4] = input5;

            // Sends only when at least two fields are filled and the count and time limits allow it.
            // Otherwise the screen just closes.
            if (hasVal() && FeedBackOK())
            {
                try
                {
                    // The count and timestamp are saved before sending, so the limits in
                    // FeedBackOK apply even if the network send later fails.
                    Config.serial.get_LastFeedBack().cnt++;
                    Config.serial.get_LastFeedBack().lastFB = DateTime.Now;
                    Config.serial.save();
                    txtToSend = string.Empty;
                    int ind = 1;
                    foreach (var inp in inputL)
                    {
                        // The first field goes in unlabeled; fields 2 to 5 get "InputN" plus four
                        // spaces. Every '&' is replaced by '_' so '&' only ever separates fields.
                        // For "a","b" and three empty fields the text is "a&Input2    b&Input3
                        // &Input4    &Input5    &".
                        if (ind == 1)
                        {
                            txtToSend += inp.text.Replace('&', '_') + "&";
                        }
                        else
                        {
                            txtToSend += "Input" + ind + "    " + inp.text.Replace('&', '_') + "&";
                        }
                        ind++;
                    }
                    // The send blocks on the socket, so it runs off the main thread; any error is
                    // swallowed there.
                    Thread t = new Thread(sendToServerThread);
                    t.Start();
                }
                catch
                {
                }
                // Runs even when the try block failed, so the user sees thanks either way.
                StartCoroutine(thankYou());
            }
            else
            {
                Quit();
            }
        }

        IEnumerator thankYou()
        {
            // GameObject.Find only returns active objects, so "All" must still be active here.
            GameObject.Find("All").SetActive(false);
            GameObject.Find("ThankYou").GetComponent<MeshRenderer>().enabled = true;
            yield return new WaitForSeconds(1.5f);
            Quit();
        }

        void sendToServerThread()
        {
            try
            {
                Config.client.SendFeedBack(txtToSend);
            }
            catch
            {

            }
        }

        private bool hasVal()
        {
            // Counts non-empty fields; one filled field gives sum 1 and returns false.
            int sum = 0;
            foreach (var inp in inputL)
            {
                if (inp.text.Length > 0)
                    sum++;
            }
            return sum > 1;
        }
        bool FeedBackOK()
        {
            // At most 4 feedbacks (none once the count is past 3), and at least 12 hours between sends.
            if (Config.serial.get_LastFeedBack().cnt > 3)
            {
                return false;
            }
            if (Config.serial.get_LastFeedBack() != null)
            {
                // A previous send 11.5 hours ago gives TotalHours 11.5, so the check fails.
                var dif = DateTime.Now - Config.serial.get_LastFeedBack().lastFB;
                if (dif.TotalHours < 12)
                {
                    return false;
                }
            }
            return true;

        }
    }
}
