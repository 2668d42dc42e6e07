/*
 * Slides this object vertically to targetY with SmoothDamp and registers it in Config.handsPtr. A
 * click, or calling destroy, clears that pointer, destroys root and notifies the GM script.
 */
using UnityEngine;

public class Hands : MonoBehaviour
{
    public GameObject root;

    public float targetY;

    /// <summary>
    /// Starts nonzero so the zero-velocity check in Update does not stop the motion on the first
    /// frame.
    /// </summary>
    private Vector3 velocity = new Vector3(1, 1, 1);

    public float smoothTime = .2f;

    private Vector3 targetPosition;

    private bool playing;

    // Use this for initialization
    void Start()
    {
        Config.handsPtr = this;
        anim();
    }

    // Update is called once per frame
    void Update()
    {
        if (velocity == Vector3.zero)
        {
            playing = false;
        }

        if (playing)
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);

    }

    private void anim()
    {
        targetPosition = new Vector3(transform.position.x, targetY, transform.position.z);
        playing = true;
    }

    void OnMouseDown()
    {
        destroy();
    }

    public void destroy()
    {
        Config.handsPtr = null;
        GameObject gm = GameObject.Find("GM");
        // Uses the first GMscript found under the object named GM.
        GMscript gmScript = (GMscript)gm.GetComponentsInChildren(typeof(GMscript))[0];
        Destroy(root);
        gmScript.HndDestroy();
    }

}
