/*
 * Drives the main menu scene. At start it loads the menu XML from Config.MenuPath, falling back to
 * the bundled resource if that fails, labels the tagged bullet objects with subject names, sets up
 * the store once per process, and may start a background thread that fetches record tables from
 * the server. Update then polls fields written by that thread and by the dialogs, and shows or
 * hides buttons each frame. Store purchases come back through onMarketPurchase, which unlocks
 * chapters through changeLock; each lock change saves the parsed menu and rebuilds its tree.
 * Subject and chapter lookups walk xmp.tree afresh on every call, matching subjects by name and
 * chapters by position.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PoqXert.MessageBox;
using System.Text.RegularExpressions;
using Facebook.Unity;
using System.Timers;
using System.Threading;
using System.IO;

public class MenuScript :MonoBehaviour {

    XmlFile xmlFile;

    /// <summary>
    /// Parsed menu tree, also published as Config.xmpPtr; every lookup and lock change in this
    /// class reads or rewrites it.
    /// </summary>
    public XmlMenuParser xmp;

    /// <summary>
    /// Objects whose tag matches the bullet pattern, sorted by tag in Start. The bullet at position
    /// i shows subject i, and bulletClicked indexes into this list.
    /// </summary>
    public List<GameObject> allBultes = new List<GameObject>();

    public GameObject menuRoot;
    public TextMesh log;
    /// <summary>
    /// Menu version read from the XML. It stays null when the file at Config.MenuPath can't be read
    /// and the bundled copy is used, and it is passed to client.hasUpdates.
    /// </summary>
    String version;

    string xmlSource;

    /// <summary>
    /// Shared through Config.client and used by GetRecordThread on its own thread.
    /// </summary>
    Client client = new Client();

    /// <summary>
    /// Written by GetRecordThread off the main thread and read by Update and RecordClick. A
    /// non-empty value is what makes the matching button appear.
    /// </summary>
    public string AllTimeLog = string.Empty;
    public string CurWeakLog = string.Empty;

    public GameObject allTimeBtn;
    public GameObject thisWeakBtn;


    public GameObject FeedBackBtn;

    public GameObject chaptersBoard;
    public GameObject recordBoard;
    public GameObject boards;
        
    /// <summary>
    /// When true, Start runs a ServerTest and returns before the menu is built.
    /// </summary>
    bool serverTest = false;
    ServerTest st;

    /// <summary>
    /// True while either the buy or the reset dialog is showing. The getter reads the objects
    /// directly and the setter is empty, so only the getter matters.
    /// </summary>
    public bool msgActive
    {
        get
        {
            return BuyMsg.activeSelf || RstMsg.activeSelf;
        }
        set { }
    }


    /// <summary>
    /// Set by copyFiles whenever it writes a missing or zero-length file; Start restores purchases
    /// when it is set.
    /// </summary>
    bool checkP = false;

    public GameObject BuyMsg;
    public GameObject RstMsg;
    public GameObject MsgExit;
    public GameObject resumeBtn;

    /// <summary>
    /// Removes extra audio listeners, then reports app activation to the FB SDK, initialising the
    /// SDK first if needed so that ActivateApp runs only after init completes.
    /// </summary>
    private void Awake()
    {
        checkAudioList();

        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            // Initialize FB SDK
            FB.Init(() =>
            {

                // Signal an app activation App Event
                FB.ActivateApp();

            });
        }
    }

    /// <summary>
    /// Leaves the first listener found as it is and disables every later enabled one, so at most
    /// one listener stays enabled.
    /// </summary>
    private void checkAudioList()
    {
        AudioListener[] listens = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        int c = 0;
        foreach (AudioListener l in listens)
        {
            if (l.enabled && c>0)
                l.enabled = false;

            c++;
        }
    }


    /// <summary>
    /// When true, onMarketPurchase writes a success line to the logText UI element.
    /// </summary>
    bool dbgMod = false;
    void Update()
    {
        // Escape closes both purchase-related dialogs and opens the exit confirmation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BuyMsg.SetActive(false);
            RstMsg.SetActive(false);
            MsgExit.SetActive(true);

        }
        // If both dialogs end up open, the buy dialog is hidden first, so the reset dialog stays
        // and the next check never fires.
        if (RstMsg.activeSelf && BuyMsg.activeSelf)
            BuyMsg.SetActive(false);

        if (BuyMsg.activeSelf && RstMsg.activeSelf)
            RstMsg.SetActive(false);

        // The resume button is shown only while a game script exists in Config, so the player can
        // return to a game in progress.
        if (Config.gmScript!=null && !resumeBtn.activeSelf)
            this.resumeBtn.SetActive(true);

        if (Config.gmScript == null && resumeBtn.activeSelf)
            this.resumeBtn.SetActive(false);

        if (AllTimeLog != string.Empty && !allTimeBtn.activeSelf)
            allTimeBtn.SetActive(true);

        if (CurWeakLog != string.Empty && !thisWeakBtn.activeSelf)
            thisWeakBtn.SetActive(true);
        // Turned on once the client reports that the server is reachable; nothing here turns it
        // off again.
        if (client.serverOk)
            FeedBackBtn.SetActive(true);

           setMsgActive();
    }

    /// <summary>
    /// Called by the exit dialog. Only the exact string "yes" quits; any other answer just closes
    /// the dialog.
    /// </summary>
    public void exitMsg(string rslt)
    {
        MsgExit.SetActive(false);
        
        if (rslt == "yes")
            Application.Quit();
        else
            return;

    }

        /// <summary>
        /// Destroys the menu before handing control back to the running game; it does nothing when
        /// no game script is set.
        /// </summary>
        public void resume()
    {
        if (Config.gmScript == null)
            return;

        Destroy(menuRoot);
        Config.gmScript.menuBack();
    }

    /// <summary>
    /// Sets the terminated flags on the client and, in server-test mode, on the tester, so that
    /// their work can see the app is closing.
    /// </summary>
    void OnApplicationQuit()
    {
        client.terminated = true;
        if (serverTest)
            st.terminated = true;
    }

    // Use this for initialization
    void Start()
    {
        UnityEngine.Debug.Log("Start *****************************");
        try
        {

            // Loads the key text that Security.encrypt and the rest of Config use; it has to be
            // set before any file is read.
            TextAsset t1 = (TextAsset)Resources.Load("Text/pass");
            Config.hash = t1.text;

            Config.client = client;

            // Hidden until the record logs or the server connection arrive; Update shows them
            // later.
            allTimeBtn.SetActive(false);
            thisWeakBtn.SetActive(false);
            FeedBackBtn.SetActive(false);

            xmlSource = Application.dataPath + "/Resources/xml/";

            xmp = new XmlMenuParser();

            var LoadedObjects = Resources.FindObjectsOfTypeAll(typeof(GameObject));
            // The pattern is anchored only at the end and ignores case, so any tag that ends in
            // "b" plus optional digits matches, such as "b3" or "B12".
            var regex = "b[0-9]*$";

            foreach (GameObject l in LoadedObjects)
            {
                if (Regex.IsMatch(l.tag, regex, RegexOptions.IgnoreCase))
                    allBultes.Add(l);
            }

            // Sorting is by string, so "b10" comes before "b2"; bullet order follows this string
            // order, not numeric order.
            allBultes = allBultes.OrderBy(o => o.tag).ToList();

            if (serverTest)
            {
                st = new ServerTest();
                st.test();
                return;
            }
            else
            {
                try
                {
                    // The menu is read from the writable copy at Config.MenuPath so that saved
                    // lock changes persist. The catch below rebuilds from the bundled resource
                    // instead, still bound to the same path.
                    string m = System.IO.File.ReadAllText(Config.MenuPath);

                    xmlFile = new XmlFile("menu.xml", m);
                    xmp.build(xmlFile.val, Config.MenuPath);
                    version = get_version(xmp);
                }
                catch (Exception ex)
                {
                    GMscript.print("xml menu file reading error: " + ex.ToString());
                    TextAsset xmlFileText = (TextAsset)Resources.Load("xml/menu", typeof(TextAsset));
                    xmp.build(xmlFileText.text, Config.MenuPath);
                }

                List<string> allSub = allSubjects(xmp);
                int counter = 0;
                
                foreach (GameObject o in allBultes)
                {

                    // Each bullet's first TextMesh child is drawn at sorting order 100 and gets
                    // the subject name at the same position. Bullets beyond the subject count keep
                    // their current text.
                    TextMesh t = (TextMesh)o.GetComponentsInChildren(typeof(TextMesh))[0];
                    t.GetComponent<Renderer>().sortingOrder = 100;

                    if (counter < allSub.Count)
                    {
                        t.text = allSub[counter];
                    }
                    
                    counter++;

                }

                Config.xmpPtr = xmp;

                // The flag is set before initialisation, so a store that throws here is not set up
                // again on a later menu load.
                if (!Config.storeInit)
                {
                    try
                    {
                        Config.storeInit = true;

                        if (Config.useSoomla)
                            Config.storeA = new SoomlaStoreWrap();
                        else
                        {
                            // The Unity purchasing path needs a Purchaser component on menuRoot,
                            // which the wrapper is given before Initialize runs.
                            UnityStoreWrap s = new UnityStoreWrap();
                            menuRoot.AddComponent<Purchaser>();
                            Purchaser p = menuRoot.GetComponent<Purchaser>();
                            s.setPrc(p);
                            Config.storeA = s;
                        }

                        Config.storeA.Initialize();

                        // Completed purchases from either store are routed to onMarketPurchase.
                        Store.OnOnMarketPurchaseDel ev = new Store.OnOnMarketPurchaseDel(onMarketPurchase);
                        Config.storeA.setCallBack(ev);
                    }
                    catch (Exception ee)
                    {
                        UnityEngine.MonoBehaviour.print(ee);
                    }
                }

               
                // Server calls run on a separate thread so the menu isn't blocked. The results
                // reach the UI only through the log fields that Update polls.
                if (Config.useServer)
                {
                    ThreadStart d = new ThreadStart(this.GetRecordThread);
                    Thread t = new Thread(d);
                    t.Start();
                }
                // Restores purchases when copyFiles has recreated any data file.
                if (checkP == true)
                    restorePurch();

            }
        }
        catch (Exception ex)
        {
            GMscript.print("Exception on menu start " + ex.ToString());
        }

        // Runs even if the start-up above threw, so a user with no name always gets the default
        // name.
        if (Config.serial.get_level().userName == string.Empty)
        {
            Config.serial.get_level().userName = Config.default_username;
        }
    }


    /// <summary>
    /// Forces the main camera to a 16:9 aspect and shrinks the vertical scale of every active
    /// object by 5 percent. Repeated calls compound: a y scale of 1.0 becomes 0.95, then 0.9025.
    /// </summary>
    void SetResolution()
    {
        float targetaspect = 16.0f / 9.0f;
        Camera.main.aspect = targetaspect;

        float gui_reduce = 0.95f;

        GameObject[] objs = FindObjectsOfType<GameObject>();

        foreach (GameObject o in objs)
        {
            o.transform.localScale = new Vector3(o.transform.localScale.x,
                o.transform.localScale.y * gui_reduce, o.transform.localScale.z);
        }

    }

    public void restorePurch()
    {
        Config.storeA.restorePurch();
    }    

    /// <summary>
    /// Opens the buy dialog for a store item, hides the boards behind it, and picks the prompt by
    /// where the item sits in the store's goods list.
    /// </summary>
    public  void buyClicked(string ItemId)
    {
        BuyMsg.SetActive(true);
        BuyMsgScript b = BuyMsg.GetComponentInChildren<BuyMsgScript>();
        b.ItemId = ItemId;
        boards.SetActive(false);
        // Goods entry 0 is the full unlock and entry 3 the training menu; any other item gets the
        // session text.
        if (ItemId == Config.storeA.GetGoods()[0])
            b.MsgText.text = "Unlock all the app features";
        else if (ItemId == Config.storeA.GetGoods()[3])
            b.MsgText.text = "Unlock all features on the training menu";      
        else
            b.MsgText.text = "Unlock cash training seassion";

    }

    /// <summary>
    /// Same dialog as buyClicked, but the prompt names the chapter passed in.
    /// </summary>
    public void buyChapterClicked(string ItemId, string ChapName)
    {
        BuyMsg.SetActive(true);
        BuyMsgScript b = BuyMsg.GetComponentInChildren<BuyMsgScript>();
        b.ItemId = ItemId;
        boards.SetActive(false);
        b.MsgText.text = "Unlock " + ChapName;

    }






    /// <summary>
    /// Starts the purchase; the result arrives asynchronously through onMarketPurchase.
    /// </summary>
    public void buy(string ItemId)
    {       
        Config.storeA.BuyItem(ItemId);        
    }

    /// <summary>
    /// Encrypts every text asset under Resources/xmlNoneInc with Config.hash and writes it to
    /// Config.FILES_PATH, using .xml for the folder itself and .txt for its Text subfolder. A write
    /// failure is logged and the loop moves on to the next asset.
    /// </summary>
    private void encryptAll()
    {
        Config.InitConfig();

        TextAsset t1 = (TextAsset)Resources.Load("Text/pass");
        Config.hash = t1.text;

        string path = xmlSource;
        List<TextAsset> xmlFiles = new List<TextAsset>();
        UnityEngine.Object[] objs= Resources.LoadAll("xmlNoneInc/");
        Security s = new Security();

        foreach(UnityEngine.Object o in objs)
           {
                TextAsset x=(TextAsset)o;

                string outputFile = Config.FILES_PATH + x.name + ".xml";
                try
                {
                    File.WriteAllText(outputFile, s.encrypt(x.text, Config.hash));
                }
                catch(System.Exception e)
                {
                    GMscript.print(e.ToString());
                }

           }

        objs = Resources.LoadAll("xmlNoneInc/Text/");
        s = new Security();
        foreach (UnityEngine.Object o in objs)
        {
            TextAsset x = (TextAsset)o;

            string outputFile = Config.FILES_PATH + x.name + ".txt";
            try
            {
                File.WriteAllText(outputFile, s.encrypt(x.text, Config.hash));
            }
            catch (System.Exception e)
            {
                GMscript.print(e.ToString());
            }

        }

    }

    /// <summary>
    /// Seeds Config.FILES_PATH with the bundled XML resources, writing a file only when it is
    /// missing or empty, so existing saved data, including lock states, is kept.
    /// </summary>
    public void copyFiles()
    {
        List<TextAsset> xmlFiles = new List<TextAsset>();
        UnityEngine.Object[] objs = Resources.LoadAll("xml");
        foreach (UnityEngine.Object o in objs)
        {
            TextAsset x = (TextAsset)o;

            string outputFile = Config.FILES_PATH + x.name + ".xml";
            if (!File.Exists(outputFile) || (new FileInfo(outputFile).Length==0))
            {
                try
                {
                    // Any recreated file may have lost unlocked chapters, so Start is told to
                    // restore purchases.
                    checkP = true;//must restore Purchase,
                    File.WriteAllText(outputFile, x.text);
                }
                catch (System.Exception e)
                {
                    GMscript.print(e.ToString());
                }
            }

        }
    }

    /// <summary>
    /// Runs on the background thread started in Start. Its steps are connect, fetch the all-time
    /// and weekly tables, format them, read the minimum record, check for updates and disconnect,
    /// in that order.
    /// </summary>
    private void GetRecordThread()
    {
        client.ConnectToServer();
        AllTimeLog = client.SendRequestCheckRecord(true);
        CurWeakLog = client.SendRequestCheckRecord(false);
        AllTimeLog = alignColumns(AllTimeLog);
        CurWeakLog = alignColumns(CurWeakLog);

        // Both logs are numbered only when the all-time table came back. Numbering an empty weekly
        // log returns an empty string.
        if (AllTimeLog != string.Empty)
        {
            AllTimeLog = addNumbersToLines(AllTimeLog);
            CurWeakLog = addNumbersToLines(CurWeakLog);
        }
        // Because the headers are always prepended, both logs are non-empty once this runs, which
        // is the condition Update watches for.
        AllTimeLog = "bb/100 - ALL TIME RECORD\n\n" + AllTimeLog;
        CurWeakLog = "bb/100 - WEEKLY RECORD\n\n" + CurWeakLog;

        try
        {
            string minRecordTxt = client.SendRequestCheckMinRecord();
            if (minRecordTxt != string.Empty)
            {
                // Only the first line is parsed, using invariant culture, so "12.5\n..." yields
                // 12.5 whatever the device locale. An empty reply sets 0, while a parse or server
                // failure is logged and leaves the previous value.
                Config.ServerMinRecord = Convert.ToDouble(minRecordTxt.Split('\n')[0], System.Globalization.CultureInfo.InvariantCulture);
            }
            else Config.ServerMinRecord = 0;

        }
        catch (Exception)
        {
            GMscript.print("server error on GetRecordThread");
        }

        client.hasUpdates(this.version);

        client.Disconnect();

    }

    /// <summary>
    /// Splits on CR and LF, dropping empty pieces, and rewrites each line that has at least three
    /// comma-separated fields as three right-aligned columns of width 10. Fields after the third
    /// are dropped, and lines with fewer fields are kept as they are.
    /// </summary>
    private string alignColumns(string input)
    {
        if (input == string.Empty) return input;

        List<string> lst = new List<string>(input.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries));
        for (int i = 0; i < lst.Count; i++)
        {
            string c = lst[i];
            string[] split = c.Split(',');
            if (split.Length >= 3)
                c = String.Format("{0,10} {1,10} {2, 10}", split[0], split[1], split[2]);
            lst[i] = c;
        }
        return String.Join("\n", lst.ToArray());
    }


    /// <summary>
    /// Prefixes each non-blank line with its 1-based position in the split input and drops blank
    /// lines. Skipped lines still use up a number, and the result ends with a newline. For example,
    /// "a\nb" gives "1.    a\n2.    b\n", and an empty string returns empty.
    /// </summary>
    private string addNumbersToLines(string src)
    {
        string[] arr = src.Split('\n');
        string dst = string.Empty;
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i].All(char.IsWhiteSpace) == false)//not empty line
            {
                arr[i] = (i + 1).ToString() + ".    " + arr[i];
                dst += arr[i] + "\n";
            }
        }
        print(dst);
        return dst;
    }

    /// <summary>
    /// For each .xml file in the source folder, asks the server for new content by file name and
    /// overwrites the copy in Config.FILES_PATH. An empty reply leaves the existing file alone, and
    /// failures are logged per file or for the whole folder.
    /// </summary>
    private void updateFiles(string source)
    {
        try
        {
            string[] files = System.IO.Directory.GetFiles(source, "*.xml");
            foreach (string file in files)
            {
                string outputFile = Config.FILES_PATH + System.IO.Path.GetFileName(file);
                string fileContent = client.updateFile(System.IO.Path.GetFileName(file));
                string destination = Config.FILES_PATH + System.IO.Path.GetFileName(file);
                try
                {
                    if (fileContent != string.Empty)
                    {
                        File.Delete(destination);
                        System.IO.File.WriteAllText(destination, fileContent);
                    }
                }
                catch(System.Exception e)
                {
                    GMscript.print(e.ToString());
                }
            }

        }
        catch (System.Exception e)
        {
            GMscript.print(e.ToString());
        }
    }

    /// <summary>
    /// Store callback for a completed purchase. It maps the item id to what it unlocks and saves
    /// the changes through changeLock.
    /// </summary>
    public void onMarketPurchase(string ItemId)
    {
        if (dbgMod)
        {
            UnityEngine.UI.Text t = GameObject.Find("logText").GetComponent<UnityEngine.UI.Text>();
            if (t != null) t.text = "onMarketPurchase success";
        }

        if (ItemId == Config.storeA.GetGoods()[0])
        {

            // Goods entry 0 unlocks every chapter of every subject.
            openAllLocks();
        }
        else if (ItemId.IndexOf("ch") >= 0)
        {
            // Any id containing "ch" is read as a chapter of subject 0, using the characters after
            // the first two: "ch3" gives chapter index 3, which changeLock uses as a zero-based
            // position.
            int i = Convert.ToInt32(ItemId.Substring(2)); // after removing ch prefix
            changeLock(0, i, false);
        }
        else
        {
            string[] ss = Config.storeA.GetGoods();
            for (int i = 0; i < ss.Length; i++)
            {
                if (ss[i] == ItemId)
                {
                    // Other items unlock the subject one below their goods index: the item at
                    // index 2 unlocks subject 1. An id not in the list does nothing.
                    openAllLocks(i - 1);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns the version of the first version element among the tree's top-level children, or "0"
    /// when there is none.
    /// </summary>
    static private string get_version(XmlMenuParser xmp)
    {
        foreach (XMElement e in xmp.tree.chileds)
        {
            if (e.type == XMElement.XMtype.version)
            {
                XMversion ver = (XMversion)e;
                try
                {
                    return ver.version;
                }
                catch 
                {
                    return "0";
                }
            }
        }//foreach
        return "0";
    }

    /// <summary>
    /// Locks the first chapter of subject 0 by name. It passes true, the opposite of the value the
    /// unlock paths use.
    /// </summary>
    private void lockTry()
    {
        List<string> txt = MenuScript.allChapters(0, xmp);
        changeLock(txt[0], true);
    }

    /// <summary>
    /// Names of the top-level subject elements, in tree order; the position in this list is the
    /// subject index used everywhere else.
    /// </summary>
    static private List<string> allSubjects(XmlMenuParser xmp)
    {
        List<string> rslt = new List<string>();
        foreach (XMElement e in xmp.tree.chileds)
        {
            if (e.type == XMElement.XMtype.subject)
            {
                XMsubject s = (XMsubject)e;
                rslt.Add(s.name);
            }
        }
        return rslt;
    }

    /// <summary>
    /// Chapter names of one subject, flattened across all of its chapter groups in order. An index
    /// at or past the subject count gives an empty list, and subjects sharing the name all
    /// contribute their chapters.
    /// </summary>
    static private List<string> allChapters(int subjectIndex, XmlMenuParser xmp)
    {
        List<string> rslt = new List<string>();

        List<string> subj = allSubjects(xmp);

        if (subjectIndex < subj.Count)
        {
            string nm = subj[subjectIndex];

            foreach (XMElement e in xmp.tree.chileds)
            {
                if (e.type == XMElement.XMtype.subject)
                {
                    XMsubject s = (XMsubject)e;
                    if (s.name == nm)
                    {
                        // The foreach casts every child of a subject to XMchapters and every
                        // grandchild to XMchapter, so any other element type there throws.
                        foreach (XMchapters chapts in s.chileds)
                        {
                            foreach (XMchapter chpt in chapts.chileds)
                            {
                                rslt.Add(chpt.name);
                            }
                        }
                    }
                }
            }
        }
        return rslt;
    }

    private List<XMsubject> allSubjectElements(XmlMenuParser xmp)
    {
        List<XMsubject> rslt = new List<XMsubject>();
        foreach (XMElement e in xmp.tree.chileds)
        {
            if (e.type == XMElement.XMtype.subject)
            {
                rslt.Add((XMsubject)e);
            }
        }
        return rslt;
    }

    /// <summary>
    /// Unlocks chapter by chapter. Each changeLock call saves the file and rebuilds the tree, so
    /// the cost grows with the chapter count.
    /// </summary>
    public void openAllLocks()
    {
        for (int i = 0; i < allSubjects(xmp).Count; i++)
        {
            List<string> c = MenuScript.allChapters(i, xmp);
            for (int j = 0; j < c.Count; j++)
            {
                // j counts across all of a subject's chapter groups, while changeLock indexes
                // within one group; the two agree when a subject has a single group.
                changeLock(i, j, false);
            }
        }
    }

    public void openAllLocks(int subjectIndex)
    {
        List<string> c = MenuScript.allChapters(subjectIndex, xmp);
        for (int j = 0; j < c.Count; j++)
        {
            changeLock(subjectIndex, j, false);
        }

    }

    /// <summary>
    /// Finds the first chapter with this name across all subjects and sets its lock. Returns false
    /// when no chapter has that name.
    /// </summary>
    public bool changeLock(string ID, bool val)
    {
        for (int i = 0; i < allSubjects(xmp).Count; i++)
        {
            List<string> c = MenuScript.allChapters(i, xmp);
            for (int j = 0; j < c.Count; j++)
            {
                if (c[j] == ID)
                {
                    changeLock(i, j, val);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Subject index of the first chapter with this name, or -1 if there is none.
    /// </summary>
    public int getSubjectIndex(string txt)
    {
        for (int i = 0; i < allSubjects(xmp).Count; i++)
        {
            List<string> c = MenuScript.allChapters(i, xmp);
            for (int j = 0; j < c.Count; j++)
            {
                if (c[j] == txt)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Position of the first matching chapter within its subject's flattened chapter list, or -1 if
    /// there is none.
    /// </summary>
    public int getChaptertIndex(string txt)
    {
        for (int i = 0; i < allSubjects(xmp).Count; i++)
        {
            List<string> c = MenuScript.allChapters(i, xmp);
            for (int j = 0; j < c.Count; j++)
            {
                if (c[j] == txt)
                {
                    return j;
                }
            }
        }

        return -1;
    }


    /// <summary>
    /// Sets the lock on the chapter at chapIndex in the first chapter group of the named subject
    /// that is long enough. It then saves the file and rebuilds the tree, so later lookups and
    /// restarts see the change. Returns false only when the subject index is out of range or no
    /// group has that many chapters.
    /// </summary>
    public bool changeLock(int subjectIndex, int chapIndex, bool val)
    {
        List<string> subj = allSubjects(xmp);

        if (subjectIndex < subj.Count)
        {
            string nm = subj[subjectIndex];

            foreach (XMsubject s in allSubjectElements(xmp))
            {
                if (s.name == nm)
                {
                    foreach (XMchapters chapts in s.chileds)
                    {
                        if (chapIndex < chapts.chileds.Count)
                        {
                            XMchapter chaptr = (XMchapter)chapts.chileds[chapIndex];
                            chaptr.changeLock(val);
                            xmp.save();//save to file
                            xmp.rebuild();//rebuild tree
                            // Sends the first bullet whose left value is -1 back with
                            // goLeft(false). Objects without a BulletClick throw inside the try
                            // and are skipped, and the method returns true either way.
                            foreach (GameObject o in allBultes)
                            {
                                try
                                {
                                    BulletClick b = o.GetComponent<BulletClick>();
                                    if (b.left == -1)
                                    {
                                        b.goLeft(false);
                                        return true;
                                    }
                                }
                                catch { }//finisher Game Object
                            }
                            return true;
                        }
                    }
                }
            }//foreach subjects

        }
        return false;
    }

    /// <summary>
    /// Chapter file names of one subject, in the same order as allChapters, so the two lists line
    /// up by position.
    /// </summary>
    private List<string> allFiles(int subjectIndex)
    {
        List<string> rslt = new List<string>();
        List<string> subj = allSubjects(xmp);

        if (subjectIndex < subj.Count)
        {
            string nm = subj[subjectIndex];

            foreach (XMsubject s in allSubjectElements(xmp))
            {
                if (s.name == nm)
                {
                    foreach (XMchapters chapts in s.chileds)
                    {
                        foreach (XMchapter chpt in chapts.chileds)
                        {
                            rslt.Add(chpt.file);
                        }
                    }
                }
            }
        }

        return rslt;
    }

    /// <summary>
    /// Lock flags in the same order as allChapters and allFiles, so entry i describes chapter i.
    /// </summary>
    private List<bool> allLocked(int subjectIndex)
    {
        List<bool> rslt = new List<bool>();
        List<string> subj = allSubjects(xmp);

        if (subjectIndex < subj.Count)
        {
            string nm = subj[subjectIndex];

            foreach (XMsubject s in allSubjectElements(xmp))
            {
                if (s.name == nm)
                {
                    foreach (XMchapters chapts in s.chileds)
                    {
                        foreach (XMchapter chpt in chapts.chileds)
                        {
                            rslt.Add(chpt.locked);
                        }
                    }
                }
            }
        }

        return rslt;
    }


    /// <summary>
    /// Acts only on a right-side click: every other bullet is moved with goLeft(true), and the
    /// chapters board is filled with the clicked subject's names, files and locks.
    /// </summary>
    public void bulletClicked(int indx, bool right)
    {
        if (right)
        {
            for (int i = 0; i < allBultes.Count; i++)
            {
                if (i != indx)
                {
                    BulletClick bc = (BulletClick)allBultes[i].GetComponent(typeof(BulletClick));
                    bc.goLeft(true);
                }

                RightBoardScript r = chaptersBoard.GetComponentInChildren<RightBoardScript>();
                List<string> chpts = MenuScript.allChapters(indx, xmp);
                List<bool> locks = allLocked(indx);
                List<string> files = allFiles(indx);
                r.buildRows(chpts, files, locks, indx);
            }
        }
    }


    public void FBclicked()
    {
        SceneManager.LoadScene("Feedback");
    }


    private void setMsgActive()
    {
        msgActive = BuyMsg.activeSelf || RstMsg.activeSelf;
    }


    /// <summary>
    /// Starts loading the main screen in the background while the menu stays visible.
    /// </summary>
    public void play()
    {
        StartCoroutine(loadAsync());
    }

    /// <summary>
    /// Holds scene activation until loading reaches 0.9, which is where Unity pauses while
    /// activation is off. It then waits 0.3 seconds before switching scenes.
    /// </summary>
    private IEnumerator loadAsync()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(Config.mainScreenString);
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            yield return false;
        }

        yield return new WaitForSeconds(0.3f);
        async.allowSceneActivation = true;
        Debug.Log("load done");
    }

}
