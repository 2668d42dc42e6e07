using UnityEngine;

/// <summary>
/// Moves a chip to its target after a delay; play2 adds a second move that starts once the first
/// one ends. GMscript.animSmaphore is held from play until the last move ends, so the table waits
/// for its chips.
/// </summary>
public class chipsAnim : MonoBehaviour
{
    /// <summary>
    /// Distance a chip travels per second.
    /// </summary>
    public float speed = 10f;

    private GMscript gm;

    private Vector3 target, target2;

    private float delay, delay2;

    private bool moving, second, holding;

    /// <summary>
    /// twoStage tells that play2 will add the second move; win and debugName change nothing here.
    /// </summary>
    public void play(Vector3 target, float delay, GMscript gm, bool win, bool twoStage, string debugName)
    {
        release();
        this.gm = gm;
        this.target = target;
        this.delay = delay;
        second = false;
        moving = true;
        holding = true;
        gm.animSmaphore++;
    }

    public void play2(Vector3 target, float delay)
    {
        target2 = target;
        delay2 = delay;
        second = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!moving)
            return;

        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        // MoveTowards lands exactly on the target once it is within one step.
        if (transform.position == target)
        {
            if (second)
            {
                second = false;
                target = target2;
                delay = delay2;
            }
            else
            {
                moving = false;
                release();
            }
        }
    }

    void OnDestroy()
    {
        release();
    }

    private void release()
    {
        if (holding && gm != null)
            gm.animSmaphore--;
        holding = false;
    }
}
