/*
 * Glides the camera between its starting position and a copy of that position at y = -1, and only
 * in the legacy layout. play picks the target and starts the move. Update then eases toward the
 * target with SmoothDamp each frame until the heights match.
 */
using UnityEngine;

public class CamMovment : MonoBehaviour
{
    public bool playing { get; private set; }
    public bool curOriginal { get; private set; }

    private Vector3 orgPosition;
    private Vector3 newPosition;

    
    private Vector3 targetPosition;
    /// <summary>
    /// SmoothDamp takes roughly this many seconds to reach the target.
    /// </summary>
    private float smoothTime = 0.1f;
    private Vector3 velocity = Vector3.zero;
    public bool toNew = true;
    private float targetY = -1f;
	
	void Start()
	{
        playing = false;
        curOriginal = true;
        orgPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
        newPosition = new Vector3(orgPosition.x, targetY, orgPosition.z);
	}
	
	void Update () 
    {
        if (doneMove() && playing) 
            playing = false;

        if (playing)
            this.transform.position = Vector3.SmoothDamp(this.transform.position, targetPosition, ref velocity, smoothTime);
    }

    private bool doneMove()
    {
        // Only y is compared, and exactly, so playing stays true until SmoothDamp lands precisely
        // on the target height.
        return (this.transform.position.y == targetPosition.y);
    }
   
    public void play(bool toNew)
    {
        if (!Config.OldGui)
            return;

        // A request for the side already reached, or already being moved to, is ignored:
        // curOriginal true with toNew false returns here.
        if (!curOriginal == toNew)
            return;

        targetPosition = toNew ? newPosition : orgPosition;
        // A fixed starting velocity instead of zero gives each move an initial push.
        velocity = new Vector3(1f, 1f, 1f);
        playing = true;
        curOriginal = !toNew;
        return;
    }
}
