using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using PokerBot.Strategy;
using UnityEngine.Purchasing;


/// <summary>
/// Global settings and shared references for the whole game, filled in by InitConfig and by scripts
/// that register themselves here.
/// </summary>
public static class Config
{
    public static string file;

    //------------ 1 -----------
    // Game type/mode

    /// <summary>
    /// Game type. Currently there are three types:
    /// Xml   - Strategy, prerecored training set
    /// Feedback - Feedback - looking for leaks in player's profile. Almost the same as Xml, game size should be 1/2 only
    /// HU - Heads'Ups - win sessions
    /// Certificate - Lessons - game play allow only X tries combinations to succeed the lesson.
    /// Combination are from file FEE_XXX.XML, e.g. FEE_101.XML for lesson 1.
    /// Lessons are recored ways to play and 1/2 game size only
    /// </summary>
    public static Global.Enums.GameType gameType = Global.Enums.GameType.XML;

    /// <summary>
    /// The blind size. Lessons and Xml are 1/2 type of games.
    /// Sessions and Feedbacks can be 2/5 and 5/10
    /// </summary>
    public static Global.Enums.GameSize gameSize = Global.Enums.GameSize.Small;

    /// <summary>
    /// Player must to try game at least for few rounds (TROUBLE EVERY...). After that he can quit
    /// </summary>
    public static bool TryGame = false;

    /// <summary>
    /// If player had folded before turn, the game continue automatically till call or fold
    /// </summary>
    public static bool ContAfterFold = true;

    //------------ 2 -----------
    // Global scripts

    /// <summary>
    /// Client for communications with server
    /// </summary>
    public static Client client;

    /// <summary>
    /// Entire game logic lives there...
    /// </summary>
    public static GMscript gmScript;

    /// <summary>
    /// Culd me deleted - main screeen. Alll mutual variables are defined by now
    /// </summary>
    public static IMSmenuScript imsMenuScript;

    /// <summary>
    /// Script for preprocessing XML datas
    /// </summary>
    public static XmlMenuParser xmpPtr;

    /// <summary>
    /// Keeps oppenent's profile and statistics information
    /// </summary>
    public static Hands handsPtr;

    //------------ 3 -----------
    /// <summary>
    /// obsolete
    /// </summary>
    public static string Odds2FlopPath = "log/stat2flop";

    public static string Odds2FlopSavePath;

    /// <summary>
    /// Icon image
    /// </summary>
    public static string ProfileImagePath;

    /// <summary>
    /// Path for withes and topology
    /// </summary>
    public static string InfoPath;

    /// <summary>
    /// obsolete
    /// </summary>
    public static string LockPath;

    /// <summary>
    /// All files' directory
    /// </summary>
    public static string FILES_PATH;

    /// <summary>
    /// Menu with all the file's names and their types
    /// </summary>
    public static string MenuPath;

    /// <summary>
    /// Game logs
    /// </summary>
    public static string LogPath;

    //--------------  4 ---------
    /// <summary>
    /// Menu file name
    /// </summary>
    public static string MenuName = "m.dat";

    /// <summary>
    /// obsolete
    /// </summary>
    public static string LOG = string.Empty;

    //--------------  5 ---------
    /// <summary>
    /// Current round
    /// </summary>
    public static int GameRound = 0;

    /// <summary>
    /// Statistics...
    /// </summary>
    public static DateTime expires;

    /// <summary>
    /// Serial ids for updateing records in server...
    /// </summary>
    public static SerialData serial;

    /// <summary>
    /// Player statistics
    /// </summary>
    public static Statistic userStat;

    /// <summary>
    /// Quiz counter
    /// </summary>
    public static int QuizCnt = 20;

    /// <summary>
    /// User magnifing glass -  how accurate the training is?
    /// 1- distribution as the larnet. 0 -distribution strength on other files
    /// 
    /// </summary>
    public static int XmlInGameFactor = 6;
    public static string XmlTrainingFileName = "Luke";

    /// <summary>
    /// Key and key name and hash result for key
    /// </summary>
    public static string keyName;
    public static string key;
    public static string hash;

    /// <summary>
    /// Store object for in app purchasing
    /// </summary>
    public static Store storeA;

