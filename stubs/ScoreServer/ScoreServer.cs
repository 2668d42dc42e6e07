// Stand-in for the game's high-score server: the far end of src/Client.cs, which the project does not
// have. Listens on 127.0.0.1:11001 (or --port N) and keeps everything in memory: the all-time and the
// weekly board as src/ServerTest.cs's Table models them, and the feedback it receives.
//
// Wire format (ASCII, no length prefix; every reply ends in "<EOL>"):
//   "authentication"  -> "<pass>\n<base64 DES(word)>\n<serverWord>\n"  (Client.authorization)
//   "<pass>\n<word+1>\n<serverWord>\n" + one of
//     "NewEntery\n<id>\n<name>\n<value>\n"             -> "<all-time rank>\n<weekly rank>\n" (0 = not on it)
//     "CheckRecord\nallTimeRecord\n" / "curWeakRecord\n" -> "<date>,<name>,<value>\n" per row, best first
//     "MinRecord\n"                                     -> "<lowest score that gets onto a board>\n"
//     "Feedback\n<text>"                                -> "<feedbacks received so far>\n"
//     "NeedUpdate\n<version>"                           -> "False"
//     "FactchLatest\n<file name>"                       -> ""
//   "exit" -> no reply; the connection is closed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

class ScoreServer
{
    const string EOL = "<EOL>";
    const int MaxRows = 19;  // ServerTest.cs:39

    class Row
    {
        public string id;
        public string name;
        public string date;
        public double val;
    }

    static readonly object gate = new object();
    static List<Row> allTime = new List<Row>();
    static List<Row> week = new List<Row>();
    static int weekKey;  // ISO year * 100 + ISO week of the rows in week
    static List<string> feedback = new List<string>();
    // Every handshake given out: pass -> { clientWord, serverWord }. They stay valid after the
    // connection ends, because Client.cs builds a request's prefix before SendString reconnects
    // (Client.cs:126-131, 209-210), so the first request on a new connection carries the old words.
    static Dictionary<string, string[]> sessions = new Dictionary<string, string[]>();

