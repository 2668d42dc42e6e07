/*
 * Loads the coaching texts and the rule table from two Unity text assets, decrypts each with
 * Security.decrypt and Config.hash, and splits them into the line lists that subclasses such as
 * TurnCoach read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Coaching
{
    public class TxtReader
    {
        protected string coachS;
        protected string tableS;
        protected List<string> coachList;
        protected List<string> tableList;
        //------------------------------------
        public TxtReader(TextAsset coachFile, TextAsset tableFile)
        {
           

            TextReader tr = new StringReader(coachFile.text);
            coachS = tr.ReadToEnd();

            TextReader tr2 = new StringReader(tableFile.text);
            tableS = tr2.ReadToEnd();

            Security security = new Security();

            coachS = security.decrypt(coachS, Config.hash);
            tableS = security.decrypt(tableS, Config.hash);

            Regex rg = new Regex(@"\t*");

            rg.Replace(tableS, "\t");

            // Lines split only on CRLF and empty lines are dropped, so a file with bare LF line
            // ends stays one entry.
            coachList = new List<string>(coachS.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries));
            tableList = new List<string>(tableS.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries));
        
        }
    }
}
