/*
 * Fetches score logs from the server on a background thread and shows them as three parallel text
 * columns for date, name and value. Start launches GetRecordThread only when server use is on and
 * the client reports serverOk. The thread fills AllTimeLog and CurWeakLog and raises updateLog,
 * and Update then renders the all-time view on the main thread. The same thread stores the server
 * minimum record, refreshes XML files when the client reports updates for the menu version, and
 * disconnects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class RecordScript : MonoBehaviour
{
    private ServerTest st;
    private Client client;
    private string version;
    private string xmlSource;
    private bool serverTest;

    public string AllTimeLog=string.Empty;
    public string CurWeakLog=string.Empty;

    public Text dateTxt;
    public Text nameTxt;
    public Text valTxt;
    /// <summary>
    /// Set by the worker thread and cleared in Update, so the Text fields are only written from the
    /// main thread.
    /// </summary>
    private bool updateLog;
    
	// Use this for initialization
    private void Start()
    {
        client = Config.client;
        version = get_version(Config.xmpPtr);
        // This folder only provides the names of the XML files to request; downloaded content is
        // written under Config.FILES_PATH.
        xmlSource = Application.dataPath + "/Resources/xml/";
        if (serverTest)
        {
            st = new ServerTest();
            st.test();
        }
        else
        {
            if (Config.useServer && (Config.client != null && client.serverOk))
            {
                Thread th = new Thread(new ThreadStart(GetRecordThread));
                th.Start();
                if (Config.playAnim)
                {
                    StartCoroutine(PlayStreamingVideo(Config.animPath));
                }

            }

        }
    }

    private IEnumerator PlayStreamingVideo(string url)
    {
        Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);

        yield return new WaitForEndOfFrame();
    }

    public void updateText(string id)
    {
        string[] w=null;
        dateTxt.text=string.Empty;
        nameTxt.text=string.Empty;
        valTxt.text=string.Empty;
        if (id == "AllTime")
        {
            // Counts lines on the assumption that each one ends with a newline, e.g.
            // "a,b,c\nd,e,f\n" splits into 3 parts, giving 2 lines. An empty log gives 0, so
            // getWords is never called with it.
            int length = AllTimeLog.Split('\n').Length-1;
            for (int i = 0; i < length; i++)
            {
                w = getWords(AllTimeLog, i);
                // Lines with fewer than three comma-separated fields are skipped.
                if (w.Length >= 3)
                {
                    dateTxt.text = dateTxt.text + w[0] + "\n";
                    nameTxt.text = nameTxt.text + w[1] + "\n";
                    valTxt.text = valTxt.text + w[2] + "\n";
                }
            }
        }
        else
        {
            // Any id other than "AllTime" shows the current week's log.
            int length = CurWeakLog.Split('\n').Length - 1;
            for (int i = 0; i < length; i++)
            {
                w = getWords(CurWeakLog, i);
                if (w.Length >= 3)
                {
                    dateTxt.text = dateTxt.text + w[0] + "\n";
                    nameTxt.text = nameTxt.text + w[1] + "\n";
                    valTxt.text = valTxt.text + w[2] + "\n";
                }
            }
        }
    }

    /// <summary>
    /// Returns the version of the first version element among the tree's top-level children, or "0"
    /// if there is none.
    /// </summary>
    private static string get_version(XmlMenuParser xmp)
    {
        foreach (var item in xmp.tree.chileds)
        {
            if (item.type == XMElement.XMtype.version)
            {
                XMversion xmv =(XMversion )item;
                try
                {                   
                    return xmv.version;
                }
                catch (Exception e)
                {
                    return "0";
                }
            }
        }
        return "0";
    }

	// Update is called once per frame
	void Update () {
        if (updateLog)
        {
            updateLog = false;
            updateText("AllTime");
        }
	}

    private void GetRecordThread()
    {
         // Both logs are fetched before the flag is raised, so Update shows complete data.
         AllTimeLog = client.SendRequestCheckRecord(true);
         CurWeakLog = client.SendRequestCheckRecord(false);
         if (AllTimeLog != string.Empty)
         {
             updateLog = true;
         }
        try
        {
            string record = client.SendRequestCheckMinRecord();
            if (record != string.Empty)
            {
                // the record is returned with a new line at the end
                Config.ServerMinRecord = Convert.ToDouble(record.Split('\n')[0], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // An empty reply resets the minimum record to 0.
                Config.ServerMinRecord = 0;
            }
        }
        catch (Exception e)
        {
            GMscript.print("server error on GetRecordThread");
        }
        if (client.hasUpdates(version))
        {
            updateFiles(xmlSource);
        }
    
        client.Disconnect();
    }

    /// <summary>
    /// For each XML file name in source, asks the server for a file of the same name. A non-empty
    /// reply replaces the copy under Config.FILES_PATH. An error on one file is logged and the loop
    /// moves on to the next.
    /// </summary>
    private void updateFiles(string source)
    {
        try
        {
            string[] files = Directory.GetFiles(source, "*.xml");
            foreach (string file in files)
            {
                string s = Config.FILES_PATH;
                string curName = Path.GetFileName(file);

                s = s + curName;
                string res = client.updateFile(Path.GetFileName(file));

                string string_path = Config.FILES_PATH + Path.GetFileName(file);
                try
                {
                    if (res != string.Empty)
                    {
                        File.Delete(string_path);
                        File.WriteAllText(string_path, res);
                    }
                }
                catch (Exception ex)
                {
                    GMscript.print(ex.ToString());
                }
            }
        }
        catch (Exception e)
        {
            GMscript.print(e.ToString());
        }
    }

    /// <summary>
    /// Sets the terminated flags so the client and the test object can see that the application is
    /// closing.
    /// </summary>
    void OnApplicationQuit()
    {

        if (client != null)
            client.terminated = true;

        if (serverTest)
        {
            st.terminated = true;
        }
    }

    /// <summary>
    /// Returns null for an empty string. Otherwise returns the comma-separated fields of the
    /// indx-th non-empty line.
    /// </summary>
    private string[] getWords(string input,int indx)
    {
        if (input == string.Empty)
        {
            return null;
        }
     
        // Splitting on both "\r" and "\n" and dropping empty entries makes CRLF and LF logs index
        // the same lines.
        List<string> p=new List<string>(input.Split(new string[] {"\r", "\n"},StringSplitOptions.RemoveEmptyEntries));
        string wordLine = p[indx];
        return wordLine.Split(',');
    }

}
