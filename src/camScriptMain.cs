/*
 * Sets the orthographic size to 6.4 × height ÷ width; for example, 1080 by 1920 gives 3.6.
 */
using UnityEngine;

public class camScriptMain : MonoBehaviour
{
    public Camera cam;

    void Start()
    {
        doYourMagic();
    }

    public void doYourMagic() {
        cam.orthographicSize = 3.2f * (2f * Screen.height / Screen.width);
    }
}