    static int Main(string[] args)
    {
        int port = 11001;
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--port")
                port = int.Parse(args[i + 1]);

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; listener.Stop(); };
        Console.WriteLine("Score server listening on 127.0.0.1:" + port);
        while (true)
        {
            Socket socket;
            try
            {
                socket = listener.AcceptSocket();
            }
            catch (SocketException)
            {
                break;
            }
            catch (ObjectDisposedException)
            {
                break;
            }
            Thread t = new Thread(() => Serve(socket));
            t.IsBackground = true;
            t.Start();
        }
        Console.WriteLine("Score server stopped");
        return 0;
    }

    static void Serve(Socket socket)
    {
        byte[] buffer = new byte[16384];
        try
        {
            while (true)
            {
                string request = ReadRequest(socket, buffer);
                if (request == null || request == "exit")
                    break;
                byte[] reply = Encoding.ASCII.GetBytes(Handle(request) + EOL);
                socket.Send(reply);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Connection dropped: " + e.Message);
        }
        finally
        {
            socket.Close();
        }
    }

    // A request is one Send of the client, with no length prefix: read until it is complete, or,
    // for the requests whose last field has no end (Feedback, NeedUpdate, FactchLatest), until the
    // client has sent nothing for 50 ms. The client waits 500 ms for a reply (Client.cs:45).
    static string ReadRequest(Socket socket, byte[] buffer)
    {
        string text = string.Empty;
        do
        {
            int received = socket.Receive(buffer);
            if (received == 0)
                return text == string.Empty ? null : text;
            text += Encoding.ASCII.GetString(buffer, 0, received);
        } while (!Complete(text) && socket.Poll(50000, SelectMode.SelectRead));
        return text;
    }

    static bool Complete(string text)
    {
        if (text == "authentication" || text == "exit")
            return true;
        string[] lines = text.Split('\n');
        if (lines.Length < 5)
            return false;
        switch (lines[3])
        {
            case "NewEntery": return lines.Length >= 8;
            case "CheckRecord": return lines.Length >= 6;
            case "MinRecord": return true;
            default: return false;
        }
    }

    static string Handle(string request)
    {
        if (request == "authentication")
            return Handshake();
        string[] lines = request.Split('\n');
        if (lines.Length < 4 || !Authorized(lines[0], lines[1], lines[2]))
        {
            Console.WriteLine("Refused a request without a valid handshake");
            return string.Empty;
        }
        string arg = lines.Length > 4 ? lines[4] : string.Empty;
        string rest = string.Join("\n", lines.Skip(4));
        switch (lines[3])
        {
            case "NewEntery":
                if (lines.Length < 7)
                    return string.Empty;
                Console.WriteLine("Entry " + lines[4] + " " + lines[5] + " " + lines[6]);
                return NewEntry(lines[4], lines[5], lines[6]);
            case "CheckRecord":
                lock (gate)
                {
                    RollWeek();
                    if (arg == "allTimeRecord")
                        return Board(allTime);
                    if (arg == "curWeakRecord")
                        return Board(week);
                }
                return string.Empty;
            case "MinRecord":
                lock (gate)
                {
                    RollWeek();
                    return Format(Math.Min(Threshold(allTime), Threshold(week))) + "\n";
                }
            case "Feedback":
                int count;
                lock (gate)
                {
                    feedback.Add(rest);
                    count = feedback.Count;
                }
                Console.WriteLine("Feedback " + count + ": " + rest.Replace("\r", "").Replace("\n", "\\n"));
                return count + "\n";
            case "NeedUpdate":
                // This stand-in holds no content files, so it has no version newer than the client's.
                return "False";
            case "FactchLatest":
                // No file is held; an empty reply leaves the client's file as it is (RecordScript.updateFiles).
                return string.Empty;
        }
        return string.Empty;
    }

    // The client decrypts the word with Security.decrypt (Client.cs:94): DES with key and IV the ASCII
    // bytes of the pass, the text in UTF-16 (Encoding.Unicode), base64. It sends the word back plus one.
    static string Handshake()
    {
        string pass = Token(8);
        int word = RandomNumberGenerator.GetInt32(0, 1000000000);
        string serverWord = Token(16);
        lock (gate)
            sessions[pass] = new string[] { (word + 1).ToString(), serverWord };

        byte[] key = Encoding.ASCII.GetBytes(pass);
        byte[] input = Encoding.Unicode.GetBytes(word.ToString());
        DES des = DES.Create();
        byte[] output = des.CreateEncryptor(key, key).TransformFinalBlock(input, 0, input.Length);
        return pass + "\n" + Convert.ToBase64String(output) + "\n" + serverWord + "\n";
    }

    static string Token(int length)
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < length; i++)
            sb.Append(chars[RandomNumberGenerator.GetInt32(chars.Length)]);
        return sb.ToString();
    }

    static bool Authorized(string pass, string clientWord, string serverWord)
    {
        string[] words;
        lock (gate)
            return sessions.TryGetValue(pass, out words) && words[0] == clientWord && words[1] == serverWord;
    }

    static string NewEntry(string id, string name, string value)
    {
        double val;
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
            return string.Empty;
        lock (gate)
        {
            RollWeek();
            Insert(allTime, id, name, val);
            Insert(week, id, name, val);
            return Rank(allTime, id) + "\n" + Rank(week, id) + "\n";
        }
    }

    // ServerTest.cs:44-63: one row per id whose score only ever rises; a new id gets in while there
    // is room or when it beats the lowest row, which then drops out. Rows best first.
    static void Insert(List<Row> board, string id, string name, double val)
    {
        Row row = board.Find(r => r.id == id);
        if (row != null)
        {
            if (val > row.val)
            {
                row.val = val;
                row.date = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }
        else if (board.Count < MaxRows || val > board[board.Count - 1].val)
        {
            if (board.Count >= MaxRows)
                board.RemoveAt(board.Count - 1);
            board.Add(new Row { id = id, name = name, val = val, date = DateTime.Now.ToString("yyyy-MM-dd") });
        }
        List<Row> sorted = board.OrderByDescending(r => r.val).ToList();
        board.Clear();
        board.AddRange(sorted);
    }

    static int Rank(List<Row> board, string id)
    {
        return board.FindIndex(r => r.id == id) + 1;
    }

    // The weekly board holds the entries of the current ISO week (Monday to Sunday, local time).
    static void RollWeek()
    {
        DateTime now = DateTime.Now;
        int key = ISOWeek.GetYear(now) * 100 + ISOWeek.GetWeekOfYear(now);
        if (key != weekKey)
        {
            week.Clear();
            weekKey = key;
        }
    }

    static string Board(List<Row> board)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Row r in board)
            sb.Append(r.date + "," + r.name + "," + Format(r.val) + "\n");
        return sb.ToString();
    }

    // The lowest score that still gets onto the board: the last row of a full board. While there is
    // room every score gets on (ServerTest.cs:56); 0 is what the client takes when it knows no
    // minimum (RecordScript.cs:160, GMscript.updateRecordInServer), and it sends only records above 0.
    static double Threshold(List<Row> board)
    {
        return board.Count < MaxRows ? 0 : board[board.Count - 1].val;
    }

    static string Format(double val)
    {
        return val.ToString(CultureInfo.InvariantCulture);
    }
}
