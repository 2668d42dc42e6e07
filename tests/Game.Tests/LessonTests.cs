/*
 * Drives the lesson table the way a player does and checks the lesson parser. TableRun builds on
 * GameRun. OpenTab logs in and opens a menu tab, and Play starts a chapter and waits for the
 * table's init. The tap helpers advance one frame at a time until an on-screen condition holds,
 * and fail once a frame budget runs out. WithLesson swaps a test-written chapter into a copied
 * resource folder, and the explicit Dispose sets the shared Resources.Root back afterwards.
 * LessonTests covers coaching, scoring, chips, replay, reset and skip through these helpers, while
 * XmlParserTests encrypts XML with the game's key and inspects the tree XmlParser builds.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The table as the player reaches it: login, a menu tab, a chapter row; helpers to run the lesson to
/// its next options step and to close coach texts with taps, as a user does.
/// </summary>
public abstract class TableRun : GameRun, IDisposable
{
    /// <summary>
    /// Captured when the run is constructed, before any WithLesson call changes Resources.Root.
    /// WithLesson therefore always copies from this folder, and Dispose can restore it.
    /// </summary>
    readonly string resources = Resources.Root;

    /// <summary>
    /// Read from Config on every access, so after a replay or a new chapter it is the current
    /// table. It is checked against null in Play because no table exists before a chapter starts.
    /// </summary>
    protected GMscript Gm { get { return Config.gmScript; } }
    protected bool CoachShown { get { return Gm.coach.visible(); } }
    /// <summary>
    /// The text as it currently stands on the mesh, which may be only partly typed out; NextCoach
    /// taps first so the whole text is there.
    /// </summary>
    protected string Coach { get { return Gm.coach.script.textMesh.text; } }
    protected bool BetPanelShown { get { return Gm.betCanvas.enabled; } }
    protected bool MenuShown { get { return Config.imsMenuScript.root.activeSelf; } }
    /// <summary>
    /// The label text itself, such as "Score: 2", so tests compare the full string.
    /// </summary>
    protected string Score { get { return Label("TopCanvas/Score"); } }
    /// <summary>
    /// Looked up relative to the table's parent, so this only works once Gm is set by Play.
    /// </summary>
    protected bool SkipShown { get { return Gm.transform.parent.Find("MainRoot/general/SkipBtn").gameObject.activeSelf; } }

    /// <summary>The text shown on an object: its TextMesh, else the first UI text on it or below.</summary>
    protected static string Label(string path)
    {
        // Player.Resolve turns the slash path into the object; a TextMesh on the object itself
        // wins over any UI text.
        GameObject go = Player.Resolve(path, typeof(Component));
        TextMesh mesh = go.GetComponents<TextMesh>().FirstOrDefault();
        // Passing true includes inactive children. First throws when no UI text exists either, so
        // a wrong path fails the test here.
        return mesh != null ? mesh.text : go.GetComponentsInChildren<UnityEngine.UI.Text>(true).First().text;
    }

    /// <summary>Logs in and opens a menu tab (0 lessons, 1 quizzes, 2 sessions).</summary>
    protected void OpenTab(int tab = 0)
    {
        Start();
        LoginAs("Alice");
        // The tab number is appended to the button name, so tab 2 clicks "Button2".
        Do("call Button" + tab + " BtnScript.OnClick");
    }

    protected void Play(string chapter)
    {
        // The chapter name is quoted because names such as "Starting hands" contain a space.
        Do("call \"" + chapter + "\" ChapterButton.OnClick");
        // Gm is checked first because Config.gmScript stays null until the table has loaded, and
        // reading InitDone on it would throw.
        Until(() => Gm != null && Gm.InitDone);
    }

    /// <summary>
    /// Checks the condition before each frame, so a condition that already holds costs no frame.
    /// For example, a condition that first becomes true on the third check returns after two
    /// frames.
    /// </summary>
    protected void Until(Func<bool> done, int frames = 1500)
    {
        for (int i = 0; i < frames; i++)
        {
            if (done())
                return;
            Frames(1);
        }
        // After the whole budget (1500 frames by default), one last check runs inside the
        // assertion, so the failure message names the frame count.
        Assert.True(done(), "still waiting after " + frames + " frames");
    }

    /// <summary>Taps (closing coach texts, ending hands) until the condition holds.</summary>
    protected void TapUntil(Func<bool> done)
    {
        // The condition is checked before tapping, so no extra tap is sent once it holds. Each
        // false check sends one tap, and Until then advances one frame.
        Until(() =>
        {
            if (done())
                return true;
            Do("tap");
            return false;
        });
    }

    /// <summary>Runs the lesson on to its next options step: the bet panel asks, no coach text over it.</summary>
    protected void ToOptions()
    {
        // The bet panel can be enabled underneath a coach text. Requiring the coach to be hidden
        // makes the taps close that text first, so the next click reaches the panel.
        TapUntil(() => BetPanelShown && !CoachShown);
    }

    /// <summary>Waits for the next coach text; a tap shows the rest of it at once.</summary>
    protected string NextCoach()
    {
        Until(() => CoachShown);
        // The tap shows the rest of a text that is still typing, and one frame lets the mesh
        // update. The coach stays open afterwards, and callers close it with CloseCoach or further
        // taps.
        Do("tap", "frames 1");
        return Coach;
    }

    protected void CloseCoach()
    {
        // A long text needs one tap per page, so this may send several taps.
        TapUntil(() => !CoachShown);
    }

    protected void Raise(int chips)
    {
        // Bet is clicked, the slider is set to the chip count, and Bet is clicked again. The tests
        // at the end show the amount set here is what the seat bets, for example 8 shows as "8$".
        Do("call Bet BtnClick.OnClick", "call Slider Scroll.setVal " + chips, "call Bet BtnClick.OnClick");
    }

    /// <summary>
    /// Puts a lesson of the test's own, encrypted as the game's data is, in place of the chapter
    /// file Unit1 ("Starting hands") in a copy of the game's resources.
    /// </summary>
    protected void WithLesson(string xml)
    {
        // The copy goes under the run's own Dir and keeps each file's path relative to the shipped
        // root.
        string root = Path.Combine(Dir, "Resources");
        foreach (string f in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(root, Path.GetRelativePath(resources, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            // File.Copy is called without overwrite, so the target folder must not yet hold these
            // files; each test calls WithLesson at most once.
            File.Copy(f, to);
        }
        // The key comes from the shipped resources, the same file Parse in XmlParserTests and the
        // saved-menu test read, so the game can decrypt the chapter written here.
        string pass = File.ReadAllText(Path.Combine(resources, "Text", "pass.txt"));
        // Overwrites the freshly copied Unit1 chapter, which is why the tests using WithLesson
        // then play "Starting hands".
        File.WriteAllText(Path.Combine(root, "xml", "Unit1.txt"), new Security().encrypt(xml, pass));
        // Every test that uses WithLesson calls it before OpenTab, so the game reads the copied
        // folder when the table loads.
        Resources.Root = root;
    }

    void IDisposable.Dispose()
    {
        // Root is restored first, so later tests read the shipped data even if the cleanup after
        // it fails.
        Resources.Root = resources;
        // An explicit interface implementation cannot be called by its simple name, so this call
        // runs another accessible Dispose member, not this method again.
        Dispose();
    }

    /// <summary>A chapter: four seats with 200 each (the user, seat 0, with userMoney), dealer 0, blinds 1/2 posted by seats 1 and 2.</summary>
    protected static string Lesson(string steps, int userMoney = 200)
    {
        // The XML declaration must stay, because the parser test at the end shows a lesson without
        // it yields no chapters. The blinds leave 199 and 198 for seats 1 and 2, steps go after
        // post_blinds inside the chapter, and userMoney changes only seat 0's stack.
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<lesson><chapter><chap_num>1</chap_num>"
            + "<init_table><dealer_index>0</dealer_index><char_index>0</char_index><smallBlind>1</smallBlind><bigBlind>2</bigBlind>"
            + "<player><p_index>0</p_index><p_money>" + userMoney + "</p_money><cards_visible>true</cards_visible><card_0>14,3</card_0><card_1>13,3</card_1></player>"
            + "<player><p_index>1</p_index><p_money>200</p_money><card_0>9,0</card_0><card_1>9,1</card_1></player>"
            + "<player><p_index>2</p_index><p_money>200</p_money><card_0>7,2</card_0><card_1>2,1</card_1></player>"
            + "<player><p_index>3</p_index><p_money>200</p_money><card_0>12,2</card_0><card_1>11,2</card_1></player>"
            + "</init_table><post_blinds><small_index>1</small_index><big_index>2</big_index><small_size>1</small_size><big_size>2</big_size>"
            + "<small_money_left>199</small_money_left><big_money_left>198</big_money_left></post_blinds>"
            + steps + "</chapter></lesson>";
    }
}

/// <summary>
/// Plays the shipped "Starting hands", "Drawing hands" and "RecordGame" chapters, plus small
/// chapters built with Lesson and WithLesson.
/// </summary>
public class LessonTests : TableRun
{
    int SavedChapter(string file)
    {
        // Finds the file's entry in the saved level and returns its chapterIndex. Find returns
        // null for an absent file, so the cast line then throws.
        return (int)Config.serial.get_level().xmlFiles.Find(x => x.xmlName == file).chapterIndex;
    }

    [Fact]
    public void ALessonDealsCoachesJudgesAnswersWithPointsAndSavesTheChapter()
    {
        OpenTab(0);
        Play("Starting hands");
        // The first coach text of the chapter arrives once the deal is done, and by then seat 3
        // has already folded.
        Assert.StartsWith("It is folded to you on the button", NextCoach());
        Assert.Equal("Ace High", Label("MainRoot/Hand"));
        Assert.Equal("Fold", Label("Players/p3/Action"));

        ToOptions();
        Raise(6);                                          // 6 chips: the 4..8 option, the answer, 2 points
        Assert.StartsWith("Right. A raise to 2 to 4 big blinds", NextCoach());
        // The points from the chosen option are added to a score that starts at 0.
        Assert.Equal("Score: 2", Score);
        CloseCoach();
        Until(() => Label("Players/p0/Action") == "Raise");
        // 200 less the raise of 6 leaves 194.
        Assert.Equal("194$", Label("Players/p0/MoneyLeft"));

        // Taps through the rest of the hand until the label shows the second chapter; the saved
        // index then reads 1, one below the label.
        TapUntil(() => Label("ChaptertTxt") == "Starting hands: 2");
        Assert.Equal(1, SavedChapter("Unit1"));
        // The level's stored score keeps the 2 points from the first chapter.
        Assert.Equal(2, Config.serial.get_level().XmlScore);

        ToOptions();
        Do("call Call BtnClick.OnClick");                  // calling: option 1, not the answer, -1
        Assert.StartsWith("Calling looks cheap", NextCoach());
        // The -1 from the wrong call takes the score from 2 to 1.
        Assert.Equal("Score: 1", Score);
        CloseCoach();
        Assert.True(BetPanelShown);                       // asked again
        Do("call Fold BtnClick.OnClick");                  // the answer: no points after a wrong try
        Assert.StartsWith("Right. Queen-five is dominated", NextCoach());
        // The right answer after a wrong try leaves the score at 1.
        Assert.Equal("Score: 1", Score);
    }

    [Fact]
    public void AnOptionWithoutCoachTextStillLetsTheLessonGoOn()
    {
        // Seat 3 folds, then the options step lists Fall with a coach text and Check_Call without
        // one, and a call and a coach text follow.
        WithLesson(Lesson("<player_action><p_index>3</p_index><action_type>Fall</action_type></player_action>"
            + "<options><p_index>0</p_index><theAnswer>1</theAnswer>"
            + "<option><type>Fall</type><points>-1</points><coach>Too tight.</coach></option>"
            + "<option><type>Check_Call</type><points>1</points></option></options>"
            + "<player_action><p_index>0</p_index><action_type>Call</action_type></player_action>"
            + "<coach><text>You called.</text></coach>"));
        OpenTab(0);
        Play("Starting hands");
        ToOptions();
        Do("call Call BtnClick.OnClick");
        // With no option text to show, the next coach text of the lesson is the first one that
        // appears.
        Assert.Equal("You called.", NextCoach());
        // The Check_Call option's 1 point is still given.
        Assert.Equal("Score: 1", Score);
    }

    [Fact]
    public void ACoachTextLongerThanAPageGoesOnPageByPageAtEachTap()
    {
        // Eighty words "word1 word2 … word80." make a text longer than one page of the coach
        // board.
        WithLesson(Lesson("<coach><text>" + string.Join(" ", Enumerable.Range(1, 80).Select(i => "word" + i)) + ".</text></coach>"));
        OpenTab(0);
        Play("Starting hands");
        Assert.StartsWith("word1 ", NextCoach());                 // the tap shows the first page at once
        Do("tap", "frames 400");                                  // the second page, typed out
        Assert.True(CoachShown);
        Assert.DoesNotContain("word1 ", Coach);
        // The third tap moves on to the last page, which ends with the text's final word.
        Do("tap", "frames 400");
        Assert.EndsWith("word80.", Coach);
        Do("tap", "frames 1");
        // The tap after the last page closes the coach.
        Assert.False(CoachShown);
    }

    [Fact]
    public void ANewCoachTextReplacesTheOneStillBeingTyped()
    {
        OpenTab(0);
        Play("Starting hands");
        Until(() => CoachShown);
        // Five frames leave the first text still typing when the new one is played.
        Frames(5);
        Gm.coach.play("Next.");
        Frames(100);
        // After 100 frames the mesh holds only the new text, with nothing of the old one left.
        Assert.Equal("Next.", Coach);
    }

    [Fact]
    public void RightToLeftCoachTextStartsFromTheBoardsRightEdge()
    {
        OpenTab(0);
        Play("Starting hands");
        Until(() => CoachShown);
        // Config.Heb is set before play, so the new text is laid out right to left.
        Config.Heb = true;
        Gm.coach.play("Next.");
        Transform board = GameObject.Find("coach/coachTextBoard").transform;
        // The text's local x must lie between the board's centre x and half the board's x scale to
        // its right, that is, in the board's right half.
        Assert.InRange(GameObject.Find("coach/coachText").transform.localPosition.x, board.localPosition.x, board.localPosition.x + board.localScale.x / 2);
    }

    [Fact]
    public void ChipsFollowEachStreetTotalAndShowCardsRevealsEveryListedPlayer()
    {
        // Seat 3 and the user fold, seat 1 raises to 5, seat 2 raises to 25, and seat 1 calls.
        // Both remaining seats are then listed in show_cards before the winner.
        WithLesson(Lesson("<player_action><p_index>3</p_index><action_type>Fall</action_type></player_action>"
            + "<player_action><p_index>0</p_index><action_type>Fall</action_type></player_action>"
            + "<player_action><p_index>1</p_index><action_type>Raise</action_type><bet>5</bet></player_action>"
            + "<player_action><p_index>2</p_index><action_type>Raise</action_type><bet>25</bet></player_action>"
            + "<player_action><p_index>1</p_index><action_type>Call</action_type></player_action>"
            + "<coach><text>Both in.</text></coach>"
            + "<show_cards><player><p_index>1</p_index><card_0>9,0</card_0><card_1>9,1</card_1></player>"
            + "<player><p_index>2</p_index><card_0>7,2</card_0><card_1>2,1</card_1></player></show_cards>"
            + "<coach><text>Showdown.</text></coach>"
            + "<winner><p_index>1</p_index></winner>"));
        OpenTab(0);
        Play("Starting hands");
        Assert.Equal("Both in.", NextCoach());
        // Seat 1's street total is 1 + 5 + 21 = 27, shown on its bet label.
        Assert.Equal("27$", Label("Players/p1/BetB/BetText"));
        Assert.Equal(27, Gm.players[1].TotalBetInStreet);
        // chips: p2 2 + 25 (two 10s, a 5); p1 1 + 5 (a 5) + 21 (two 10s, a 1)
        // The deal starts each seat's street total at 0 after the blinds, so a raise shows all its
        // chips: p2 BB 2 ones, then 27 as two 10s, a 5 and two 1s; p1 SB a 1, raise to 6 as a 5
        // and a 1, the call adds 21 as two 10s and a 1.
        Assert.Equal(2 + 5, Gm.players[2].allChips.Count);
        // 1 + 2 + 3 = 6 chip objects: the blind's one, the raise's two and the call's three.
        Assert.Equal(1 + 2 + 3, Gm.players[1].allChips.Count);
        CloseCoach();

        Assert.Equal("Showdown.", NextCoach());
        // Each seat listed in show_cards must have its first open card's sprite shown; the seat
        // number is the failure message.
        foreach (int p in new[] { 1, 2 })
            Assert.True(GameObject.Find("Players/p" + p + "/openCard0").GetComponent<SpriteRenderer>().enabled, "p" + p);
    }

    [Fact]
    public void AFoldHandsTheSeatsChipsToThePotAndTheSeatKeepsNone()
    {
        // The user raises to 6 after seat 3 folds, and then seat 1, which posted the small blind,
        // folds.
        WithLesson(Lesson("<player_action><p_index>3</p_index><action_type>Fall</action_type></player_action>"
            + "<player_action><p_index>0</p_index><action_type>Raise</action_type><bet>6</bet></player_action>"
            + "<player_action><p_index>1</p_index><action_type>Fall</action_type></player_action>"
            + "<coach><text>Folded.</text></coach>"));
        OpenTab(0);
        Play("Starting hands");
        Assert.Equal("Folded.", NextCoach());
        Assert.Empty(Gm.players[1].allChips);                      // its small blind is the pot's now
    }

    [Fact]
    public void ReplayDealsTheHandAgainAndResetStartsTheLessonOverFromTheMenu()
    {
        OpenTab(0);
        Play("Starting hands");
        ToOptions();
        Assert.False(SkipShown);                                     // lessons offer no skip
        // Two frames let the replay reset the table before the checks.
        Do("call replayBtn BtnClick.OnClick", "frames 2");
        Assert.False(BetPanelShown);
        // Seat 2 shows its full 200 again because the big blind has not been posted in the new
        // deal.
        Assert.Equal("200$", Label("Players/p2/MoneyLeft"));          // dealt again: blinds not posted yet
        Assert.StartsWith("It is folded to you on the button", NextCoach());
        ToOptions();                                                 // and asked again
        Assert.Equal("Starting hands: 1", Label("ChaptertTxt"));     // a replay is no new round

        Raise(6);
        TapUntil(() => Label("ChaptertTxt") == "Starting hands: 2");
        Assert.Equal(1, SavedChapter("Unit1"));
        // Option opens the options panel and rst resets the lesson. The saved chapter goes back to
        // 0, and the main scene is unloaded, leaving the menu.
        Do("call Option BtnClick.OnClick", "call rst BtnClick.OnClick", "frames 5");
        Assert.Equal(0, SavedChapter("Unit1"));
        Assert.True(SceneLoaded("menu"));
        Assert.False(SceneLoaded("main"));

        Do("call Button0 BtnScript.OnClick");
        Play("Starting hands");
        // After the reset the lesson starts again at its first chapter.
        Assert.Equal("Starting hands: 1", Label("ChaptertTxt"));
    }

    [Fact]
    public void SkipAfterAFoldGoesStraightToTheNextHand()
    {
        // Tab 2 holds the session games, where RecordGame is listed.
        OpenTab(2);
        Play("RecordGame");
        ToOptions();
        Do("call Fold BtnClick.OnClick");
        // Skip appears once the user has folded in this game type.
        Assert.True(SkipShown);
        Do("call SkipBtn BtnClick.OnClick");
        Assert.False(SkipShown);
        Assert.InRange(Gm.actionS.FindIndex(a => a.type == XElement.Xtype.init_table), 0, 1);   // at most the win is left
        // The next hand runs on to its own options step.
        ToOptions();
    }

    [Fact]
    public void TheLastChaptersEndGoesBackToTheMenuWithTheLessonSavedAtItsStart()
    {
        OpenTab(0);
        Play("Drawing hands");                                     // Unit4: one chapter
        ToOptions();
        Do("call Call BtnClick.OnClick");
        Assert.StartsWith("Right. You pay 8 to win 19", NextCoach());
        // After the last chapter's final text, taps continue until the menu is shown again.
        TapUntil(() => MenuShown);
        Do("frames 1");
        // One more frame later the table is no longer active.
        Assert.False(Gm.active);
        // The saved index for the one-chapter lesson is back at its start.
        Assert.Equal(0, SavedChapter("Unit4"));
        // The menu offers Resume once the lesson has been played.
        Assert.True(GameObject.Find("Resume").activeSelf);
    }

    [Fact]
    public void OptionsMatchFoldCallTheBetRangeOrAllInAndGivePointsOnlyOnTheFirstTry()
    {
        OpenTab(0);
        Play("Starting hands");                                    // options: Fall -2, Check_Call 0, 4..8 +2 (answer), 9..198 -1, allIn -1
        ToOptions();
        Do("call Fold BtnClick.OnClick");
        Assert.StartsWith("Folding ace-queen on the button", NextCoach());
        Assert.Equal("Score: 0", Score);                           // -2 from 0 stays 0
        CloseCoach();
        // 9 falls in the 9..198 range, a wrong option.
        Raise(9);
        Assert.StartsWith("Too big.", NextCoach());
        CloseCoach();
        // AllIn sets the slider to the whole stack, and Bet is clicked twice as in Raise.
        Do("call AllIn BtnClick.OnClick", "call Bet BtnClick.OnClick", "call Bet BtnClick.OnClick");
        Assert.StartsWith("All in for 100 big blinds", NextCoach());
        CloseCoach();
        Assert.True(BetPanelShown);
        Raise(8);                                                  // the range is inclusive
        Assert.StartsWith("Right.", NextCoach());
        // Wrong tries came first, so the right answer adds nothing and the score stays 0, both on
        // screen and in the saved level.
        Assert.Equal("Score: 0", Score);
        Assert.Equal(0, Config.serial.get_level().XmlScore);
        CloseCoach();
        Until(() => Label("Players/p0/Action") == "Raise");
        // The raise played is the user's own 8, not a fixed amount.
        Assert.Equal("8$", Label("Players/p0/BetB/BetText"));
    }

    [Fact]
    public void WithoutAnAnswerEveryChoiceIsRightAndNoOptionIsPlayed()
    {
        // The options have no theAnswer, and their only option is Fall; the raise to 4 after them
        // is the lesson's own next step.
        WithLesson(Lesson("<player_action><p_index>3</p_index><action_type>Fall</action_type></player_action>"
            + "<options><p_index>0</p_index>"
            + "<option><type>Fall</type><points>3</points><coach>Folded.</coach></option></options>"
            + "<player_action><p_index>0</p_index><action_type>Raise</action_type><bet>4</bet></player_action>"
            + "<coach><text>Next.</text></coach>"));
        OpenTab(0);
        Play("Starting hands");
        ToOptions();
        // A raise of 10 matches no listed option, yet the lesson still goes on to its next coach
        // text.
        Raise(10);
        Assert.Equal("Next.", NextCoach());
        Assert.Equal("10$", Label("Players/p0/BetB/BetText"));     // the user's own amount is played
        // No option was chosen, so the Fall option's 3 points are not given.
        Assert.Equal("Score: 0", Score);
    }
}

public class XmlParserTests
{
    static XElement Parse(string xml)
    {
        // Sets the static Config.hash that the parser decrypts with, read from whatever folder
        // Resources.Root points at, which is the shipped one outside WithLesson.
        Config.hash = File.ReadAllText(Path.Combine(Resources.Root, "Text", "pass.txt"));
        XmlParser parser = new XmlParser();
        parser.build(new Security().encrypt(xml, Config.hash));
        return parser.tree;
    }

    [Fact]
    public void LessonElementsMapToTheirSteps()
    {
        // The root element is named "anything", yet its chapter is found just as under the lesson
        // root used in the other parser tests.
        XElement tree = Parse("<?xml version=\"1.0\"?><anything><chapter><chap_num>1</chap_num>"
            + "<init_table><dealer_index>2</dealer_index><char_index>1</char_index><smallBlind>5</smallBlind>"
            + "<player><p_index>0</p_index><p_money>150.5</p_money><cards_visible>true</cards_visible><card_0>14,3</card_0><card_1>2,0</card_1></player>"
            + "<player><p_index>1</p_index><p_money>90</p_money></player></init_table>"
            + "<post_blinds><small_index>0</small_index><big_index>1</big_index></post_blinds>"
            + "<player_action><p_index>1</p_index><action_type>Fall</action_type></player_action>"
            + "<player_action><p_index>0</p_index><action_type>Raise</action_type><bet>6</bet><InitMode>true</InitMode></player_action>"
            + "<options><p_index>0</p_index><option><type>Check_Call</type><points>2</points></option>"
            + "<option><minBet>4</minBet><maxBet>8</maxBet><coach>Good.</coach></option><option><allIn/></option></options>"
            + "<common><type>turn</type><card>11,2</card></common><coach><text>Hi.</text></coach>"
            + "<show_cards><player><p_index>0</p_index></player><player><p_index>1</p_index><card_0>9,1</card_0><card_1>9,2</card_1></player></show_cards>"
            + "<winner><p_index>0</p_index></winner><Trainer><endLevel>3</endLevel><endStreet>FLOP</endStreet></Trainer>"
            + "<unknown/></chapter></anything>");

        XElement chap = Assert.Single(tree.chileds);
        Assert.Equal(XElement.Xtype.chapter, chap.type);
        // chap_num and the unknown element give no step, winner maps to "win" and Trainer to
        // "trainer", and the two player actions keep their order.
        Assert.Equal(new[] { "init_table", "post_blinds", "player_action", "player_action", "options", "common", "coach", "show_cards", "win", "trainer" },
            chap.chileds.Select(x => x.type.ToString()));

        XInitTable table = (XInitTable)chap.chileds[0];
        Assert.Equal((2, 1, 1.0, 2.0), (table.dealerIndex, table.char_index, table.smallBlind, table.bigBlind)); // one blind missing: 1/2
        XPlayer p0 = (XPlayer)table.chileds[0];
        // Money keeps its decimal part, and each "value,series" card is split into val and seria.
        Assert.Equal((150.5, true, 14, 3, 2, 0), (p0.p_money, p0.cards_visible, p0.card0.val, p0.card0.seria, p0.card1.val, p0.card1.seria));
        // A player with no card elements has a null first card.
        Assert.Null(((XPlayer)table.chileds[1]).card0);

        XPlayer_action fold = (XPlayer_action)chap.chileds[2], raise = (XPlayer_action)chap.chileds[3];
        // The lesson's "Fall" reads as the Fold action, and initMode is false when its element is
        // absent.
        Assert.Equal((Global.Enums.Action.Fold, false), (fold.action_type, fold.initMode));
        Assert.Equal((Global.Enums.Action.Raise, 6.0, true), (raise.action_type, raise.bet, raise.initMode));

        XOption[] options = chap.chileds[4].chileds.Cast<XOption>().ToArray();
        Assert.Equal(("Check_Call", 2, null), (options[0].kind, options[0].points, options[0].coach));
        // An option given only a bet range has no kind, and AllIn stays false without an allIn
        // element.
        Assert.Equal((null, 4.0, 8.0, false, "Good."), (options[1].kind, options[1].minBet, options[1].maxBet, options[1].AllIn, options[1].coach));
        // An empty allIn element is enough to set AllIn.
        Assert.True(options[2].AllIn);

        XCommon turn = (XCommon)chap.chileds[5];
        Assert.Equal((XElement.Street.turn, 11, 2), (turn.kind, turn.card0.val, turn.card0.seria));
        Assert.Equal("Hi.", ((XCoach)chap.chileds[6]).text);
        // show_cards lists each player, including one given no cards.
        Assert.Equal(new[] { 0, 1 }, ((XShowCards)chap.chileds[7]).players.Select(p => p.p_index));
        Assert.Equal(0, ((XWin)chap.chileds[8]).p_index);
        Trainer trainer = (Trainer)chap.chileds[9];
        // The endStreet text "FLOP" maps to the enum's FLOP street.
        Assert.Equal((3, Global.Enums.Street.FLOP), (trainer.endLevel, trainer.street));
    }

    [Fact]
    public void DecimalsReadTheSameUnderACultureWithADecimalComma()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under German culture the decimal separator is a comma, so reading with the current
        // culture would misread "0.5".
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            XElement chap = Parse("<?xml version=\"1.0\"?><lesson><chapter><init_table><smallBlind>0.5</smallBlind><bigBlind>1</bigBlind>"
                + "<player><p_money>150.5</p_money></player></init_table>"
                + "<player_action><action_type>Raise</action_type><bet>2.5</bet></player_action></chapter></lesson>").chileds[0];
            XInitTable table = (XInitTable)chap.chileds[0];
            // Each decimal reads as written; elements without p_index also still parse.
            Assert.Equal((0.5, 1.0, 150.5, 2.5), (table.smallBlind, table.bigBlind, ((XPlayer)table.chileds[0]).p_money, ((XPlayer_action)chap.chileds[1]).bet));
        }
        finally
        {
            // Restored in finally so later tests run under their own culture even when an
            // assertion fails.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ALessonWithoutItsXmlDeclarationHasNoChapters()
    {
        Assert.Empty(Parse("<lesson><chapter><coach><text>Hi.</text></coach></chapter></lesson>").chileds);
        // The same lesson with the declaration gives one chapter.
        Assert.Single(Parse("<?xml version=\"1.0\"?><lesson><chapter><coach><text>Hi.</text></coach></chapter></lesson>").chileds);
    }
}
