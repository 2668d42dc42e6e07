/*
 * Main menu controller: it loads the menu XML tree, answers index-based questions about subjects
 * and chapters for the tab buttons, changes chapter locks after purchases and switches between the
 * menu and additively loaded overlay scenes. Subjects are numbered by position among the tree's
 * subject children, and the list helpers walk the tree in the same order so their results line up
 * by index. Start builds xmp, registers this instance in Config and points the store callback
 * here, so the query and purchase methods rely on it having run. Overlay actions hide root and
 * load a scene additively, and overlays call ImBack to show the menu again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using System.IO;
using Facebook.Unity;


public class IMSmenuScript : MonoBehaviour
{

    private XmlFile xmlFile;
    public XmlMenuParser xmp;
    private string xmlSource;
    public AudioSource bg_music;
    public AudioSource startUp_sound;
    public TextMesh log;
    public GameObject EventSystem;
    /// <summary>
    /// Set by copyFiles when it writes a missing or empty file; Start then restores purchases and
    /// clears it.
    /// </summary>
    bool checkP = false;
    /// <summary>
    /// While false, Update restarts bg_music whenever neither it nor the startup sound is playing.
    /// </summary>
    bool pauseMusic = true;

    public GameObject root;
    public GameObject resumeBtn;

    public GameObject recordBtn;
    public GameObject feedBackBtn;

    bool dbgMod = false;

    /// <summary>
    /// Raised once scene activation is allowed; Update then hides root when asyncOp is done.
    /// </summary>
    bool playFlag = false;

    AsyncOperation asyncOp;

    public camScript camScript;

    /// <summary>
    /// BG sprite shown while the game scene loads and hidden again by ImBack.
    /// </summary>
    SpriteRenderer bg;

    void Awake()
    {
        // Runs in Awake, before Start, so only the first listener found keeps its state.
        checkAudioList();

        // FB.Init finishes asynchronously, so ActivateApp is called from its callback.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            // Initialize the Facebook SDK
            FB.Init(() =>
            {
                FB.ActivateApp();
            }, null);
        }
        pauseMusic = false;
    }


    /// <summary>
    /// Called by overlay scenes as they close: shows the menu, shows the resume button only while a
    /// game exists, re-enables input and lets the music resume.
    /// </summary>
    public void ImBack()
    {
        root.SetActive(true);
        bg.enabled = false;
        if ((Config.gmScript != null) && !resumeBtn.activeSelf)
            resumeBtn.SetActive(true);

        if ((Config.gmScript == null) && (resumeBtn.activeSelf))
            resumeBtn.SetActive(false);

        EventSystem.SetActive(true);
        camScript.doYouMagic();
        pauseMusic = false;
    }


    // Issue only one instance of AudioListener
    private void checkAudioList()
    {
        AudioListener[] activeListeners = GameObject.FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        int i = 0;
        foreach (AudioListener aListener in activeListeners)
        {
            // The listener at index 0 keeps whatever state it has; every later enabled listener is
            // turned off.
            if (aListener.enabled && (i > 0))
                aListener.enabled = false;
            i++;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Nothing runs while the menu is hidden, so Escape, load completion and music handling all
        // pause during overlays and gameplay.
        if (!root.activeSelf)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))      //unity back btn
        {
            // Escape opens the exit dialog only when no game exists or the game is inactive.
            if ((Config.gmScript == null) || (!Config.gmScript.active))
            {
                root.SetActive(false);
                SceneManager.LoadScene("exitMsg", LoadSceneMode.Additive);
            }
        }
        // The menu hides only after the additive game scene has finished loading and activated.
        if (playFlag && asyncOp != null && asyncOp.isDone)
        {
            playFlag = false;
            root.SetActive(false);
        }
        if (!pauseMusic && !startUp_sound.isPlaying && !bg_music.isPlaying)
        {
            bg_music.Play();
        }

    }

    /// <summary>
    /// Does nothing without a game; otherwise pauses music, hides the menu and returns to the game.
    /// </summary>
    public void resume()
    {
        if (Config.gmScript != null)
        {
            pauseMusic = true;
            bg_music.Pause();
            root.SetActive(false);
            Config.gmScript.menuBack();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Registered first so overlays and store callbacks can reach this instance.
        Config.imsMenuScript = this;

        if ((Config.gmScript != null) && !resumeBtn.activeSelf)
            resumeBtn.SetActive(true);

        if ((Config.gmScript == null) && (resumeBtn.activeSelf))
            resumeBtn.SetActive(false);


        bg = GameObject.Find("BG").GetComponent<SpriteRenderer>();
        // The hash, menu tree, store and restore steps share one try: a failure skips the rest of
        // them, while the user name and button setup below still run.
        try
        {
            TextAsset hashAsset = (TextAsset)Resources.Load("Text/pass");
            Config.hash = hashAsset.text;

            xmlSource = Application.dataPath + "/Resources/xml/";

            xmp = new XmlMenuParser();
            try
            {
                // The menu is read from Config.MenuPath; on any failure it is built from the
                // bundled xml/menu resource, which is then written to that path.
                string fileSource = System.IO.File.ReadAllText(Config.MenuPath);
                xmlFile = new XmlFile("menu.xml", fileSource);
                xmp.build(xmlFile.val, Config.MenuPath);
            }
            catch (Exception ex)
            {
                GMscript.print("xml menu file reading error: " + ex.ToString());
                TextAsset txt = (TextAsset)Resources.Load("xml/menu", typeof(TextAsset));
                xmp.build(txt.text, Config.MenuPath);
                System.IO.File.WriteAllText(Config.MenuPath, txt.text);
            }

            List<string> allSub = allSubjects(xmp);
            Config.xmpPtr = xmp;
            // Config.storeInit is set before the store is built, so a failure during setup is only
            // printed and setup is not tried again by later menu instances.
            if (!Config.storeInit)
            {
                try
                {
                    Config.storeInit = true;
                    if (Config.useSoomla)
                        Config.storeA = new SoomlaStoreWrap();
                    else
                    {
                        // The non-Soomla path needs a Purchaser component, which is added to root
                        // and handed to the wrapper.
                        UnityStoreWrap unityStore = new UnityStoreWrap();
                        root.AddComponent<Purchaser>();
                        Purchaser pr = root.GetComponent<Purchaser>();
                        unityStore.setPrc(pr);
                        Config.storeA = unityStore;
                    }
                    Config.storeA.Initialize();
                    Store.OnOnMarketPurchaseDel callBack = new Store.OnOnMarketPurchaseDel(onMarketPurchase);
                    Config.storeA.setCallBack(callBack);
                }
                catch (Exception ex)
                {
                    print(ex);
                }
            }
            else  //redirect it to this instance
            {
                Store.OnOnMarketPurchaseDel callBack = new Store.OnOnMarketPurchaseDel(onMarketPurchase);
                Config.storeA.setCallBack(callBack);
            }

            // Restore runs when Config.restoreP was requested or copyFiles wrote a file; both
            // flags are cleared before the call.
            if (checkP || Config.restoreP)
            {
                Config.restoreP = false;
                checkP = false;
                restorePurch();
            }

        }
        catch (Exception ex)
        {
            GMscript.print("Exception on menu start " + ex.ToString());
        };

        if (Config.serial.get_level().userName == string.Empty)
            Config.serial.get_level().userName = Config.default_username;

        // Record and feedback need a server: with no client, or serverOk false, both buttons are
        // hidden.
        if ((Config.client == null) || !Config.client.serverOk)
        {
            recordBtn.SetActive(false);
            feedBackBtn.SetActive(false);
        }
        else
        {
            recordBtn.SetActive(true);
            feedBackBtn.SetActive(true);
        }

        // A pending buy prompt opens the buy overlay only if its chapter is still locked; chapter
        // indexes the subject's flattened lock list and must be within it.
        if (Config.buyScreen != null)
        {
            if (allLocked(Config.buyScreen.subject)[Config.buyScreen.chapter])
            {
                root.SetActive(false);
                SceneManager.LoadScene("buyMsg", LoadSceneMode.Additive);

            }
        }
    }

    /// <summary>
    /// Forces the main camera to 16:9 and scales every object's y to 95 percent; each call shrinks
    /// the objects again.
    /// </summary>
    void SetResolution()
    {
        float aspectRatio = 16f / 9;
        Camera.main.aspect = aspectRatio;
        float aspectFactor = 0.95f;

        GameObject[] objs;
        objs = GameObject.FindObjectsOfType<GameObject>();
        foreach (GameObject obj in objs)
        {
            obj.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y * aspectFactor, obj.transform.localScale.z);
        }
    }


    public void restorePurch()
    {
        Config.storeA.restorePurch();
    }


    public void buy(string ItemId)
    {
        Config.storeA.BuyItem(ItemId);
    }

    /// <summary>
    /// Writes every text asset under Resources/xmlNoneInc as .xml, and under xmlNoneInc/Text as
    /// .txt, into Config.FILES_PATH, each encrypted with the hash from Text/pass; a failed write is
    /// printed and the loop goes on.
    /// </summary>
    void encryptAll()
    {
        TextAsset hashAsset = (TextAsset)Resources.Load("Text/pass");
        Config.hash = hashAsset.text;

        String all = this.xmlSource;
        List<TextAsset> files = new List<TextAsset>();
        UnityEngine.Object[] objects = Resources.LoadAll("xmlNoneInc/");
        Security s = new Security();
        foreach (UnityEngine.Object o in objects)
        {
            TextAsset ts = (TextAsset)o;
            string path = Config.FILES_PATH + ts.name + ".xml";
            try
            {
                System.IO.File.WriteAllText(path, s.encrypt(ts.text, Config.hash));
            }
            catch (Exception ex) { GMscript.print(ex.ToString()); }
        }

        objects = Resources.LoadAll("xmlNoneInc/Text/");
        s = new Security();
        foreach (UnityEngine.Object o in objects)
        {
            TextAsset ts = (TextAsset)o;
            string path = Config.FILES_PATH + ts.name + ".txt";
            try
            {
                System.IO.File.WriteAllText(path, s.encrypt(ts.text, Config.hash));
            }
            catch (Exception ex) { GMscript.print(ex.ToString()); }
        }
    }

    /// <summary>
    /// Copies each bundled xml resource into Config.FILES_PATH only when the target is missing or
    /// empty, so existing files keep their contents.
    /// </summary>
    public void copyFiles()
    {
        List<TextAsset> files = new List<TextAsset>();
        UnityEngine.Object[] objects = Resources.LoadAll("xml");
        foreach (UnityEngine.Object o in objects)
        {
            TextAsset ts = (TextAsset)o;
            string path = Config.FILES_PATH + ts.name + ".xml";
            if (!System.IO.File.Exists(path) || (new FileInfo(path).Length == 0))
            {
                try
                {
                    // Set before the write, so even a failed attempt makes the next Start restore
                    // purchases.
                    checkP = true;
                    System.IO.File.WriteAllText(path, ts.text);
                }
                catch (Exception ex) { GMscript.print(ex.ToString()); }
            }
        }
    }

    /// <summary>
    /// Store callback: records the id once in the saved purchases, unlocks chapters according to
    /// the id, saves and rebuilds the tree and refreshes the affected tabs. Button0, Button1 and
    /// Button2 must all exist in the scene.
    /// </summary>
    public void onMarketPurchase(string ItemId)
    {
        List<BtnScript> lvlBtns = new List<BtnScript>();
        lvlBtns.Add(GameObject.Find("Button0").GetComponent<BtnScript>());
        lvlBtns.Add(GameObject.Find("Button1").GetComponent<BtnScript>());
        lvlBtns.Add(GameObject.Find("Button2").GetComponent<BtnScript>());

        // The purchases list stays free of duplicates, and it is serialized only when the id is
        // new.
        if (!Config.serial.get_purchases().itemsIds.Contains(ItemId))
        {
            Config.serial.get_purchases().itemsIds.Add(ItemId);
            Config.serial.get_purchases().serilize();
        }
        if (dbgMod)
        {
            Text log = GameObject.Find("logText").GetComponent<Text>();
            if (log != null)
                log.text = "onMarketPurchase success";
        }
        // Case-insensitive substring tests run in this order and the first match wins; an id
        // matching none is still recorded and logged but unlocks nothing.
        if (ItemId.IndexOf("full.package1", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            openAllLocks();
            xmp.save();
            xmp.rebuild();
            lvlBtns[0].refresh();
            lvlBtns[1].refresh();
            lvlBtns[2].refresh();
        }
        else
            if (ItemId.IndexOf("ch", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            // The id is read as two characters followed by an integer: ch4 unlocks chapIndex 4 of
            // subject 0, and a non-numeric remainder makes Convert throw.
            int chIndex = Convert.ToInt32(ItemId.Substring(2));
            changeLock(0, chIndex, false);
            xmp.save();
            xmp.rebuild();
            lvlBtns[0].refresh();
        }
        else
            if (ItemId.IndexOf("basics", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            // basics unlocks subject 0 and refreshes tab 0; training, below, unlocks subject 2 and
            // refreshes tab 1.
            openAllLocks(0);
            xmp.save();
            xmp.rebuild();
            lvlBtns[0].refresh();
        }
        else
            if (ItemId.IndexOf("training", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            openAllLocks(2);
            xmp.save();
            xmp.rebuild();
            lvlBtns[1].refresh();
        }
        else
            if (ItemId.IndexOf("session", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            // Only chapter 2 of subject 3 opens, which BtnScript maps to HeadsUp.
            changeLock(3, 2, false);
            xmp.save();
            xmp.rebuild();
            lvlBtns[2].refresh();
        }

        // Logged as a zero-value purchase with the item id attached.
        Dictionary<string, object> inputs = new Dictionary<string, object>();
        inputs["PurchesItem"] = ItemId;
        Facebook.Unity.FB.LogPurchase(
          0.0f,
          "$",
          inputs
        );
    }

    /// <summary>
    /// Locks the first chapter of subject 0 by name, through the first subject that holds a chapter
    /// with that name.
    /// </summary>
    void lockTry()
    {
        List<string> allChap = allChapters(0, xmp);
        changeLock(allChap[0], true);
    }

    /// <summary>
    /// Subjects are the top-level children of type subject in tree order; their positions are
    /// the subject indexes used throughout this class.
    /// </summary>
    private static List<string> allSubjects(XmlMenuParser xmp)
    {
        List<string> rez = new List<string>();
        foreach (XMElement sbj in xmp.tree.chileds)
        {
            if (sbj.type == XMElement.XMtype.subject)
            {
                XMsubject xms = (XMsubject)sbj;
                rez.Add(xms.name);
            }
        }
        return rez;
    }

    /// <summary>
    /// Returns one subject's chapter names, flattened across its chapter groups in tree order. An
    /// index past the subject count gives an empty list; a negative one throws. If two subjects
    /// share a name, both subjects' chapters are appended.
    /// </summary>
    public static List<string> allChapters(int subjectIndex, XmlMenuParser xmp)
    {
        List<string> rez = new List<string>();
        List<string> subjects = allSubjects(xmp);
        if (subjectIndex < subjects.Count)
        {
            string subjTxt = subjects[subjectIndex];
            foreach (XMElement subj in xmp.tree.chileds)
            {
                if (subj.type == XMElement.XMtype.subject)
                {
                    XMsubject xms = (XMsubject)subj;
                    if (xms.name == subjTxt)
                    {
                        // Every child of a subject is cast to XMchapters and every grandchild to
                        // XMchapter, so any other node type here throws InvalidCastException.
                        foreach (XMchapters xmch in xms.chileds)
                        {
                            foreach (XMchapter ch in xmch.chileds)
                            {
                                rez.Add(ch.name);
                            }

                        }
                    }
                }
            }
        }

        return rez;
    }


    /// <summary>
    /// Same walk as allChapters but yields each chapter's file, so both lists line up by index.
    /// </summary>
    public List<string> allFiles(int subjectIndex)
    {
        List<string> rez = new List<string>();
        List<string> subjects = allSubjects(xmp);
        if (subjectIndex < subjects.Count)
        {
            string subjTxt = subjects[subjectIndex];
            List<XMsubject> subjElements = allSubjectElements(xmp);
            foreach (XMsubject subj in subjElements)
            {
                if (subj.name == subjTxt)
                {
                    foreach (XMchapters xmch in subj.chileds)
                    {
                        foreach (XMchapter ch in xmch.chileds)
                        {
                            rez.Add(ch.file);
                        }
                    }
                }
            }
        }
        return rez;
    }


    /// <summary>
    /// Same order as allChapters, so entries line up by index.
    /// </summary>
    public List<bool> allLocked(int subjectIndex)
    {
        List<bool> rez = new List<bool>();
        List<string> subjects = allSubjects(xmp);
        if (subjectIndex < subjects.Count)
        {
            string subjTxt = subjects[subjectIndex];
            List<XMsubject> subjElements = allSubjectElements(xmp);
            foreach (XMsubject subj in subjElements)
            {
                if (subj.name == subjTxt)
                {
                    foreach (XMchapters xmch in subj.chileds)
                    {
                        foreach (XMchapter ch in xmch.chileds)
                        {
                            rez.Add(ch.locked);
                        }
                    }
                }
            }
        }
        return rez;
    }

    /// <summary>
    /// The subject nodes themselves, in the same order as the names from allSubjects.
    /// </summary>
    private List<XMsubject> allSubjectElements(XmlMenuParser xmp)
    {
        List<XMsubject> rez = new List<XMsubject>();
        foreach (XMElement sbj in xmp.tree.chileds)
        {
            if (sbj.type == XMElement.XMtype.subject)
            {
                rez.Add((XMsubject)sbj);
            }
        }
        return rez;
    }

    /// <summary>
    /// Visits every subject and every position in its flattened chapter list and passes each pair
    /// to changeLock.
    /// </summary>
    public void openAllLocks()
    {
        int subSize = allSubjects(xmp).Count;

        for (int j = 0; j < subSize; j++)
        {
            List<string> allChap = allChapters(j, xmp);
            for (int i = 0; i < allChap.Count; i++)
            {
                changeLock(j, i, false);
            }
        }
    }

    public void openAllLocks(int subjectIndex)
    {
        List<string> allChap = allChapters(subjectIndex, xmp);
        for (int i = 0; i < allChap.Count; i++)
        {
            changeLock(subjectIndex, i, false);
        }
    }

    /// <summary>
    /// Changes the lock of the first chapter whose name equals ID and returns true; returns false
    /// if no name matches. The subject and chapter lists are rebuilt on every pass of the loops.
    /// </summary>
    public bool changeLock(string ID, bool val)
    {
        for (int j = 0; j < allSubjects(xmp).Count; j++)
        {
            List<string> allChap = allChapters(j, xmp);
            for (int i = 0; i < allChap.Count; i++)
            {
                if (allChap[i] == ID)
                {
                    changeLock(j, i, val);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the subject holding the first chapter named txt, or -1.
    /// </summary>
    public int getSubjectIndex(string txt)
    {
        for (int j = 0; j < allSubjects(xmp).Count; j++)
        {
            List<string> allChap = allChapters(j, xmp);
            for (int i = 0; i < allChap.Count; i++)
            {
                if (allChap[i] == txt)
                {
                    return j;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns that first match's position in its subject's flattened list, or -1; with
    /// getSubjectIndex it identifies the same chapter.
    /// </summary>
    public int getChaptertIndex(string txt)
    {
        for (int j = 0; j < allSubjects(xmp).Count; j++)
        {
            List<string> allChap = allChapters(j, xmp);
            for (int i = 0; i < allChap.Count; i++)
            {
                if (allChap[i] == txt)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// chapIndex counts within one chapter group, and the first group holding more than chapIndex
    /// chapters is changed. For groups of 3 and 5, chapIndex 4 changes the second group's fifth
    /// chapter, while flattened index 4 from allChapters is its second.
    /// </summary>
    public bool changeLock(int subjectIndex, int chapIndex, bool val)
    {
        List<string> allSub = allSubjects(xmp);
        if (subjectIndex < allSub.Count)
        {
            string subId = allSub[subjectIndex];
            // OfType selects subject nodes by their runtime type, while the other helpers test the
            // type field.
            foreach (XMsubject xms in xmp.tree.chileds.OfType<XMsubject>())
            {
                if (xms.name == subId)
                {
                    foreach (XMchapters xmch in xms.chileds)
                    {
                        if (chapIndex < xmch.chileds.Count)
                        {
                            XMchapter chapter = (XMchapter)(xmch.chileds[chapIndex]);
                            chapter.changeLock(val);
                            return true;
                        }
                    }
                }
            }
        }
        // Reached when the subject index is out of range or no group has more than chapIndex
        // chapters; nothing is changed.
        return false;
    }

    public void FBclicked()
    {
        root.SetActive(false);
        SceneManager.LoadScene("IMS_FeedBack", LoadSceneMode.Additive);
    }

    public void StudentClicked()
    {
        SceneManager.LoadScene("Login");
    }

    public void loadResetScreen()
    {
        root.SetActive(false);
        SceneManager.LoadScene("rstMsg", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Deletes every top-level file in Config.FILES_PATH except the one named Config.keyName,
    /// clears the stored data, stamps the version from Text/ver, saves and then asks the store to
    /// restore purchases.
    /// </summary>
    public void ResetClicked()
    {
        DirectoryInfo dir = new DirectoryInfo(Config.FILES_PATH);
        foreach (FileInfo fi in dir.GetFiles())
        {
            if (fi.Name != Config.keyName)
                fi.Delete(); // this deletes the file          
        }
        Config.serial.clearAll();
        TextAsset txt_resource = (TextAsset)Resources.Load("Text/ver");
        Config.serial.get_settings().version = txt_resource.text;
        Config.serial.save();
        restorePurch();
    }

    /// <summary>
    /// Any existing Main object is destroyed and Config.gmScript cleared before loading, so the new
    /// game starts fresh.
    /// </summary>
    public void play()
    {
        GameObject gm = GameObject.Find("Main");
        if (gm != null)
        {
            Config.gmScript = null;
            Destroy(gm);
        }
        StartCoroutine(loadAsync());
        pauseMusic = true;
        bg_music.Pause();
    }

    /// <summary>
    /// Input stays disabled for the whole load until ImBack re-enables it; the optional full-screen
    /// movie plays between starting the load and allowing activation.
    /// </summary>
    IEnumerator loadAsync()
    {
        EventSystem.SetActive(false);
        asyncOp = SceneManager.LoadSceneAsync(Config.mainScreenString, LoadSceneMode.Additive);
        // While activation is held back, isDone stays false, so Update cannot hide the menu before
        // activation is allowed below.
        asyncOp.allowSceneActivation = false;
        bg.enabled = true;
        if (Config.playAnim)
        {
            Handheld.PlayFullScreenMovie(Config.animPath,
                              Color.black,
                              FullScreenMovieControlMode.Hidden,
                              FullScreenMovieScalingMode.AspectFill);
            yield return new WaitForEndOfFrame();
        }
        asyncOp.allowSceneActivation = true;
        playFlag = true;
    }

    private void destroyMe()
    {
        // Looks up an object named root by name; the root field is not used.
        GameObject root = GameObject.Find("root");
        Destroy(root);
    }

    public void buyBtnClicked()
    {
        // Like the other overlay openers, this hides the menu first; the overlay comes back
        // through ImBack.
        root.SetActive(false);
        SceneManager.LoadScene("buyMenu", LoadSceneMode.Additive);

    }

    public void recordClick()
    {
        root.SetActive(false);
        SceneManager.LoadScene("record", LoadSceneMode.Additive);
    }


}
