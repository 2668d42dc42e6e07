/*
 * Sends clicks on a visible renderer to the game script's coachBtnClick.
 */
using UnityEngine;

public class coachBtnClick : MonoBehaviour
{
    void OnMouseDown()
    {
        if (!gameObject.GetComponent<Renderer>().enabled) return;
        Config.gmScript.coachBtnClick();
    }
}
