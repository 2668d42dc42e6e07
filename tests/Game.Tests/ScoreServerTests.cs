using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The stand-in score server (stubs/ScoreServer) in its own process on 127.0.0.1:11001, the port
/// Client.cs uses; what it prints is kept.
/// </summary>
sealed class ScoreServerProcess : IDisposable
{
    readonly Process process;
    readonly List<string> lines = new List<string>();

    public ScoreServerProcess()
    {
        // This assembly runs from tests/Game.Tests/bin/<configuration>/<framework>/.
        DirectoryInfo bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        string root = bin.Parent.Parent.Parent.Parent.Parent.FullName;
        string dll = Path.Combine(root, "stubs", "ScoreServer", "bin", bin.Parent.Name, bin.Name, "ScoreServer.dll");
        ProcessStartInfo psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
        psi.ArgumentList.Add(dll);
        psi.RedirectStandardOutput = true;
        psi.RedirectStandardError = true;
        process = Process.Start(psi);
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        if (Wait("listening on 127.0.0.1:11001") == null)
        {
            Dispose();
            throw new InvalidOperationException("score server did not start: " + string.Join("\n", Lines()));
        }
    }

    public List<string> Lines()
    {
        lock (lines)
            return lines.ToList();
    }

    /// <summary>The first printed line holding text, waiting up to 5 s; null if none came.</summary>
    public string Wait(string text)
    {
        return Until(() => Lines().FirstOrDefault(l => l.Contains(text)));
    }

    public static T Until<T>(Func<T> get) where T : class
    {
        for (int i = 0; i < 500; i++)
        {
            T t = get();
            if (t != null)
                return t;
            Thread.Sleep(10);
        }
        return null;
    }

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit();
        process.Dispose();
    }
}

/// <summary>
/// Jobs 26, 27 and the upload of job 10: the game's Client against the score server, started by each
/// test, through the menu, the record and feedback scenes and a record game.
/// </summary>
public class ScoreServerTests : GameRun
{
    /// <summary>Starts the game and lets the client's connect thread finish before the menu opens.</summary>
    void StartConnected()
    {
        Player.Start(Dir);
        Assert.NotNull(ScoreServerProcess.Until(() => Config.client.serverOk ? "ok" : null));
        Frames(5);
    }

    static bool Shown(string path) { return GameObject.Find(path).activeInHierarchy; }

    // GameObject.Find makes an object it does not find, so absence is checked on the engine's list.
    static bool Exists(string name) { return Engine.ObjectsOf(null).Any(g => g.name == name); }

    [Fact]
    public void MenuShowsRecordAndFeedbackOnlyWhenConnected()
    {
        Start();
        LoginAs("Alice");
        Assert.False(Shown("root/Record"));
        Assert.False(Shown("root/FeedbackBtn"));

        using (new ScoreServerProcess())
        {
            StartConnected();
            Assert.True(SceneLoaded("menu"));
            Assert.True(Shown("root/Record"));
            Assert.True(Shown("root/FeedbackBtn"));
        }
    }

    [Fact]
    public void LeaderboardShowsTheAllTimeAndWeeklyBoards()
    {
        using (ScoreServerProcess server = new ScoreServerProcess())
        {
            // Two other installs have sent their records.
            RecordsOfOthers(30, 12);

            StartConnected();
            LoginAs("Alice");
            Do("call Record IMSmenuScript.recordClick", "frames 1");
            Assert.NotNull(ScoreServerProcess.Until(() => Script<RecordScript>().CurWeakLog != "" ? "ok" : null));
            Frames(2);
            Assert.Equal("P30\nP12\n", TextOf("RecordRoot/Name"));
            Assert.Equal("30\n12\n", TextOf("RecordRoot/Value"));

            Do("call Weekly RecordButton.OnClick Weekly");
            Assert.Equal("P30\nP12\n", TextOf("RecordRoot/Name"));
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd") + "\n", TextOf("RecordRoot/Date"));

            Do("call exit RecordButton.OnClick exit");
            Assert.False(Exists("RecordRoot"));
            Assert.True(Shown("root"));
        }
    }

    [Fact]
    public void LeaderboardReadsTheServersDecimalMinimumUnderACommaLocale()
    {
        using (new ScoreServerProcess())
        {
            // A full board of 19 rows, the lowest 40.5.
            RecordsOfOthers(Enumerable.Range(41, 18).Select(v => (double)v).Append(40.5).ToArray());

            StartConnected();
            LoginAs("Alice");
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                Do("call Record IMSmenuScript.recordClick", "frames 1");
                Assert.NotNull(ScoreServerProcess.Until(() => Config.ServerMinRecord != 0 ? "ok" : null));
                Assert.Equal(40.5, Config.ServerMinRecord);
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }
    }

    [Fact]
    public void RequestAfterTheClientIsTerminatedGetsAnEmptyReply()
    {
        // A quit (OnApplicationQuit) sets terminated while a request is still to come.
        Config.LoopBack = true;
        Client client = new Client();
        client.terminated = true;
        client.ConnectToServer();
        Assert.False(client.serverOk);
        Assert.Equal(string.Empty, client.SendRequestCheckMinRecord());
    }

