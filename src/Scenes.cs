/*
 * Builds a scene's objects by name: Build dispatches each scene name to one builder, and each
 * builder creates objects with Obj, adds components and assigns the scripts' fields directly. The
 * helpers stack on each other: Label, Dialog, Canvas and Button all start from Obj, and Field and
 * Button attach Label children. Builders return nothing; scripts find their objects later by the
 * names and tags given here. The order of AddComponent calls within a builder sets which script's
 * Start runs first, and Main depends on that.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// The scene composition. The scenes themselves are engine files that this project does not hold, so
/// each scene the game loads is built here: the objects that carry the game's scripts, with the names,
/// tags and Inspector values those scripts read. Objects that only look (art, layout) are left out;
/// the engine creates an empty one where a script finds a name nothing holds.
/// </summary>
public static class Scenes
{
    /// <summary>The scene at build index 0, the one holding init.</summary>
    public const string First = "init";

    /// <summary>
    /// Player sets this method as Engine.SceneBuilder, so every scene load comes here. A name with
    /// no case throws ArgumentException instead of loading an empty scene.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "init": Obj("init").AddComponent<init>(); break;
            case "Login": Login(); break;
            case "menu": Menu(); break;
            case "main": Main(); break;
            // Both message dialogs use the same Dialog root with an AudioSource and differ only in
            // the root's name and the script attached.
            case "exitMsg": Dialog("ExitRoot").AddComponent<ExitScript>(); break;
            case "rstMsg": Dialog("ROOT").AddComponent<rstClicked>(); break;
            case "buyMsg": BuyMsg(); break;
            case "buyMenu": BuyMenu(); break;
            case "record": Record(); break;
            // Both scene names fall through to the same builder, so either one builds an identical
            // feedback form.
            case "IMS_FeedBack":
            case "Feedback": Feedback(); break;
            case "hands": Hands(); break;
            case "HeadsUpMessage": HeadsUp(); break;
            default: throw new ArgumentException("no such scene: " + scene);
        }
    }

    /// <summary>
    /// Passing false to SetParent keeps the child's local transform at its defaults rather than its
    /// world position. A tag is set only when one is passed, so untagged objects keep the default
    /// tag.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        if (tag != null)
            go.tag = tag;
        return go;
    }

    /// <summary>
    /// The Text goes on a new child named name under parent. Several builders reuse the name
    /// "Text", so scripts can find a label by that name under each button.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>An input field; the script reads the Text it types into.</summary>
    static Text Field(string name, GameObject parent)
    {
        // Returns the Text child rather than the InputField, because callers such as Feedback keep
        // the Text to read what was typed.
        InputField field = Obj(name, parent).AddComponent<InputField>();
        field.textComponent = Label("Text", field.gameObject);
        return field.textComponent;
    }

    /// <summary>
    /// Every dialog root carries an AudioSource, so the dialog scripts on that root can play
    /// sounds.
    /// </summary>
    static GameObject Dialog(string root)
    {
        GameObject r = Obj(root);
        r.AddComponent<AudioSource>();
        return r;
    }

    /// <summary>
    /// LoginScript and TextClick both sit on the Canvas root and share the same field and Next
    /// button. LoginScript gets the Button component, and TextClick gets the object and the field's
    /// Text.
    /// </summary>
    static void Login()
    {
        GameObject root = Obj("Canvas");
        GameObject input = Obj("InputField", root);
        InputField field = input.AddComponent<InputField>();
        field.textComponent = Label("Text", input);
        GameObject next = Obj("Next", root);
        next.AddComponent<Button>();
        Label("Text", next, "Next");
        Obj("Facebook", root).AddComponent<Button>();
        LoginScript login = root.AddComponent<LoginScript>();
        root.AddComponent<AudioSource>();
        login.inputF = field;
        login.nextBtn = next.GetComponent<Button>();
        login.waitingTxt = Label("Waiting", root, "Waiting");
        TextClick click = root.AddComponent<TextClick>();
        click.nextButon = next;
        click.input_text = field.textComponent;
    }

    /// <summary>
    /// Builds the menu: a camera with camScript, a hidden BG sprite, and an animated root that
    /// holds the menu script, its sounds and buttons, the chapter scroller and the three tabs.
    /// </summary>
    static void Menu()
    {
        GameObject camera = Obj("Camera");
        camera.AddComponent<AudioListener>();
        camScript cs = camera.AddComponent<camScript>();
        cs.cam = camera.AddComponent<Camera>();
        Obj("BG").AddComponent<SpriteRenderer>().enabled = false;
        GameObject root = Obj("root");
        root.AddComponent<Animator>();
        GameObject events = Obj("EventSystem");

        GameObject ms = Obj("menuScript", root);
        ms.AddComponent<AudioSource>();
        IMSmenuScript menu = ms.AddComponent<IMSmenuScript>();
        menu.root = root;
        menu.EventSystem = events;
        menu.bg_music = Obj("music", root).AddComponent<AudioSource>();
        menu.startUp_sound = Obj("startUp", root).AddComponent<AudioSource>();
        menu.camScript = cs;
        menu.resumeBtn = Obj("Resume", root);
        Label("Text", menu.resumeBtn, "Resume");
        menu.recordBtn = Obj("Record", root);
        Label("Text", menu.recordBtn, "Record");
        menu.feedBackBtn = Obj("FeedbackBtn", root);
        Label("Text", menu.feedBackBtn, "Feedback");
        Label("Text", Obj("Buy", root), "Buy");
        Label("Text", Obj("Student", root), "Profile");
        Label("Text", Obj("Reset", root), "Reset");

        GameObject scroller = Obj("Scroller", root);
        EnhancedScroller enhanced = scroller.AddComponent<EnhancedScroller>();
        ScrollerController controller = scroller.AddComponent<ScrollerController>();
        controller.myScroller = enhanced;
        // The cell is not parented under the scroller. EnhancedScroller.GetCellView instantiates
        // copies of it under the scroller, so this object serves only as the template.
        GameObject cell = Obj("ChapterCell");
        ChapterButton cellView = cell.AddComponent<ChapterButton>();
        cellView.itemNameText = Label("Name", cell);
        cellView.itemAvatarImage = Obj("Avatar", cell).AddComponent<Image>();
        cell.AddComponent<AudioSource>();
        Engine.MakePrefab(cell);
        controller.itemsCellViewPrefab = cellView;

        // The three tabs: lessons, quizzes and sessions (the subjects the store's tabs name).
        string[] tabs = { "Lessons", "Quizzes", "Sessions" };
        // Tab i shows subject subjects[i], so the Quizzes tab (i = 1) gets index 2 and subject 1
        // has no tab.
        int[] subjects = { 0, 2, 3 };
        BtnScript[] buttons = new BtnScript[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject b = Obj("Button" + i, root);
            Label("Text", b, tabs[i]);
            BtnScript bs = b.AddComponent<BtnScript>();
            bs.index = subjects[i];
            bs.btnImage = b.AddComponent<Image>();
            bs.txtImage = Obj("TextImage", b).AddComponent<Image>();
            bs.underLineImage = Obj("UnderLine", b).AddComponent<Image>();
            bs.scrollerController = controller;
            bs.enhancedScroller = enhanced;
            buttons[i] = bs;
        }
        // Each tab learns the other two. For i = 0 that is buttons 1 and 2; for i = 2 it is
        // (2+1)%3 = 0 and (2+2)%3 = 1.
        for (int i = 0; i < 3; i++)
        {
            buttons[i].otherBtn1 = buttons[(i + 1) % 3];
            buttons[i].otherBtn2 = buttons[(i + 2) % 3];
        }
    }

    /// <summary>
    /// Builds the table: everything sits under Main, with the camera tagged MainCamera and the GM
    /// object added last as the last child of Main.
    /// </summary>
    static void Main()
    {
        GameObject main = Obj("Main");
        GameObject camera = Obj("Main Camera", main, "MainCamera");
        Camera cam = camera.AddComponent<Camera>();
        camera.AddComponent<CamMovment>();
        camera.AddComponent<camScriptMain>().cam = cam;

        GameObject root = Obj("MainRoot", main);
        GameObject contCB = Obj("ContCB", root);
        GameObject agrBar = Obj("AgrBar", root);
        // Thirteen sprite children b1 to b13, numbered from 1, not 0.
        for (int i = 1; i <= 13; i++)
            Obj("b" + i, agrBar).AddComponent<SpriteRenderer>();
        Obj("AgrLvl", root);
        Obj("CanvasBg", root).AddComponent<SpriteRenderer>();
        Obj("WaitBG", root).AddComponent<SpriteRenderer>();
        Obj("UserSprite", root, "userSprite").AddComponent<SpriteRenderer>();
        Obj("menuColider", root).AddComponent<BoxCollider2D>();
        Obj("ChaptertTxt", root).AddComponent<TextMesh>();
        Obj("Hand", root).AddComponent<TextMesh>();
        Obj("HandTxt", root).AddComponent<TextMesh>();

        GameObject common = Obj("common", root);
        // Five sprite slots named common0 to common4, with the pot total beside them under
        // TotalBullet.
        for (int i = 0; i < 5; i++)
            Obj("common" + i, common).AddComponent<SpriteRenderer>();
        GameObject total = Obj("TotalBullet", common);
        Obj("Total", total).AddComponent<TextMesh>();
        Obj("TotalHighlight", total).AddComponent<TextMesh>();

        GameObject players = Obj("Players", root);
        // Eight seats, p0 to p7, each with the same child names. A seat exists here whether or not
        // a hand seats a player in it.
        for (int i = 0; i <= 7; i++)
        {
            GameObject p = Obj("p" + i, players);
            foreach (string part in new[] { "openCard0", "openCard1", "openCardBG", "openCardBG2", "frame_bg", "tableCards", "DealerB", "ActionSymbol", "Frame", "Player" })
                Obj(part, p).AddComponent<SpriteRenderer>();
            Obj("MoneyLeft", p).AddComponent<TextMesh>();
            Obj("Action", p).AddComponent<TextMesh>();
            GameObject bet = Obj("BetB", p);
            bet.AddComponent<SpriteRenderer>();
            Obj("BetText", bet).AddComponent<TextMesh>();
            GameObject chip = Obj("chip", p, "chipTag");
            chip.AddComponent<SpriteRenderer>();
            chip.AddComponent<chipsAnim>();
        }

        GameObject coach = Obj("coach", root);
        foreach (string part in new[] { "coachImage", "coachBoyImage", "coachTextBoard" })
            Obj(part, coach).AddComponent<SpriteRenderer>();
        GameObject coachText = Obj("coachText", coach);
        coachText.AddComponent<MeshRenderer>();
        coachText.AddComponent<AudioSource>();
        CoachText ct = coachText.AddComponent<CoachText>();
        ct.textMesh = coachText.AddComponent<TextMesh>();
        ct.newLine = 40;
        ct.new_page = 6;
        GameObject cbutton = Obj("cbutton", root, "Couch");
        cbutton.AddComponent<SpriteRenderer>();
        cbutton.AddComponent<BoxCollider2D>();
        cbutton.AddComponent<coachBtnClick>();
        Obj("couchSmall", cbutton).AddComponent<SpriteRenderer>();

        // For each button the tag differs from the name (Hand is tagged HandBtn), and the lookups
        // use whichever one the scripts ask for.
        GameObject top = Canvas("TopCanvas", root);
        Label("Text", Obj("Score", top));
        Button(top, "replayBtn", "ReplayBtn", "Replay");
        Button(top, "Hand", "HandBtn", "Hand");
        Button(top, "Option", "OptionBtn", "Option");
        Button(top, "Stat", "StatBtn", "Stat");

        GameObject betCanvas = Canvas("BetCanvas", root);
        Button(betCanvas, "Bet", "BetBtn", "Bet");
        // Button returns the object, so CallCheckTxt becomes a second label beside the Call
        // button's own Text child.
        Label("CallCheckTxt", Button(betCanvas, "Call", "CallBtn", "Call"), "Call");
        Button(betCanvas, "Fold", "FoldBtn", "Fold");
        Button(betCanvas, "AllIn", "AllInBtn", "All In");
        Label("BetSum", betCanvas);

        GameObject sliderCanvas = Canvas("SliderCanvas", root);
        GameObject sliderObject = Obj("Slider", sliderCanvas, "Slider");
        Slider slider = sliderObject.AddComponent<Slider>();
        // The slider runs from 0 to 10000 in whole steps. The listener drops the new value, and
        // Scroll.OnValueChange reads the slider itself.
        slider.maxValue = 10000;
        slider.wholeNumbers = true;
        Scroll scroll = sliderObject.AddComponent<Scroll>();
        slider.onValueChanged.AddListener(v => scroll.OnValueChange());
        Button(sliderCanvas, "Plus", "PlusBtn", "+");
        Button(sliderCanvas, "Minus", "MinusBtn", "-");
        Button(sliderCanvas, "HalfPot", "HalfPotBtn", "1/2 Pot");
        Button(sliderCanvas, "OnePot", "OnePotBtn", "Pot");

        GameObject option = Canvas("OptionCanvas", root);
        Button(option, "Menu", "MenuBtn", "Menu");
        Button(option, "Sound", "SoundBtn", "Sound");
        Button(option, "CoachOnOff", "CoachOnOffBtn", "Coach");
        Button(option, "BackOpt", "BackOptBtn", "Back");
        Button(option, "rst", "rstBtn", "Reset");
        // The toggle also gets Button and BtnClick from the helper, and Toggle is added on top.
        GameObject toggle = Button(option, "ResumeToggle", "Toggle", "Continue after fold");
        toggle.AddComponent<Toggle>();
        // This Image object has the same name that the Sound button uses as its tag, so a lookup
        // by name and a lookup by tag reach different objects.
        Obj("SoundBtn", option).AddComponent<Image>();
        Label("SoundText", option);
        Obj("CoachEnBtn", option).AddComponent<Image>();
        Label("CoachText", option);
        Obj("Level", option).AddComponent<Image>();

        GameObject stat = Canvas("StatCanvas", root);
        foreach (string s in new[] { "BALANCE", "HANDS", "VPIP", "PFR", "WTSD", "WMSD", "AFQ", "PF3BET", "WP100" })
            Label("Text", Obj(s, stat));
        Button(stat, "statExit", "statExit", "Close");

        GameObject odds = Canvas("PotOdds", root);
        Label("Text", Obj("OddsTxt", odds));
        // Button skips its own label when the text is empty, so the Label here adds the only Text
        // child of opt1 to opt3.
        for (int i = 1; i <= 3; i++)
            Label("Text", Button(odds, "opt" + i, "oddsOpt" + i, ""));

        GameObject general = Canvas("general", root);
        Button(general, "SkipBtn", "skipBtn", "Skip");
        Obj("ProgressSlider", general).AddComponent<Slider>();

        // The table's script comes last, so its Start runs after the buttons' Start has hidden their canvases.
        GameObject gmObject = Obj("GM", main);
        gmObject.AddComponent<AudioSource>();
        GMscript gm = gmObject.AddComponent<GMscript>();
        // cam receives the camera GameObject, not its Camera component.
        gm.cam = camera;
        // The first eight assets pair each street's coach text with its table.
        // Engine2Gui.simpleFullTable passes these pairs to PreFlop, FlopCoach, TurnCoach and
        // RiverCoach.
        gm.preFlopCoach = Resources.Load<TextAsset>("coach/preFlopCoach");
        gm.preFlopTable = Resources.Load<TextAsset>("coach/preFlopTable");
        gm.flopCoach = Resources.Load<TextAsset>("coach/flopCoach");
        gm.flopTable = Resources.Load<TextAsset>("coach/flopTable");
        gm.turnCoach = Resources.Load<TextAsset>("coach/turnCoach");
        gm.turnTable = Resources.Load<TextAsset>("coach/turnTable");
        gm.riverCoach = Resources.Load<TextAsset>("coach/riverCoach");
        gm.riverTable = Resources.Load<TextAsset>("coach/riverTable");
        gm.pfBetSizeCoach = Resources.Load<TextAsset>("coach/pfBetSizeCoach");
        gm.pfBetSizeTable = Resources.Load<TextAsset>("coach/pfBetSizeTable");
        gm.contCB = contCB;
        gm.agrBar = agrBar;
    }

    static GameObject Canvas(string name, GameObject parent)
    {
        GameObject c = Obj(name, parent);
        c.AddComponent<Canvas>();
        return c;
    }

    /// <summary>
    /// Every button gets a tag and a BtnClick. An empty text adds no Text child, which leaves room
    /// for the caller to add its own.
    /// </summary>
    static GameObject Button(GameObject parent, string name, string tag, string text)
    {
        GameObject b = Obj(name, parent, tag);
        b.AddComponent<Button>();
        if (text.Length > 0)
            Label("Text", b, text);
        b.AddComponent<BtnClick>();
        return b;
    }

    /// <summary>
    /// The event system is a bare named object with no components.
    /// </summary>
    static void BuyMsg()
    {
        GameObject root = Dialog("BuyRoot");
        Obj("BuyEventSystem");
        root.AddComponent<buyMsgScript>().MsgText = Label("MsgText", root);
    }

    static void BuyMenu()
    {
        GameObject root = Dialog("BuyRoot");
        Obj("BuyEventSystem");
        // Four rows, Buy0 to Buy3. Each holds a button named after its row, for example
        // Buy2BuyButton, with an empty Text label.
        for (int i = 0; i < 4; i++)
        {
            GameObject row = Obj("Buy" + i, root);
            GameObject button = Obj("Buy" + i + "BuyButton", row);
            button.AddComponent<Button>();
            Label("Text", button);
        }
        Engine.Absent("Buy4");   // BuyMenuScript reads rows Buy0, Buy1, ... until one is missing
        root.AddComponent<BuyMenuScript>().root = root;
    }

    /// <summary>
    /// The two tabs point at each other, and AllTime starts as the enabled one. The exit button
    /// also gets a RecordButton, with AllTime as its other button.
    /// </summary>
    static void Record()
    {
        GameObject root = Obj("RecordRoot");
        GameObject script = Obj("Script", root);
        RecordScript rs = script.AddComponent<RecordScript>();
        rs.dateTxt = Label("Date", root);
        rs.nameTxt = Label("Name", root);
        rs.valTxt = Label("Value", root);
        RecordButton allTime = Obj("AllTime", root).AddComponent<RecordButton>();
        RecordButton week = Obj("Weekly", root).AddComponent<RecordButton>();
        allTime.image = allTime.gameObject.AddComponent<Image>();
        week.image = week.gameObject.AddComponent<Image>();
        allTime.ontherButton = week;
        week.ontherButton = allTime;
        allTime.enState = true;
        Obj("exit", root).AddComponent<RecordButton>().ontherButton = allTime;
    }

    static void Feedback()
    {
        GameObject root = Dialog("Root");
        GameObject all = Obj("All", root);
        // The type is fully qualified because inside Scenes the bare name Feedback refers to this
        // method.
        Assets.menu.Feedback fb = root.AddComponent<Assets.menu.Feedback>();
        fb.input1 = Field("Input1", all);
        fb.input2 = Field("Input2", all);
        fb.input3 = Field("Input3", all);
        fb.input4 = Field("Input4", all);
        fb.input5 = Field("Input5", all);
        fb.evenSystem = Obj("EventSystem", root);
        TextMesh thanks = Obj("ThankYou", root).AddComponent<TextMesh>();
        thanks.text = "Thank you!";
        // The thanks text is set now but not drawn until its renderer is switched on.
        thanks.GetComponent<MeshRenderer>().enabled = false;
    }

    static void Hands()
    {
        GameObject root = Obj("HandsRoot");
        // global:: is needed because inside Scenes the name Hands refers to this method, not the
        // type.
        global::Hands hands = Obj("HandChart", root).AddComponent<global::Hands>();
        hands.gameObject.AddComponent<BoxCollider2D>();
        hands.root = root;
    }

    /// <summary>
    /// HaedsUpMsg gets its header label under a Dialog root named Root, the same root name the
    /// feedback form uses.
    /// </summary>
    static void HeadsUp()
    {
        GameObject root = Dialog("Root");
        root.AddComponent<HaedsUpMsg>().headTxt = Label("Head", root);
    }
}
