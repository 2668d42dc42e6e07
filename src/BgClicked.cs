/*
 * Passes mouse presses on this object to the game manager's bgClick, falling back to
 * Config.gmScript when the field was not assigned in the inspector.
 */
using UnityEngine;

public class BgClicked : MonoBehaviour
{
    public GMscript gm;
    void OnMouseDown()
    {
        if (gm == null)
            gm = Config.gmScript;

        gm.bgClick();
    }
}
