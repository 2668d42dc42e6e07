/*
 * Keeps the player's saved progress and purchases in two local files written with BinaryFormatter.
 * A nested Wraper bundles statistics, level data, settings and the feedback record into one object
 * graph stored at Config.InfoPath. Purchases stores its list of item ids separately at
 * Config.LockPath, either plainly or through a DES stream. Constructing SerialData reads the
 * purchases file at once, but the Wraper keeps its defaults until load() is called, and save()
 * writes only the Wraper. The getters hand out the live Wraper members, so changes made through
 * them are written on the next save().
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class SerialData
{
    /// <summary>
    /// Filled in the constructor from the purchases file and replaced by clearAll.
    /// </summary>
    private Purchases purch;
    /// <summary>
    /// Starts with every member initialised, so the getters return usable objects before load()
    /// runs or when the data file cannot be read.
    /// </summary>
    private Wraper wraper = new Wraper();

    public SerialData()
    {
        purch = new Purchases();
        purch.derilize();
    }

    public Purchases get_purchases()
    {
        return purch;
    }

    /// <summary>
    /// Each getter returns the member of the current Wraper. After load() or clearAll replaces the
    /// Wraper, references taken earlier still point at the old objects.
    /// </summary>
    public Statistic get_statistic()
    {
        return wraper.statistic;
    }

    public LeveL get_level()
    {
        return wraper.level;
    }

	public Settings get_settings()
	{
        return wraper.settings;
	}

    public LastFeedBack get_LastFeedBack()
    {
        return wraper.lastFB;
    }

    /// <summary>
    /// Reads through the level record, whose userName starts as Config.default_username.
    /// </summary>
    public String get_userName()
    {
        return get_level().userName;
    }

    [Serializable]
    private class Wraper
    {
        public Statistic statistic = new Statistic();
        public LeveL level = new LeveL();
        public Settings settings = new Settings();
        public LastFeedBack lastFB = new LastFeedBack();
    }

    [Serializable]
    public class LastFeedBack
    {
        public DateTime lastFB;
        public int cnt;
    }

    [Serializable]
    public class Statistic
    {
        public double HANDS;
        public double VPIP;
        public double PFR;
        public double WTSD;
        public double WMSD;
        public double LMSD;
        public double PF3BET;
        public double AFq;
        public double AttemptToStealLP;
        public double BBP100;
        public double SEE_FLOP;
        public float BALANCE;
        public float agrBarVal;
    }

    [Serializable]
    public class Settings
    {
        public bool soundOn = true;
        public bool couchOn = true;
        public string version = "0";
    }

    [Serializable]
    public class xmlChapterSerial
    {

        public xmlChapterSerial(string xmlName, int chapterIndex)
        {
            this.xmlName = xmlName;
            this.chapterIndex = chapterIndex;
        }
        public string xmlName;
        public int chapterIndex;
    }

    [Serializable]
    public class LeveL
    {
        /// <summary>
        /// Creates nine Record entries, one per index 0 to 8, each tagged with the GameType whose
        /// underlying value equals its index, so record[3].gameType is (GameType)3. xmlFiles is
        /// left null here.
        /// </summary>
        public LeveL()
        {
            int cnt = 9;

            record = new Record[cnt];
            for (int i = 0; i < cnt; i++)
            {
                record[i] = new Record(i);
            }
        }

        [Serializable]
        public class Record
        {
            public Record(int gt)
            {
                // The int is cast straight to the enum, so an index with no named member still
                // yields an unnamed enum value.
                gameType = (Global.Enums.GameType)gt;
            }
            public double record;
            public Global.Enums.GameType gameType;
        }

        public string userName = Config.default_username;
        public int GameRound;
        public int SessionScore;
        public int XmlScore;
        public int HeadsUpScoreWins;
        public int HeadsUpScoreLose;
        public double money;
        public Record[] record;
        public List<xmlChapterSerial> xmlFiles;
    }

    /// <summary>
    /// Both public entry points delegate to private methods that catch and print every exception,
    /// so callers get no error signal.
    /// </summary>
    public void save()
    {
        serilize();
    }

    public void load()
    {
        derilize();
    }

    private void serilize()
    {
        try
        {
            // FileMode.Create replaces any existing file, and FileShare.None keeps other handles
            // off it while writing. The using declaration disposes the stream when the try block
            // ends.
            System.Runtime.Serialization.IFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using System.IO.Stream stream = new System.IO.FileStream(Config.InfoPath,
                                      System.IO.FileMode.Create,
                                      System.IO.FileAccess.Write, System.IO.FileShare.None);
            // Only the Wraper graph is written here; Purchases has its own file and methods.
            formatter.Serialize(stream, wraper);
            stream.Close();
        }
        catch (Exception e)
        {
            GMscript.print("Serilizer can't save data: " + e);
        }
    }

    private void derilize()
    {
        try
        {
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using Stream stream = new FileStream(Config.InfoPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            // On success the whole Wraper is replaced, so objects obtained from the getters
            // beforehand are detached from later saves.
            wraper = (Wraper)formatter.Deserialize(stream);
            stream.Close();
            stream.Dispose();
            // Any member that comes back null is replaced with a fresh default, so after a
            // successful load the getters return non-null objects.
            if (wraper.statistic == null)
            {
                wraper.statistic = new Statistic();
            }
            if(wraper.lastFB==null)
            {
                wraper.lastFB = new LastFeedBack();
            }
            if(wraper.level == null)
            {
                wraper.level = new LeveL();
            }
            if (wraper.settings == null)
            {
                wraper.settings = new Settings();
            }

        }
        catch (Exception)
        {
            // Any failure, including a missing file, leaves the current Wraper untouched, so
            // callers keep the defaults or previously loaded data. The exception itself is not
            // printed.
            GMscript.print("derilize data file not founded");
        }
    }

    public void clearAll()
    {
        // Resets both objects in memory. Only the Wraper file is rewritten by save().
        wraper = new Wraper();
        purch = new Purchases();
        save();
    }

    [Serializable]
    public class Purchases
    {
        /// <summary>
        /// Ids stored for the purchase record. derilize replaces this list object rather than
        /// merging into it.
        /// </summary>
        public List<string> itemsIds = new List<string>();
        public Purchases()
        {

        }
        /// <summary>
        /// Writes this object unencrypted to Config.LockPath, overwriting the file. Errors are
        /// printed and not rethrown.
        /// </summary>
        public void serilize()
        {
            try
            {
                System.Runtime.Serialization.IFormatter formatter =
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                System.IO.Stream stream = new System.IO.FileStream(Config.LockPath,
                                          System.IO.FileMode.Create,
                                          System.IO.FileAccess.Write, System.IO.FileShare.None);
                formatter.Serialize(stream, this);
                stream.Close();
            }
            catch (Exception e)
            {
                GMscript.print("Purchases Serilizer can't save data: " + e);
            }
        }

        public void derilize()
        {
            try
            {
                IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                Stream stream = new FileStream(Config.LockPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                Purchases deserialdata = (Purchases)formatter.Deserialize(stream);
                // Copies just the id list from the deserialized instance, so this object keeps its
                // identity for anyone holding it. On a missing or unreadable file the exception is
                // printed and itemsIds keeps its previous contents.
                itemsIds = deserialdata.itemsIds;
                stream.Close();
                stream.Dispose();
            }
            catch (Exception e)
            {
                GMscript.print("Purchases derilize " + e);
            }
        }

        public bool saveEnc()
        {
            // Key and IV come from the same Config.key, shuffled with two seeds: the string's hash
            // code and that hash divided by 7. DES takes an 8-byte key and an 8-byte IV, and
            // Shuffle keeps the length, so Config.key must be eight ASCII characters long. loadEnc
            // derives the pair the same way.
            byte[]
                  key = System.Text.Encoding.ASCII.GetBytes(Shuffle(Config.key, Config.key.GetHashCode())),
                  IV = System.Text.Encoding.ASCII.GetBytes(Shuffle(Config.key, Config.key.GetHashCode() / 7));


            String filename = Config.LockPath;
            System.Security.Cryptography.DESCryptoServiceProvider cryptic = new System.Security.Cryptography.DESCryptoServiceProvider();

            // FileMode.Create truncates whatever is at LockPath. The plain and encrypted formats
            // share that path, so each overwrites the other.
            using (FileStream fileStrm = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {

                using (System.Security.Cryptography.CryptoStream cryptoStrm =
                    new System.Security.Cryptography.CryptoStream(fileStrm, cryptic.CreateEncryptor(key, IV),
                                                           System.Security.Cryptography.CryptoStreamMode.Write))
                {

                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                    // Only Serialize is guarded; opening the file or building the encryptor can
                    // still throw to the caller. Returning from inside the usings still disposes
                    // the CryptoStream, which writes the final padded block before the file
                    // closes.
                    try
                    {
                        formatter.Serialize(cryptoStrm, this);
                        return true;
                    }
                    catch
                    {
                        GMscript.print("Can't save Purchases");
                        return false;
                    }
                }
            }

        }

        public bool loadEnc()
        {

            byte[]
                  key = System.Text.Encoding.ASCII.GetBytes(Shuffle(Config.key, Config.key.GetHashCode())),
                  IV = System.Text.Encoding.ASCII.GetBytes(Shuffle(Config.key, Config.key.GetHashCode() / 7));

            String filename = Config.LockPath;
            System.Security.Cryptography.DESCryptoServiceProvider cryptic = new System.Security.Cryptography.DESCryptoServiceProvider();
            try
            {
                // A missing file, a wrong key, bad padding, or a file written by the plain
                // serilize all land in the catch, and the method returns false.
                using (FileStream fileStrm = new FileStream(filename,
                                                      FileMode.Open, FileAccess.Read))
                {
                    using (System.Security.Cryptography.CryptoStream cryptoStrm =
                        new System.Security.Cryptography.CryptoStream(fileStrm,
                            cryptic.CreateDecryptor(key, IV),
                            System.Security.Cryptography.CryptoStreamMode.Read))
                    {

                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();



                        Purchases deserialdata = (Purchases)formatter.Deserialize(cryptoStrm);


                    }
                }

            }
            catch (Exception e)
            {
                GMscript.print("Can't load Purchases " + e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Produces a fixed reordering of str for a given seed. Each character is paired with the
        /// next value from a seeded System.Random, and SortedList orders the pairs by that value.
        /// For example, if "abc" drew 50, 10 and 30, the result is "bca". The output has the same
        /// length and characters as the input.
        /// </summary>
        public string Shuffle(String str, int seed)
        {
            System.Random rnd = new System.Random(seed);
            SortedList<int, Char> sortedList = new SortedList<int, char>();
            foreach (Char c in str)
            {
                sortedList.Add(rnd.Next(), c);
            }
            return new string(sortedList.Values.ToArray());
        }
    }

}
