/*
 * Stress test for the server's record list. Table keeps a local model: up to 19 rows sorted by
 * value, highest first, with one row per key holding that key's best value. test sends random
 * entries through Client and updates the model in step. After each entry it compares the server's
 * CheckRecord(false) reply with the model and stops at the first mismatch. Values are drawn below
 * the minimum, between minimum and maximum, or above the maximum, to exercise both rejection and
 * eviction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using PokerBot;

public class ServerTest
{
    public bool terminated = false;
    int TestLen = 10000;
    List<Client> clientList = new List<Client>();
    class Table
    {
        int min;
        List<Row> DB = new List<Row>();
        /// <summary>
        /// CompareTo compares other to this, so Sort orders rows by value from high to low, and 5
        /// sorts before 3.
        /// </summary>
        class Row : IComparable<Row>
        {
            public int val;
            public string key;
            public string name;
            public Row(string key, string name, int val)
            {
                this.val = val;
                this.name = name;
                this.key = key;
            }

            public int CompareTo(Row other)
            {
                return other.val.CompareTo(val);
            }
        }
        int maxSize = 19;
        public Table()
        {
        }

        /// <summary>
        /// A known key only ever raises its value. A new key is added when there is room or when it
        /// beats the current lowest row, which is then evicted. For a full table with min 10, a
        /// value of 12 evicts the last row, while 10 is ignored because a tie does not beat the
        /// minimum.
        /// </summary>
        public void insert(string key, string name, int val)
        {
            int ind = keyIndex(key);
            if (ind >= 0)
            {
                if (val > DB[ind].val)
                {
                    DB[ind].val = val;
                }
                DB.Sort();
            }
            else if (DB.Count < maxSize || val > get_min())
            {
                if (DB.Count >= maxSize)
                    DB.RemoveAt(DB.Count - 1);
                DB.Add(new Row(key, name, val));
                DB.Sort();
            }
        }
        public int get_min()
        {
            // Reads the last row, so an empty table throws ArgumentOutOfRangeException.
            return DB[DB.Count - 1].val;
        }
        public int get_max()
        {
            return DB[0].val;
        }

        /// <summary>
        /// Each non-empty reply line must have at least three comma-separated fields; field 1 is
        /// the name and field 2 is the value, and anything else fails as error 1.
        /// </summary>
        public bool compare(string source)
        {
            List<string> NameList = new List<string>();
            List<int> valList = new List<int>();
            var lines = source.Split('\n');
            foreach (var line in lines)
            {
                if (line == string.Empty)
                    continue;
                try
                {
                    var fields = line.Split(',');
                    NameList.Add(fields[1]);
                    valList.Add(Convert.ToInt32(fields[2]));
                }
                catch
                {
                    GMscript.print("Test Error 1");
                    return false;
                }
            }
            if (NameList.Count != DB.Count)
            {
                GMscript.print("Test Error 2");
                return false;
            }



            // A row fails when its value differs from the model; a row whose name differs but
            // whose value matches passes.
            for (int i = 0; i < DB.Count; i++)
            {
                if (DB[i].name != NameList[i] && DB[i].val != valList[i])
                {
                    GMscript.print("Test Error 3");
                    return false;
                }
                if (DB[i].val != valList[i])
                {
                    GMscript.print("Test Error 4");
                    return false;
                }
            }
            return true;
        }
        int keyIndex(string key)
        {
            int ind = 0;
            foreach (var r in DB)
            {
                if (r.key == key)
                    return ind;
                ind++;
            }
            return -1;
        }
    }

    int numOfclients = 1;
    /// <summary>
    /// Shared engine random source, used both for names and for value ranges.
    /// </summary>
    System.Random rnd = EngineConfig.oneTimeRandom;
    public ServerTest()
    {
    }

    public void test()
    {
        for (int i = 0; i < numOfclients; i++)
        {
            clientList.Add(new Client());
            test(clientList[i]);
        }
    }

    void test(Client client)
    {
        client.ConnectToServer();
        List<string> NameList = new List<string>();
        List<int> valList = new List<int>();
        Table tbl = new Table();
        client.ConnectToServer();

        // Runs once and inserts a row with value 0, so get_min and get_max have a row to read
        // before the main loop.
        for (int i = 0; i < 1; i++)
        {

            string Name = RandomString(5, rnd);
            NameList.Add(Name);
            string Id = Name + Name;
            client.SendRequestNewEntery(Id, Name, i.ToString());
            tbl.insert(Id, Name, i);
            string str = client.SendRequestCheckRecord(false);
            if (!tbl.compare(str))
            {
                return;
            }

        }

        for (int i = 0; i < TestLen; i++)
        {
            int ID = rnd.Next(0, NameList.Count);
            int min = tbl.get_min();
            int max = tbl.get_max();
            int val = rnd.Next(0, 3);
            int num = 0;
            switch (val)
            {
                case 0:
                    // Random.Next upper bounds are exclusive, and Next(a, a) returns a. With min 3
                    // and max 20, case 0 gives 0–2, case 1 gives 3–19 and case 2 gives 20–29.
                    num = rnd.Next(0, min);
                    break;
                case 1:
                    num = rnd.Next(min, max);
                    break;
                case 2:
                    num = rnd.Next(max, max + 10);
                    break;
            }
            val = rnd.Next(0, 2);
            // Half the time an earlier name is reused, so its id repeats and the update path of
            // insert is tested. Only the name from the seeding loop is in NameList.
            string Name = val == 0 ? NameList[ID] : RandomString(5, rnd);
            string Id = Name + Name;
            client.SendRequestNewEntery(Id, Name, num.ToString());
            tbl.insert(Id, Name, num);
            string str = client.SendRequestCheckRecord(false);
            if (!tbl.compare(str))
            {
                return;
            }

        }
    }

    string RandomString(int size, System.Random random)
    {
        StringBuilder builder = new StringBuilder();
        char ch;
        for (int i = 0; i < size; i++)
        {
            // Floor of 65 plus 26 times a value in [0, 1) gives codes 65–90, which are the letters
            // 'A' to 'Z'.
            ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
            builder.Append(ch);
        }
        return builder.ToString();
    }
}
