using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Action = Global.Enums.Action;

/// <summary>
/// Jobs 8-11, 20 and 21: the engine's tables (Engine2Gui) as the player reaches them from the menu.
/// The deals are those of a build with EngineConfig.RandomSeed off: every run deals the same hands.
/// </summary>
public class EngineGameTests : TableRun
{
    readonly List<XInitTable> tables = new List<XInitTable>();
    readonly List<string> advice = new List<string>();
    static readonly Type EngineConfig = typeof(Config).Assembly.GetType("PokerBot.EngineConfig");

    public EngineGameTests()
    {
        EngineConfig.GetField("RandomSeed").SetValue(null, false);
        EngineConfig.GetField("prvRseed").SetValue(null, false);
    }

    bool CoachButtonShown { get { return Gm.coach.coachBtn.GetComponent<Renderer>().enabled; } }

    /// <summary>The coach's advice on the user's move: its button comes up, a click on it shows the text.</summary>
    string Advice()
    {
        Until(() => CoachButtonShown, 30);
        Do("click cbutton");
        return NextCoach();
    }

    /// <summary>Plays on, making the move at each prompt and tapping past the rest, until done; keeps the hands dealt.</summary>
    void PlayUntil(Func<bool> done, params string[] move)
    {
        Until(() =>
        {
            tables.AddRange(Gm.actionScopy.Concat(Gm.actionS).OfType<XInitTable>().Except(tables));
            if (done())
                return true;
            if (CoachShown)
            {
                advice.Add(NextCoach().Replace("\n", ""));      // the coach wraps its lines
                CloseCoach();
            }
            else if (BetPanelShown)
                Do(move.Length == 0 ? new[] { "call Fold BtnClick.OnClick" } : move);
            else
                Do("tap");
            return false;
        }, 20000);
    }

    [Fact]
    public void ATrainerStepPlaysEngineHandsJudgedByTheCoachesThenTheNextLessonJudgesAgain()
    {
        OpenTab(0);
        Play("Continuation bets");                                  // Unit3: a chapter, then <Trainer> of 3 hands
        ToOptions();
        Raise(6);
        Assert.StartsWith("Right. A small continuation bet", NextCoach());
        Assert.Equal("Score: 2", Score);
        PlayUntil(() => advice.Any(a => a.StartsWith("The button raises")), "call Call BtnClick.OnClick");   // Unit4 begins
        Assert.Equal(3, tables.Count(t => t.chileds.Count == 8));  // the trainer's hands, at the full table
        Assert.Contains("Now play a few hands against the table. The coach judges your moves on every street.", advice);
        Assert.Contains("Limping with T-8o just loses money; fold it.", advice);           // pre-flop
        Assert.Contains("You have nothing and no draw; fold to the bet.", advice);          // flop
        Assert.Contains("Your hand can't even beat a bluff; fold to the river bet.", advice); // river
        Assert.Equal("Score: 0", Score);                           // each advice cost a point

        ToOptions();
        Do("call Call BtnClick.OnClick");                           // the lesson, not the engine, takes the answer
        Assert.StartsWith("Right. You pay 8 to win 19", NextCoach());
        Assert.Equal("Score: 2", Score);
    }

    [Fact]
    public void AfterTheTrainerOfAResumedLessonTheNextLessonStartsAtItsOwnSavedChapter()
    {
        string lesson = Lesson("<options><p_index>0</p_index><option><type>Fall</type></option></options>"
            + "<Trainer><endLevel>1</endLevel><endStreet>FLOP</endStreet></Trainer>");
        int chapter = lesson.IndexOf("<chapter>");
        WithLesson(lesson.Insert(chapter, lesson.Substring(chapter, lesson.IndexOf("</lesson>") - chapter)));   // two such chapters
        OpenTab(0);
        Play("Starting hands");
        ToOptions();
        Do("call Fold BtnClick.OnClick");                           // chapter 1 done, saved: 1
        Do("call Option BtnClick.OnClick", "call Menu BtnClick.OnClick");
        Play("Starting hands");
        ToOptions();
        Do("call Fold BtnClick.OnClick");
        XmlParser unit1 = Gm.getParser();
        PlayUntil(() => Gm.getParser() != unit1);                   // the trainer's hand, then Unit2
        Assert.Same(Gm.getParser().tree.chileds[0].chileds[0], Gm.actionS.First());    // Unit2 has no chapter saved: its first
    }

