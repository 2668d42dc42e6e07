/*
 * Makes a clickable bullet that slides right by a fixed offset when selected and back when
 * deselected, playing a slide sound. A click reports the bullet's number and new state to the
 * menu, shows or hides the chapters board's RightBoardScript, and always hides the record board;
 * goLeft lets the menu deselect it from outside.
 */
using UnityEngine;

public class BulletClick : MonoBehaviour
{
  private float bulletOffset = 0.45f;
  /// <summary>
  /// 1 means resting (shifted left in Start) and -1 means slid right; each move adds left * 0.45 to
  /// x and then flips the sign.
  /// </summary>
  public int left = 1;
  public MenuScript mu;
  private bool playing;
  private Vector3 target;
  private Vector3 original;
  private GameObject RightBoard;
  private Vector3 velocity;
  public AudioClip slideSound;
  private AudioSource audioSrc;
  // Use this for initialization

  void Update()
  {
    // playing lasts one frame; the nonzero velocity from SmoothDamp keeps later frames moving.
    if (playing || velocity != Vector3.zero)
    {
      gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position, target, ref velocity, .03f);
      playing = false;
    }
  }

  void Start()
  {
    Vector3 vec = gameObject.transform.position;
    original.Set(vec.x, vec.y, vec.z);
    vec.x = vec.x - bulletOffset;
    gameObject.transform.position = vec;
    RightBoard = mu.chaptersBoard;
    slideSound = (AudioClip)Resources.Load("sound/slide", typeof(AudioClip));
    audioSrc = (AudioSource)GameObject.Find("audio").GetComponentInChildren(typeof(AudioSource));
  }

  public void goLeft(bool replace)
  {
    if (left == -1)
    {
      target = gameObject.transform.position;
      target.x = target.x + left * bulletOffset;
      left *= -1;
      playing = true;
      try
      {
        audioSrc.PlayOneShot(slideSound);
      }
      catch
      {

      }
      RightBoardScript b = (RightBoardScript)RightBoard.GetComponentsInChildren(typeof(RightBoardScript))[0];
      if (replace)
      {
        b.replace();
      }
      else
      {
        b.hide();
      }
    }
  }

  void OnMouseUp()
  {
    if (mu.msgActive)
    {
      return;
    }

    target = gameObject.transform.position;
    target.x = target.x + left * bulletOffset;
    left *= -1;
    playing = true;
    try
    {
      audioSrc.PlayOneShot(slideSound);
    }
    catch
    {

    }
    // The tag minus its first character is parsed as the number, e.g. a tag "b12" gives 12.
    mu.bulletClicked(System.Convert.ToInt32(tag.Substring(1, tag.Length - 1)), left == -1);
    RightBoardScript b = (RightBoardScript)RightBoard.GetComponentsInChildren(typeof(RightBoardScript))[0];
    if (left == -1)
    {
      b.show();
    }
    else
    {
      b.hide();
    }

    BigBoardScript bb = mu.recordBoard.GetComponentInChildren<BigBoardScript>();
    bb.hide();


  }
}
