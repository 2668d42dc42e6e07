/*
 * Drives the pot-odds quiz rows through the game's UI and reads private quiz state by reflection
 * on GMscript and PotOdds2GUI. Open starts the game, logs in and opens a row. Question waits
 * through Built until the worker thread has dealt a new OdssINfo and the table shows it, then
 * checks the coach text and option labels against it. Tests then press options chosen by Right or
 * Wrong and compare the verdict in OddsTxt and the score line. ScoreAfter keeps a running count,
 * so it must be called once for every answer, in order, including the answers Decisive gives to
 * pass a spot.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using PokerBot;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12-17: the quiz rows of menu subject 2. Each test opens its row from the menu, waits for the
/// worker thread's question, answers one wrong and one right through the PotOdds buttons and reads the
/// verdict and the score line.
/// </summary>
public class QuizTests : GameRun
{
    /// <summary>
    /// Reaches the private instance fields that the helpers below read: potOddsMngr, oi, oil and
    /// OptionProgressBarEn.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

    void Open(string row)
    {
        Start();
        LoginAs("Alice");
        // The first call opens menu subject 2 through its tab button; the second clicks the
        // chapter button whose GameObject has the row's name.
        Do("call Button1 BtnScript.OnClick", "call " + row + " ChapterButton.OnClick");
    }

    static GMscript Gm => Script<GMscript>();
    static object QuizOf(GMscript gm) => typeof(GMscript).GetField("potOddsMngr", Hidden).GetValue(gm);
    static OdssINfo DealtBy(object quiz) => (OdssINfo)typeof(PotOdds2GUI).GetField("oi", Hidden).GetValue(quiz);
    /// <summary>
    /// While this flag is true the quiz is still building, so Built does not accept the question
    /// yet.
    /// </summary>
    static bool Working(GMscript gm) => (bool)typeof(GMscript).GetField("OptionProgressBarEn", Hidden).GetValue(gm);

    /// <summary>Waits (frames and real time, for the worker threads) until the quiz has built a question other than before.</summary>
    static OdssINfo Built(GMscript gm, OdssINfo before, Func<bool> shown)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Each pass pumps three engine frames and sleeps briefly so the worker thread can run;
        // after 60 s of real time the wait fails.
        while (clock.Elapsed.TotalSeconds < 60)
        {
            OdssINfo oi = DealtBy(QuizOf(gm));
            // A question counts as new only when it is a different object from before, so a null
            // before accepts the first one dealt.
            if (oi != null && oi != before && !Working(gm) && shown())
                return oi;
            Frames(3);
            Thread.Sleep(2);
        }
        throw new TimeoutException("no question was dealt");
    }

    /// <summary>The next question, dealt and shown on the table.</summary>
    static OdssINfo Question(OdssINfo before = null)
    {
        GMscript gm = Gm;
        // The question counts as shown only when GMscript has no queued actions and the PotOdds
        // canvas is enabled.
        OdssINfo q = Built(gm, before, () => gm.actionS.Count == 0 && GameObject.Find("PotOdds").GetComponent<Canvas>().enabled);
        // Lets the labels settle before they are read.
        Frames(30);
        Assert.Equal(q.coach, Shown);
        // The flag passed to optionsToString is true only for the two pre-flop question types;
        // Options reads one opt label for each option.
        Assert.Equal(q.options.optionsToString(q.potOddsT == Global.Enums.PotOddType.PreFlop2SD || q.potOddsT == Global.Enums.PotOddType.PreFlop2flop), Options(q.options.optionsL.Count));
        return q;
    }

    static string Shown => TextOf("PotOdds/OddsTxt");
    static string Score => TextOf("TopCanvas/Score");
    static string[] Options(int n) => Enumerable.Range(1, n).Select(i => TextOf("PotOdds/opt" + i)).ToArray();
    /// <summary>
    /// FindIndex gives -1 when no option matches, so Wrong returns -1 for a spot where every option
    /// is correct, which Decisive loops on.
    /// </summary>
    static int Right(OdssINfo q) => q.options.optionsL.FindIndex(o => o.correct);
    static int Wrong(OdssINfo q) => q.options.optionsL.FindIndex(o => !o.correct);
    /// <summary>
    /// Counts the enabled renderers among common0 to common4: 3 on the flop, 4 on the turn.
    /// </summary>
    static int BoardCards() => Enumerable.Range(0, 5).Count(i => GameObject.Find("common/common" + i).GetComponent<Renderer>().enabled);

    /// <summary>
    /// Option indexes are zero-based, but the buttons are named opt1 upward.
    /// </summary>
    void Answer(int index) { Do("call opt" + (index + 1) + " BtnClick.OnClick", "frames 2"); }

    /// <summary>
    /// xUnit creates a new instance for each test, so both counts start at 0 in every test.
    /// </summary>
    int asked, points;

    /// <summary>The score line after one more answer, as the quiz counts it.</summary>
    string ScoreAfter(bool right)
    {
        asked++;
        points += right ? 1 : 0;
        // For example, a wrong answer and then a right one give points 1 and asked 2, so the line
        // reads 1:2 and 50 %.
        return points + ":" + asked + "    " + Math.Round(100.0 * points / asked) + " %";
    }

    /// <summary>The next question that has a wrong answer: a call/fold spot too close to call (both answers right) is answered and passed.</summary>
    OdssINfo Decisive(OdssINfo before = null)
    {
        OdssINfo q = Question(before);
        // In a spot with no wrong option, option 0 is scored as right; the second press moves past
        // the verdict before the next question is awaited.
        while (Wrong(q) < 0)
        {
            Answer(0);
            Assert.Equal(ScoreAfter(true), Score);
            Answer(0);
            q = Question(q);
        }
        return q;
    }

    /// <summary>A call/fold verdict, for a right or a wrong answer, names the right play.</summary>
    static void NamesTheRightPlay(OdssINfo q, string verdict)
    {
        // In call/fold spots option 0 is the Call button, so a right index of 0 means calling is
        // correct.
        if (Right(q) == 0)
            Assert.True(verdict.StartsWith("Calling is the correct play") || verdict.Contains("You should call"), verdict);
        else
            Assert.True(verdict.StartsWith("Folding is the correct play") || verdict.StartsWith("Correct Fold!"), verdict);
    }

    [Fact]
    public void HandCombinationsAsksWhoHasTheBetterHand()
    {
        Open("HandCombinations");
        OdssINfo q = Question();
        Assert.Equal("Who has the better hand?", Shown);
        Assert.Equal(new[] { "Hero", "Villain", "Tie" }, Options(3));
        // This question is asked on the flop.
        Assert.Equal(3, BoardCards());

        Answer(Wrong(q));
        Assert.StartsWith("No. ", Shown);
        // After a wrong answer the first button becomes Ok, and the Answer(0) below presses it to
        // reach the next question.
        Assert.Equal("Ok", TextOf("PotOdds/opt1"));
        Assert.Equal("0:1    0 %", Score);

        Answer(0);
        q = Question(q);
        Answer(Right(q));
        Assert.StartsWith("Correct!. ", Shown);
        // The winner field is 1 for the hero, -1 for the villain, and anything else is a tie.
        Assert.Contains(q.winner == 1 ? "You have" : q.winner == -1 ? "He has" : "You both tie", Shown);
        Assert.Equal("1:2    50 %", Score);
    }

    [Fact]
    public void QuizEndsAfterItsCountWithTheFinalScoreAndKeepsTheBest()
    {
        Config.QuizCnt = 1;   // hand combinations asks three times the count
        Open("HandCombinations");
        // A stored best of 50 sits below the 67 this run scores, so the save step below must
        // overwrite it.
        Config.serial.get_level().record[(int)Global.Enums.GameType.HandCombinations].record = 50;
        GameObject opt1 = GameObject.Find("PotOdds/opt1");

        OdssINfo q = null;
        for (int i = 0; i < 3; i++)
        {
            q = Question(q);
            // One wrong answer, then two right ones: 2 of 3 rounds to 67.
            Answer(i == 0 ? Wrong(q) : Right(q));
            Answer(0);
        }
        Assert.Equal("Quize ended. Your final score is 67.", Shown);
        Assert.Equal("2:3    67 %", Score);

        // Pressing Ok on the end message stores the new best and hides the option buttons.
        Answer(0);
        Assert.Equal(67, Config.serial.get_level().record[(int)Global.Enums.GameType.HandCombinations].record);
        Assert.False(opt1.activeInHierarchy);
        Do("call Button1 BtnScript.OnClick");
    }

    [Fact]
    public void PreFlopOddsSDAsksTheShowdownEquity()
    {
        Open("PreFlopOddsSD");
        OdssINfo q = Question();
        Assert.Equal("What is the probability to win a showdown with this hand?", Shown);

        Answer(Wrong(q));
        // The verdict shows the correct option's value rounded to a whole percent.
        Assert.Equal("The right answer is " + Math.Round(q.options.optionsL[Right(q)].val) + "%.", Shown);
        Assert.Equal("0:1    0 %", Score);

        Answer(0);
        q = Question(q);
        Answer(Right(q));
        Assert.Equal("1:2    50 %", Score);
        Question(q);   // a right answer has no verdict: the next question follows
    }

    [Fact]
    public void PreFlopOddsFlopAsksFromTheStoredQuestions()
    {
        Open("PreFlopOddsFlop");
        OdssINfo q = Question();
        Assert.Equal("What is the probability to flop a playabel hand (Top pair+ or 12+ outs) with these two?", Shown);
        var stored = (System.Collections.IList)typeof(PotOdds2GUI).GetField("oil", Hidden).GetValue(QuizOf(Gm));
        // The row deals from the stored list oil, which must be long enough for a whole quiz.
        Assert.True(stored.Count >= Config.QuizCnt - 1, "stat2flop holds fewer questions than a quiz asks");

        Answer(Wrong(q));
        Assert.Equal("The right answer is " + Math.Round(q.options.optionsL[Right(q)].val) + "%.", Shown);
        Assert.Equal("0:1    0 %", Score);

        Answer(0);
        q = Question(q);
        Answer(Right(q));
        Assert.Equal("Correct!", Shown);
        Assert.Equal("1:2    50 %", Score);
    }

    [Fact]
    public void PreFlopRangeAsksCallOrFoldAgainstAShove()
    {
        Open("PreFlopRange");
        // Decisive skips spots where both plays are right, so this question is sure to have a
        // wrong option.
        OdssINfo q = Decisive();
        Assert.StartsWith("You putting your opponent on a ", Shown);
        Assert.Equal(new[] { "Call " + q.toCall, "Fold" }, Options(2));

        Answer(Wrong(q));
        NamesTheRightPlay(q, Shown);
        // Decisive may already have counted passed spots, so the expected line comes from
        // ScoreAfter and is not a fixed string.
        Assert.Equal(ScoreAfter(false), Score);

        Answer(0);
        q = Decisive(q);
        Answer(Right(q));
        NamesTheRightPlay(q, Shown);
        Assert.Equal(ScoreAfter(true), Score);
    }

    [Fact]
    public void FlopPotOddsAsksCallOrFoldOnTheFlop()
    {
        Open("FlopPotOdds");
        OdssINfo q = Decisive();
        Assert.Equal("Your opponent shoves All-In, what will be the correct play?", Shown);
        Assert.Equal(3, BoardCards());

        Answer(Wrong(q));
        NamesTheRightPlay(q, Shown);
        Assert.Equal(ScoreAfter(false), Score);

        Answer(0);
        q = Decisive(q);
        Answer(Right(q));
        Assert.Equal(ScoreAfter(true), Score);
    }

    [Fact]
    public void TurnPotOddsIsLockedAndStopsAfterItsTrialRounds()
    {
        Open("TurnPotOdds");
        // The row is locked, so it opens as a trial.
        Assert.True(Config.TryGame);
        GMscript gm = Gm;
        OdssINfo q = Question();   // a trial deals from the fixed seed 0: both spots are decisive
        Assert.Equal(4, BoardCards());

        Answer(Wrong(q));
        NamesTheRightPlay(q, Shown);
        Assert.Equal("0:1    0 %", Score);

        Answer(0);
        q = Question(q);
        Answer(Right(q));
        Assert.Equal("1:2    50 %", Score);

        Answer(0);
        // Once the trial rounds are used up, the buy prompt loads instead of another question.
        Assert.True(SceneLoaded("buyMsg"));
        Assert.Equal("Get full access! Unlock the training section.", TextOf("BuyRoot/MsgText"));
        Built(gm, q, () => true);   // the next round's worker finishes on its own
    }
}