    [Fact]
    public void ASessionCoachesTheUsersMovesAndPlaysAChapterOfLukeEverySixHands()
    {
        OpenTab(2);
        Play("Seassion");
        ToOptions();
        Assert.Equal("Call", Label("Players/p3/Action"));           // the bots have acted
        Assert.Equal("Fold", Label("Players/p7/Action"));
        Do("call Call BtnClick.OnClick");
        Assert.StartsWith("Limping with T-8o just loses money;", Advice());
        CloseCoach();
        Until(() => Label("Players/p0/Action") == "Call");
        Assert.Equal("44.5$", Label("Players/p0/MoneyLeft"));

        PlayUntil(() => CoachShown);
        Assert.Equal(6, Config.GameRound);
        Assert.StartsWith("You raise ace-jack of diamonds", NextCoach());   // Luke, chapter 1
        ToOptions();
        Raise(10);
        Assert.StartsWith("Right. A medium bet", NextCoach());
        PlayUntil(() => Config.GameRound == 7);                            // engine hands again
        Config.serial.load();
        Assert.Equal(6, Config.serial.get_level().GameRound);
    }

    static int LitSegments { get { return Enumerable.Range(1, 13).Count(i => GameObject.Find("AgrBar/b" + i).GetComponent<SpriteRenderer>().sprite.name != "b1"); } }

    [Fact]
    public void ARecordGameSavesTheMoneyAndStatsAfterEachHandAndLightsTheAggressionBar()
    {
        OpenTab(2);
        Play("RecordGame");
        Assert.False(GameObject.Find("Score").activeSelf);
        Assert.True(GameObject.Find("AgrLvl").activeSelf);
        PlayUntil(() => tables.Count == 2 && BetPanelShown, "call Call BtnClick.OnClick");
        Assert.Empty(advice);                                       // no coach in record games
        Assert.False(CoachButtonShown);
        Config.serial.load();
        Assert.Equal(12.5, Config.serial.get_level().money);        // 45 at the start, called down and lost
        Assert.Equal(12.5, ((XPlayer)tables[1].chileds[0]).p_money);
        Assert.Equal(1, Config.serial.get_statistic().VPIP);

        Assert.Equal(0, LitSegments);
        Do("call AllIn BtnClick.OnClick", "call Bet BtnClick.OnClick", "call Bet BtnClick.OnClick");
        Until(() => Label("Players/p0/Action") == "Raise");
        Assert.Equal(0.125f, GMscript.agrBarVal);                   // an overbet of 25 big blinds: 0.25, half of it shown
        Assert.Equal(2, LitSegments);                               // of 13
    }

    [Fact]
    public void ANitBotCallingATurnBetBeforeItEverWeighedARaiseLetsTheHandPlayOn()
    {
        // Deal 36: seat 2, a nit, has its raises ruled out by the coach on the flop and on the turn,
        // then calls a turn bet; its win chance had not been estimated yet.
        EngineConfig.GetField("SEED").SetValue(null, 36);
        OpenTab(2);
        Play("RecordGame");
        PlayUntil(() => tables.Count == 2);
    }

    /// <summary>Heads-up, seat 0 on the button: seat 1 calls seat 0's pre-flop raise and acts first on the flop.</summary>
    static EngineHand CalledPreFlopRaise()
    {
        EngineHand h = new EngineHand(0.5, 1, 0, 100, 100);
        h.Act(1, Action.Call);
        h.Act(0, Action.Raise, 2);
        h.Act(1, Action.Call);
        h.Dealer.next();                                            // the flop
        return h;
    }

