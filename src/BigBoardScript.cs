/*
 * Slides a board between its start position and a fixed target with SmoothDamp. Public calls only
 * set flags; Update moves the board and clears the flags when it arrives, and a replace chains a
 * slide back to the start into a fresh show.
 */
using UnityEngine;

public class BigBoardScript : MonoBehaviour
{

  private bool left;

  private bool BoardShowPlaying, BoardHidePlaying, BoardReplace;
  private float delta = -1;
  private Vector3 sourceT;
  /// <summary>
  /// Shown position; sourceT, captured in Start with z forced to 0, is the hidden one.
  /// </summary>
  Vector3 target = new Vector3(0.7f, -1.4f, 0f);
  private Vector3 velocity;

  // Use this for initialization
  void Start()
  {
    sourceT = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
  }

  // Update is called once per frame
  void Update()
  {
    if (delta >= 0)
    {
      delta -= Time.deltaTime;
    }
    bool end = false;

    if (BoardShowPlaying)
    {
      gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position, target, ref velocity, .03f);
      if (gameObject.transform.position == target)
      {
        end = true;
      }
      delta = .03f;
    }
    if (BoardHidePlaying)
    {
      gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position, sourceT, ref velocity, .03f);
      delta = .03f;
      if (gameObject.transform.position == sourceT)
      {
        end = true;
      }
      else
      {
        gameObject.SetActive(true);
      }
    }

    // Position equality here is Unity's approximate comparison. Flags are cleared before the
    // replace check, so a finished hide that was part of a replace turns straight into a show
    // instead of being wiped.
    if (end || delta <= 0)
    {
      if (BoardShowPlaying)
      {
        BoardShowPlaying = false;
      }
      if (BoardHidePlaying)
      {
        BoardHidePlaying = false;
      }
      if (BoardReplace)
      {
        BoardShowPlaying = true;
        BoardReplace = false;
      }
    }
  }


  public void show()
  {
    // If the board is already out, it slides back and in again rather than ignoring the call.
    if (left)
    {
      replace();

    }
    else if (!BoardReplace)
    {
      left = true;
      BoardShowPlaying = true;
      BoardHidePlaying = false;
    }
  }
  public void hide()
  {

    if (!left)
    {
      return;
    }

    if (BoardReplace)
    {//can't hide at replace case - game bug.
      return;
    }

    left = false;
    BoardHidePlaying = true;
    BoardShowPlaying = false;


  }
  private void replace()
  {
    left = true;
    BoardReplace = true;
    BoardHidePlaying = true;
    BoardShowPlaying = false;

  }

}
