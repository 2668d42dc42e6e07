/*
 * Synchronous TCP client on port 11001 that talks either to loopback or to Config.ServerIp.
 * ConnectToServer opens one shared socket and runs a handshake. The handshake sends
 * "authentication" and expects three non-empty lines: a pass, an encrypted number and a server
 * word. The number is decrypted with the pass and incremented. Every later request prepends those
 * three lines, adds a command name and its arguments, and is sent as ASCII. The reply is then read
 * until it ends with "<EOL>". SendString reconnects and re-runs the handshake whenever the socket
 * is not connected.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net;
using System;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
 
public class Client
{
    /// <summary>
    /// One socket serves all requests; each ConnectToServer closes it and creates a new one.
    /// </summary>
    private Socket _clientSocket;
    /// <summary>
    /// Size of a single Receive; longer replies still arrive because ReceiveResponse loops.
    /// </summary>
    private const int _BUFFER_SIZE = 16384;
    private const int _PORT = 11001;
    string serverIp;
    bool LoopBack;
    /// <summary>
    /// The three handshake values stay empty until authorization succeeds, and every request sends
    /// them back as its first three lines.
    /// </summary>
    string myPass = string.Empty;
    string clientWord = string.Empty;
    string serverWord = string.Empty;

    /// <summary>
    /// Set from outside to stop the connect loop.
    /// </summary>
    public bool terminated = false;
    Security sec = new Security();
    public bool serverOk = false;


    public Client()
    {
        LoopBack = Config.LoopBack;
        serverIp = Config.ServerIp;
    }



    public void ConnectToServer()
    {
        // Cleared first so a failed reconnect leaves serverOk false.
        serverOk = false;
        if (_clientSocket != null)
            _clientSocket.Close();
        _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        int attempts = 0;
        // A Receive waiting longer than 500 ms throws a SocketException, which ReceiveResponse
        // turns into an empty reply.
        _clientSocket.ReceiveTimeout = 500;
        while (!_clientSocket.Connected && !terminated)
        {
            try
            {
                attempts++;
                Console.WriteLine("Connection attempt " + attempts);
                if(LoopBack)
                    _clientSocket.Connect(IPAddress.Loopback, _PORT);
                else
                    _clientSocket.Connect(IPAddress.Parse(serverIp), _PORT);
            }
            catch (SocketException e)
            {
                GMscript.print(e.ToString());
                if (attempts > 0)
                    return;
            }
        }
        // With terminated set the loop may end unconnected; authorization's SendString would then
        // call this method again without end.
        if (!_clientSocket.Connected)
            return;

        // serverOk is true only when the handshake gave the words every later request carries.
        serverOk = authorization();
        GMscript.print("Connected");
    }

    bool authorization()
    {
        SendString("authentication");
        string message = ReceiveResponse();
        var lines = message.Split('\n').ToList();
        // Walks backwards so RemoveAt does not shift lines not yet checked. For example,
        // "p\nx\ns\n" splits into four parts, and dropping the trailing empty one leaves the
        // required three.
        for (int i = lines.Count - 1; i >= 0; i--)
            if (lines[i] == string.Empty)
                lines.RemoveAt(i);
        if (lines.Count != 3)
            return false;
        myPass = lines[0];
        try
        {
            clientWord = sec.decrypt(lines[1], myPass);
            // A decrypted "41" becomes "42"; non-numeric text throws and fails the handshake.
            clientWord = (Convert.ToInt32(clientWord) + 1).ToString();
        }
        catch
        {
            return false;
        }
        serverWord = lines[2];
        return true;
    }

    string authorization_str()
    {
        // Each value ends with '\n', so the command name that callers append lands on the fourth
        // line.
        return myPass + "\n" +
        clientWord + "\n" + 
        serverWord + "\n";
    }


    public void Disconnect()
    {
        // "exit" is sent before shutdown so the server sees the goodbye while the socket is still
        // open.
        SendString("exit"); 
        _clientSocket.Shutdown(SocketShutdown.Both);
        _clientSocket.Close();
    }

    public string SendRequestNewEntery(string id, string name, string value)
    {
        System.Random rnd = new System.Random();
        string str = authorization_str();
        // Request layout: the three auth lines, then "NewEntery", id, name and value, each on its
        // own line.
        str += "NewEntery\n";
        str +=  id + "\n";
        str += name + "\n";
        str += value + "\n";
        SendString(str);

        return ReceiveResponse();
    }

    public string SendRequestCheckRecord(bool allTime)
    {
        System.Random rnd = new System.Random();
        GMscript.print("Send a request: ");
        string str = authorization_str();

        str += "CheckRecord\n";
        // Selects which of the two server record lists is returned.
        if (allTime)
        {
            str += "allTimeRecord\n";
        }
        else
        {
            str += "curWeakRecord\n";
        }

        SendString(str);

        return ReceiveResponse();
    }

    public string SendRequestCheckMinRecord()
    {
        System.Random rnd = new System.Random();
        GMscript.print("Send a request: ");
        string str = authorization_str();

        str += "MinRecord\n";
        SendString(str);

        return ReceiveResponse();
    }

    public string SendFeedBack(string feedBack)
    {
        System.Random rnd = new System.Random();
        string str = authorization_str();
        str += "Feedback\n";
        // The feedback is appended with no trailing newline; it is whatever string the caller
        // built.
        str += feedBack;
        
        SendString(str);
        return ReceiveResponse();
    }


    public bool hasUpdates(string curVersion)
    {
        string str = authorization_str() + "NeedUpdate\n";
        str += curVersion;
        SendString(str);

        string resp = ReceiveResponse();
        // True only for an exact "True"; an error or a missing end marker yields "", so the result
        // is false.
        return resp == "True";
    }

    public string updateFile(string fileName)
    {
        string str = authorization_str() + "FactchLatest\n";
        str += fileName;
        SendString(str);

        return ReceiveResponse();
    }


    void SendString(string text)
    {
        if (!_clientSocket.Connected)
            ConnectToServer();
        try
        {
            // Encoding.ASCII turns non-ASCII characters into '?'. Send errors are only logged, and
            // the caller still waits for a reply.
            byte[] buffer = Encoding.ASCII.GetBytes(text);
            _clientSocket.Send(buffer, 0, buffer.Length, SocketFlags.None);
        }
        catch (Exception e)
        {
            GMscript.print(e.ToString());
        }
    }

    string ReceiveResponse()
    {
        var buffer = new byte[_BUFFER_SIZE];
        // Starts at 1 so the loop runs at least once. The loop ends on the end marker or when
        // Receive returns 0 because the peer closed.
        int received = 1;
        string text = string.Empty;
        try
        {
            Regex endOfReply = new Regex("<EOL>$");
            while (received > 0 && !endOfReply.Match(text).Success)
            {
                received = _clientSocket.Receive(buffer, SocketFlags.None);
                var data = new byte[received];
                Array.Copy(buffer, data, received);
                text += Encoding.ASCII.GetString(data);
            }

            if (endOfReply.Match(text).Success)
            {
                // Cuts from the last "<EOL>", so "True<EOL>" becomes "True".
                text = text.Remove(text.LastIndexOf("<EOL>"));
            }
            else
            {
                // A connection that closed before the marker arrived counts as no reply.
                text = string.Empty;
            }
            return text;
        }
        catch (Exception e)
        {
            GMscript.print(e.ToString());
            return string.Empty;
        }
    }
}
