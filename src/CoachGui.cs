/*
 * Shows the coach: a portrait, a text board, typed text, and a small button to call the coach up.
 * The constructor finds these by scene path, hides them and records the original position and
 * scale of the board and text, which play restores before resizing. play sizes the board to the
 * line count reported by CoachText, places the text in a corner and hands it to CoachText to type.
 * hide and visible work through the current portrait's renderer.
 */
using UnityEngine;

public class CoachGui
{
    private GameObject coachImage;
    private GameObject coachOldGuyImage;
    private GameObject coachYoungImage;
    private GameObject coachTextBoard;
    private GameObject coachText;
    public GameObject coachBtn;
    private GameObject coachBtnImage;
    public CoachText script;

    private Vector3 coachTextBoardOrgPos;
    private Vector3 coachTextOrgPos;
    private Vector3 coachTextBoardOrgScale;
    private bool boardStretched = false;
    public bool coachEn;

    private GameObject HandTxt;

    private float xMargin = 0.25f;
    private float yMargin = -0.25f;

	public CoachGui()
	{
        // These paths must exist when the constructor runs; a missing object makes it fail at that
        // object's first use.
        coachOldGuyImage = GameObject.Find("coach/coachImage");
        coachYoungImage = GameObject.Find("coach/coachBoyImage");
        coachImage = coachOldGuyImage;

        coachTextBoard = GameObject.Find("coach/coachTextBoard");
        coachText = GameObject.Find("coach/coachText");
        coachBtn = GameObject.Find("cbutton");
        coachBtnImage = GameObject.Find("cbutton/couchSmall");

        HandTxt = GameObject.Find("HandTxt");

        // Uses the first CoachText on the text object or its children, and lineCount and play
        // below go through it.
        script = (CoachText)coachText.GetComponentsInChildren(typeof(CoachText))[0];

        coachOldGuyImage.GetComponent<Renderer>().enabled = false;
        coachYoungImage.GetComponent<Renderer>().enabled = false;
        coachTextBoard.GetComponent<Renderer>().enabled = false;
        coachText.GetComponent<Renderer>().enabled = false;

        coachTextBoardOrgPos = coachTextBoard.transform.localPosition;
        coachTextBoardOrgScale = coachTextBoard.transform.localScale;
        coachTextOrgPos = coachText.transform.localPosition;

        hideBtn();
	}

    public void setCoachImage(int indx)
    {
        coachOldGuyImage.GetComponent<Renderer>().enabled = false;
        coachYoungImage.GetComponent<Renderer>().enabled = false;

        // Indexes other than 0 and 1 keep the previous portrait, which stays hidden until play
        // shows it.
        switch (indx)
        {
            case 0:// young
                coachImage = coachYoungImage;
                break;

            case 1:// old
                coachImage = coachOldGuyImage;
                break;
        }
    }

    public void showBtn()
    {
        coachBtn.GetComponent<Renderer>().enabled = true;
        coachBtnImage.GetComponent<Renderer>().enabled = true;
        coachEn = true;
    }

    public void hideBtn()
    {
        coachBtn.GetComponent<Renderer>().enabled = false;
        coachBtnImage.GetComponent<Renderer>().enabled = false;
        coachEn = false;
    }

    public void play(string text)
    {
        coachText.SetActive(true);

        int txtLines = script.lineCount(text);
        Renderer r = coachTextBoard.GetComponent<Renderer>();

        // Boards of up to four lines keep their original size. Each extra line adds a fifth of the
        // original height, e.g. 6 lines on a board of height 1 give 1 + 0.2 × 2 = 1.4.
        if (txtLines > 4)
        {
            // Restoring first makes the growth relative to the original size rather than to an
            // earlier stretch.
            coachTextBoard.transform.localPosition = coachTextBoardOrgPos;
            coachTextBoard.transform.localScale = coachTextBoardOrgScale;
            coachText.transform.localPosition = coachTextOrgPos;

            float scaleY = coachTextBoard.transform.localScale.y / 5;
            float newheight = coachTextBoard.transform.localScale.y + scaleY * (txtLines - 4);
            // These are half heights of the rendered bounds before and after scaling. Moving the
            // board up by their difference makes it grow upward instead of equally both ways.
            float oldBottom = r.bounds.size.y/2;
            Vector3 targetScale = new Vector3(coachTextBoard.transform.localScale.x, newheight, 1);
            coachTextBoard.transform.localScale = targetScale;
            float newBottom = r.bounds.size.y / 2;
            
            targetScale = new Vector3(coachTextBoard.transform.localPosition.x, coachTextBoard.transform.localPosition.y + (newBottom - oldBottom),0);
            coachTextBoard.transform.localPosition = targetScale;

            boardStretched = true;
        }
        else if(boardStretched )
        {
            coachTextBoard.transform.localPosition = coachTextBoardOrgPos;
            coachTextBoard.transform.localScale = coachTextBoardOrgScale;
            coachText.transform.localPosition = coachTextOrgPos;
            boardStretched = false;
        }
        coachImage.GetComponent<Renderer>().enabled = true;
        coachTextBoard.GetComponent<Renderer>().enabled = true;
        coachText.GetComponent<Renderer>().enabled = true;

        // The text is anchored to the board's top-left corner, top-right in right-to-left mode,
        // inset by the margins, measured from the renderer bounds after resizing.
        float top = coachTextBoard.transform.localPosition.y + r.bounds.size.y / 2;
        float left = coachTextBoard.transform.localPosition.x - r.bounds.size.x / 2;
        float right = coachTextBoard.transform.localPosition.x + r.bounds.size.x / 2;
        
        coachText.transform.localPosition = new Vector3(Config.Heb ? right - xMargin : left + xMargin, top + yMargin, 0);
        script.play(text);
    }

    public void hide()
    {
        coachImage.GetComponent<Renderer>().enabled = false;
        coachTextBoard.GetComponent<Renderer>().enabled = false;
        coachText.GetComponent<Renderer>().enabled = false;

        // Deactivating the text object also stops any CoachText Update and typing coroutine on it
        // or its children.
        coachText.SetActive(false);
    }

    public bool visible()
    {
        // Visibility follows the current portrait. After setCoachImage swaps portraits, this
        // reports false until play runs again.
        return coachImage.GetComponent<Renderer>().enabled;
    }
}
