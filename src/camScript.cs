/*
 * Sets the orthographic size to 540 × height ÷ width at start; for example, 1080 by 1920 gives
 * 303.75.
 */
using UnityEngine;

public class camScript : MonoBehaviour
{
    public Camera cam;

    void Start()
    {
        doYouMagic();
    }

    void Update()
    {

    }

    public void doYouMagic()
    {
        cam.orthographicSize = 540f * Screen.height / Screen.width;
    }
}
