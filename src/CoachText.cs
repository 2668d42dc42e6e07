/*
 * Types a coach message into a TextMesh one letter at a time, with an optional sound per letter.
 * play stores the message and sets run. The next Update clears the mesh and starts TypeText, or
 * TypeTextHeb in right-to-left mode, which first reorders the text with rightToLeftLines. Key
 * presses skip ahead, turn pages, or close the coach through gm.coachTouched once finish is set.
 * newLine is the wrap width in characters, used by lineCount, rightToLeftLines and TypeText, and
 * new_page sets the lines per page in TypeText.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;

public class CoachText : MonoBehaviour
{
    public AudioClip sound;
    public int newLine;
    public int new_page; //Pages off X lines
    public float letterPause = 0.01f;

    private bool finish = true;
    private int textCnt = 1;
    private int line_cnt = 1;
    private int textCntNextWord = 1;
    private string message;
    public TextMesh textMesh;
    private bool run;

    public GMscript gm;
    private bool brkAnim; 

	void Start ()
	{
        gm = Config.gmScript;
	}

    void Update()
    {
        if (gm == null)
            gm = Config.gmScript;

        // No typing or key handling happens until the game manager has a coach that is showing.
        if (gm.coach == null)
            return;

        if (!gm.coach.visible())
            return;

        // run is the handoff from play and from the page wait in TypeText. brkAnim is cleared so
        // each page starts animated.
        if (run)
        {
            run = false;
            brkAnim = false;
            textMesh.text = string.Empty;
            if (Config.Heb)
                StartCoroutine(TypeTextHeb());
            else
                StartCoroutine(TypeText());
        }

        if (Input.anyKeyDown)
        {
            // Once typing has finished, or on Escape, any key closes the coach; otherwise the key
            // skips the animation, or at the end of a page types the next one.
            if (finish || Input.GetKeyDown(KeyCode.Escape))
            {
                gm.coachTouched();
                return;
            }
        }

        // Reached only while typing is unfinished. brkAnim makes the typing loops skip their
        // delays, so the rest of the page appears at once.
        if (Input.anyKeyDown)
            brkAnim = true; 
    }

    /// <summary>
    /// Right-to-left mode right-aligns and right-anchors the first text mesh under the coach before
    /// typing. A text still being typed is stopped.
    /// </summary>
    public void play(string text)
    {
        if (Config.Heb)
        {
            TextMesh mesh = (TextMesh)GameObject.Find("coach").GetComponentsInChildren(typeof(TextMesh))[0];
            mesh.alignment = TextAlignment.Right;
            mesh.anchor = TextAnchor.UpperRight;
        }

        // Counters and message are reset before run is set, so the next Update types the new text
        // from its start.
        StopAllCoroutines();
        textCnt = 1;
        line_cnt = 1;
        message = (text.Clone()) as string;
        finish = false;
        run = true;
    }

    public int lineCount(string text)
    {
        // cl counts characters on the current line. At newLine or beyond, the next space or
        // carriage return starts a new line; a carriage return always does.
        int cl = 1;
        int lines = 1;
        foreach (char letter in text.ToCharArray())
        {
            if (cl >= newLine)
            {
                if (letter == '\r' || letter == ' ')
                {
                    cl = 1;
                    lines++;
                    continue;
                }
            }
            // Only '\r' counts as a break, so "\r\n" gives one break. For example, with newLine
            // 10, "aaaa\r\nbb" counts 2 lines.
            if (letter == '\r')
            {
                cl = 1;
                lines++;
            }

            else
                cl++;

        }
        // A trailing newline does not start a visible line, so it is not counted.
        if (text.Substring(text.Length-1,1) == "\n")
            lines -= 1;
        return lines;
    }

    private string rightToLeftLines(string text)
    {
        string result = string.Empty;
        int cl = 1;
        string mirrored = string.Empty;
        string word = string.Empty;

        // In the first pass, brackets are swapped and runs of Latin letters and digits are
        // reversed, so they read correctly once each line is flipped at the end. For example, "ab
        // 12" becomes "ba 21" here and "12 ab" after the flip.
        foreach (char letter in text.ToCharArray())
        {
            if (letter == '\r')
                continue;

            // A word is only flushed on the next character that is neither a Latin letter, a digit
            // nor a bracket, or after the last character.
            if (Regex.IsMatch(letter.ToString(), "[a-zA-Z0-9]"))
                word += letter;
            else if (letter == ')')
                mirrored += '(';
            else if (letter == '(')
                mirrored += ')';
            else if (letter == ']')
                mirrored += '[';
            else if (letter == '[')
                mirrored += ']';
            else if (letter == '{')
                mirrored += '}';
            else if (letter == '}')
                mirrored += '{';
            else if (word != string.Empty)
            {
                char[] wordChars = word.ToCharArray();
                Array.Reverse(wordChars);
                mirrored += new string(wordChars);
                word = string.Empty;
                mirrored += letter;
            }
            else
                mirrored += letter;
        }
        char[] lastWord = word.ToCharArray();
        Array.Reverse(lastWord);
        mirrored += new string(lastWord);

        // The second pass wraps like lineCount: past newLine characters, a space is followed by a
        // newline.
        foreach (char letter in mirrored.ToCharArray())
        {
            result += letter.ToString();
            if (cl >= newLine)
            {
                if (letter == '\r' || letter == ' ')
                {
                    cl = 1;
                    if (letter == ' ')
                        result += "\n";
                    continue;
                }
            }
            if (letter == '\n')
                cl = 1;
            else
                cl++;
        }

        // The last pass reverses each line's characters, drops empty lines and ends every line
        // with "\n".
        string[] lines = Regex.Split(result, "\r\n|\r|\n");
        string reversed = string.Empty;
        foreach (string line in lines)
        {
            if (line == string.Empty)
                continue;

            char[] lineChars = line.ToCharArray();
            Array.Reverse(lineChars);
            reversed = reversed + new string(lineChars) + "\n";
        }
        return reversed;
    }

    private IEnumerator TypeTextHeb()
    {
        int cnt = 0;
        bool brk = false;
        string prvLines = string.Empty;

        // Lines are reordered once up front. Each is then typed from its last character back by
        // prepending, so with the mesh right-anchored the line grows from its right edge.
        string newMessage = rightToLeftLines(message);
        string[] lines = Regex.Split(newMessage, "\r\n|\r|\n");

        foreach (string s in lines)
        {
            if (s == string.Empty)
                continue;

            string line = s + "\n";
            textCnt = 1;
            textCntNextWord = 1;
            line_cnt = 1;

            char[] letters = line.ToCharArray();
            string curLine = string.Empty;

            for (int i = letters.Length - 1; i >= 0; i--)
            {
                char letter = letters[i];
                // play stops this coroutine before it sets run, so run is never seen set here.
                if (run) { brkAnim = true; }
                // cnt counts characters of the reordered text, whose length can differ from
                // message. A removal past the end of message is caught below and leaves message
                // unchanged.
                cnt++;

                curLine = letter + curLine;
                textMesh.text = prvLines + curLine;
                textCnt++;

                if (sound)
                    GetComponent<AudioSource>().PlayOneShot(sound);

                if (!brkAnim)
                    yield return new WaitForSeconds(0.01f);
            }
            prvLines = textMesh.text;
        }

        if (!brkAnim)
        {
            try
            {
                message = message.Remove(0, cnt);
            }
            catch
            {
            }
        }

        // brk is never set in this routine, so it always ends with finish set and never breaks a
        // page.
        if (!brk || message == string.Empty || brkAnim)
            finish = true;
    }

    private IEnumerator TypeText()
    {
        int cnt = 0;
        bool brk = false;

        textCnt = 1;
        textCntNextWord = 1;
        line_cnt = 1;
       
        foreach (char letter in message.ToCharArray())
        {
            if (run) { brkAnim = true; }
            cnt++;

            textMesh.text += letter;

            // At a space, any further spaces are skipped and the length of the next word is added
            // to textCnt, e.g. textCnt 17 and a five-letter word give 22.
            if (letter == ' ')
            {
                int i;
                for (i = cnt; ((i < message.Length) && (message[i] == ' ')); i++) ;

                textCntNextWord = textCnt;
                while (i < message.Length && message[i] != ' ')
                {
                    i++;
                    textCntNextWord++;
                }
            }

            // If that word would pass newLine, e.g. 22 with newLine 20, a newline follows the
            // space and the counters restart for the new line.
            if (textCntNextWord > newLine)
            {
                if(letter == ' ')
                    textMesh.text += "\n";

                textCnt = 0;
                textCntNextWord = 0;
                line_cnt++;
            }


            // A page ends when line_cnt reaches a multiple of new_page + 1, e.g. on the fourth
            // line when new_page is 3. The loop then breaks without waiting.
            if ((line_cnt % (new_page + 1) == 0) && message.Length > 0)
            {

                brk = true;
                break;
            }

            if (letter == '\r')
            {
                textCnt = 1;
                line_cnt++;
            }
            else
            {

                textCnt++;
            }

            if (sound)
                GetComponent<AudioSource>().PlayOneShot(sound);

            if (!brkAnim)
                yield return new WaitForSeconds(0.005f);
        }
        // Removes the typed part so the remaining message is the next page, which the next key
        // press types.
        message = message.Remove(0, cnt);
        
        if (!brk || message == string.Empty)
            finish = true;
        else
        {
            // At a page break, waits for a key press, then sets run so that Update clears the mesh
            // and types the rest.
            do yield return null; while (!Input.anyKeyDown);
            run = true;
        }
    } 
}