    /// <summary>
    /// Flag
    /// </summary>
    public static bool storeInit = false;

    /// <summary>
    /// Attempt to create a version for Israeli players
    /// </summary>
    public static bool Heb = false;

    /// <summary>
    /// Flags - which screen is actually able
    /// </summary>
    public static bool squareScreen;
    public static bool bigScreen;

    /// <summary>
    /// Names for level game and main level 
    /// </summary>
    public static string mainScreenString;
    public static string menuScreenString;

    public static BuyScreen buyScreen;

    public static double ServerMinRecord = 0;

    /// <summary>
    /// Use or not use server (statistics...)
    /// </summary>
    public static bool useServer = true;

    public static bool activeCamMove = true;
    public static bool LoopBack = false;
    public static string ServerIp = "203.0.113.10";
    public static bool useSoomla = false;
    /// <summary>
    /// The default username is seeded from System.Random, so it differs between runs but is not
    /// meant to be hard to guess.
    /// </summary>
    public static string default_username = "Joen" + Ukey.RandomString(5, new System.Random().Next());
    public static bool no_delay = false;
    public static int SessionTryLimit = 10;
    public static int LessonTryLimit = 2;
    public static int HeadsUpsStartMoney = 100;
    public static string generalMessage = string.Empty;

    /// <summary>
    /// Initializes config environment
    /// </summary>
    public static void InitConfig()
    {
        try
        {
            // Height over width above 0.666 (roughly 3:2) counts as a square screen.
            if (Screen.height / (float)Screen.width > 0.666)
                squareScreen = true;

            // Screen.dpi can be 0 on some devices, which makes width and height infinite; such a
            // screen of unknown size does not count as big.
            float width = Screen.width / Screen.dpi;
            float height = Screen.height / Screen.dpi;
            double size = Math.Sqrt(width * width + height * height);

            // Screens with a diagonal of 7 inches or more count as big.
            bigScreen = (Screen.dpi > 0 && size >= 7);

            if (squareScreen)
                menuScreenString = "menu";
            else
                menuScreenString = "menu";

            if (bigScreen && squareScreen)
                mainScreenString = "main";
            else
                mainScreenString = "main";


            // This local FILES_PATH has no trailing slash; Config.FILES_PATH below is the same
            // path with one.
            string FILES_PATH = Application.persistentDataPath + "/ObdeTec";

            Odds2FlopSavePath = FILES_PATH + "/stat2flop.bytes";
            InfoPath = FILES_PATH + "/data.gm";
            LockPath = FILES_PATH + "/hs.gm";
            Config.FILES_PATH = FILES_PATH + "/";
            ProfileImagePath = FILES_PATH + "/pi.bin";

            // The directory must exist before the key file is read or written below.
            Directory.CreateDirectory(Config.FILES_PATH);

            LogPath = FILES_PATH + "/log.txt";
            MenuPath = FILES_PATH + "/" + MenuName;
            keyName = "uk.m";
            Ukey ky = new Ukey();
            // Config.FILES_PATH already ends in '/', so the key path contains a double slash.
            ky.init(Config.FILES_PATH + "/" + keyName);
            key = ky.key;


            // Convert.ToDateTime uses the current culture, so the day and month order depends on
            // the device locale.
            expires = Convert.ToDateTime("01/01/2117");

            serial = new SerialData();
            userStat = new Statistic();
        }
        catch (Exception e)
        {
            // All setup runs in one try block, so a failure stops every later step and leaves the
            // later paths null.
            GMscript.print("Exception at InitConfig.\n" + e.ToString());
        }
    }

    /// <summary>
    /// Flags for activating legacy GUI screen (Backgammon style)
    /// </summary>
    public static bool OldGui = false; 

    /// <summary>
    /// Flags for activating pre-game animations
    /// </summary>
    public static bool playAnim = false;
    public static string animPath = "anim.mp4"; 

    /// <summary>
    /// Number of times that the blinds grow
    /// </summary>
    public static int HeadsUpRaiseBlinds = 10;

    /// <summary>
    /// Use in player's profile resume - didn't filled any info so far
    /// </summary>
    public static bool restoreP = false;

    public static string SubjectName = string.Empty;

    public static bool FbEvent = true;
}