    /// <summary>Runs a private method of a bot's strategy, as its decision does.</summary>
    static object Run(object strategy, string method, params object[] args)
    {
        return strategy.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strategy, args);
    }

    static object PostFlopBot(EngineHand h) { return Activator.CreateInstance(EngineConfig.Assembly.GetType("PokerBot.Strategy.PostFlopStrategy"), h.Dealer, h.Seats[1]); }

    [Fact]
    public void OnAnUnraisedFlopHeadsUpTheBotRaisesByTheTwoPlayerOdds()
    {
        object bot = PostFlopBot(CalledPreFlopRaise());
        bot.GetType().GetField("sr", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bot, new PokerBot.Strategy.PFEStatisticResult { win = 0.8 });
        Assert.Equal(0.2, Run(bot, "R_flopUnRaised", 0));        // strong, acting before the pre-flop raiser
    }

    [Fact]
    public void ABotCallingATurnBetWeighsTheTurnNotItsFlopEstimate()
    {
        EngineHand h = CalledPreFlopRaise();
        object bot = PostFlopBot(h);
        Run(bot, "raiseFactor", EngineHand.Cards("Ah Ad Ac As Kd"), false);   // four aces on the flop
        h.Act(1, Action.Check);
        h.Act(0, Action.Check);
        h.Act(1, Action.Check);
        h.Act(0, Action.Raise, 5);
        // Its raise ruled out, it calls 5 into 11 with seven high on a four-spade board: seldom.
        Assert.Equal(0.1, Run(bot, "callFactor", 5 / 11.0, EngineHand.Cards("7c 2d As Ks Qs Js")));
    }

    [Fact]
    public void AHeadsUpBotActingFirstAfterTheFlopPlaysOutOfPosition()
    {
        EngineHand h = CalledPreFlopRaise();
        object bot = Activator.CreateInstance(EngineConfig.Assembly.GetType("Assets.engine.Strategy.HeadsUp.HeadsUpPostFlopStrategy"), h.Dealer, new Assets.engine.Strategy.HeadsUp.HeadsUP_StrategyPlayer(1, h.Dealer));
        Run(bot, "init", EngineHand.Cards("7c 2d Ah Kd 5s"));
        Assert.False((bool)bot.GetType().GetField("position", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bot));
    }

    [Fact]
    public void HeadsUpDoublesTheBlindsUntilOneSideIsBrokeThenSavesTheResultAndOffersAnotherMatch()
    {
        Config.HeadsUpsStartMoney = 10;
        Config.HeadsUpRaiseBlinds = 2;
        OpenTab(2);
        Play("HeadsUp");
        ToOptions();
        Assert.Equal(" You 0 : 0", Score);
        Assert.False(GameObject.Find("Players/p2").activeSelf);
        PlayUntil(() => Script<HaedsUpMsg>() != null);              // folding each time it is asked
        Assert.Equal(8, tables.Count);
        for (int i = 0; i < tables.Count; i++)                      // 0.25/0.5 doubled every second hand
        {
            XPlayer[] seats = tables[i].chileds.Cast<XPlayer>().ToArray();
            Assert.Equal(2, seats.Length);
            Assert.Equal(20, seats.Sum(p => p.p_money));
            Assert.Equal((0.25, 0.5), (tables[i].smallBlind / (1 << i / 2), tables[i].bigBlind / (1 << i / 2)));
        }
        Assert.Equal("You Lose :(", TextOf("Root/Head"));
        Config.serial.load();
        Assert.Equal((0, 1), (Config.serial.get_level().HeadsUpScoreWins, Config.serial.get_level().HeadsUpScoreLose));

        Do("call Root HaedsUpMsg.onClick yes");
        tables.Clear();
        ToOptions();
        Assert.Equal(" You 0 : 1", Score);
        Assert.Equal("9.75$", Label("Players/p0/MoneyLeft"));      // a new match: 10 less the small blind
        PlayUntil(() => Script<HaedsUpMsg>() != null, "call Call BtnClick.OnClick");
        Do("call Root HaedsUpMsg.onClick no", "frames 3");
        Assert.True(MenuShown);
    }
}