    [Fact]
    public void FeedbackWithTwoFieldsIsSentCountedAndThankedWithOneNot()
    {
        using (ScoreServerProcess server = new ScoreServerProcess())
        {
            StartConnected();
            LoginAs("Alice");

            Do("call FeedbackBtn IMSmenuScript.FBclicked", "type Input1 only one", "call Root Feedback.OnClick");
            Assert.False(Exists("Root"));
            Assert.Equal(0, Config.serial.get_LastFeedBack().cnt);

            Do("call FeedbackBtn IMSmenuScript.FBclicked", "type Input1 Great & fun", "type Input4 more quizzes",
                "call Root Feedback.OnClick");
            Assert.True(GameObject.Find("ThankYou").GetComponent<MeshRenderer>().enabled);
            Assert.Equal("Feedback 1: Great _ fun&Input2    &Input3    &Input4    more quizzes&Input5    &",
                server.Wait("Feedback "));
            Assert.Equal(1, Config.serial.get_LastFeedBack().cnt);

            Do("frames 50");
            Assert.False(Exists("Root"));
            Assert.True(Shown("root"));
            Start();
            Assert.Equal(1, Config.serial.get_LastFeedBack().cnt);
        }
    }

    /// <summary>
    /// Alice, whose saved statistics hold 99 finished record hands and 15$ won, plays the record
    /// game, folding each time it is her move until hand 101 is dealt, then waits until done: her
    /// first hand is the 100th.
    /// </summary>
    void PlayRecordGame(Func<bool> done)
    {
        Config.serial.get_statistic().HANDS = 99;
        Config.serial.get_statistic().BALANCE = 15;
        Config.serial.save();
        Do("call Button2 BtnScript.OnClick", "call RecordGame ChapterButton.OnClick");
        BtnClick fold = GameObject.Find("BetCanvas/Fold").GetComponent<BtnClick>();
        for (int i = 0; i < 2000 && !done() && Config.userStat.get_HANDS() < 101; i++)
            Do(fold.visible() ? "call Fold BtnClick.OnClick" : "tap", "frames 3");
        Assert.NotNull(ScoreServerProcess.Until(() => { Do("tap", "frames 3"); return done() ? "done" : null; }));
        // Hand 101 waits for her move; only a hand that ends without asking her (a walk in her big
        // blind) deals the next.
        Assert.InRange(Config.userStat.get_HANDS(), 101, 102);
    }

    static void RecordsOfOthers(params double[] values)
    {
        Config.LoopBack = true;
        Client other = new Client();
        other.ConnectToServer();
        foreach (double v in values)
            other.SendRequestNewEntery("key-" + v, "P" + v, v.ToString(CultureInfo.InvariantCulture));
        other.Disconnect();
    }

    [Fact]
    public void RecordGameSendsItsBBPer100EveryHundredHandsUnderTheInstallKey()
    {
        using (ScoreServerProcess server = new ScoreServerProcess())
        {
            StartConnected();
            LoginAs("Alice");
            PlayRecordGame(() => server.Lines().Any(l => l.StartsWith("Entry ")));
            string key = File.ReadAllText(Path.Combine(Config.FILES_PATH, "uk.m"));
            string entry = Assert.Single(server.Lines(), l => l.StartsWith("Entry "));
            Assert.StartsWith("Entry " + key + " Alice ", entry);
            // 15$ over 100 hands at 0.5$ a big blind, less what folding cost: 30 BB/100.
            string sent = entry.Substring(entry.LastIndexOf(' ') + 1);
            Assert.Equal("30", sent);

            Do("call OptionCanvas/Menu BtnClick.OnClick", "call Record IMSmenuScript.recordClick");
            Assert.NotNull(ScoreServerProcess.Until(() => Script<RecordScript>().CurWeakLog != "" ? "ok" : null));
            Frames(2);
            Assert.Equal("Alice\n", TextOf("RecordRoot/Name"));
            Assert.Equal("30\n", TextOf("RecordRoot/Value"));
        }
    }

    [Fact]
    public void RecordGameSendsNothingBelowTheServersMinimum()
    {
        using (ScoreServerProcess server = new ScoreServerProcess())
        {
            // A full board of 19 rows, the lowest 40.5.
            RecordsOfOthers(Enumerable.Range(41, 18).Select(v => (double)v).Append(40.5).ToArray());
            StartConnected();
            LoginAs("Alice");
            // The start of hand 101 asks the server for its minimum, and sends nothing; the minimum
            // reads the same under a comma-decimal culture.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                PlayRecordGame(() => Config.ServerMinRecord == 40.5);
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
            Frames(30);
            Client other = new Client();
            other.ConnectToServer();
            Assert.DoesNotContain("Alice", other.SendRequestCheckRecord(true));
            other.Disconnect();
        }
    }
}
