using UnityEngine;
using UnityEngine.UI;


public class HaedsUpMsg : MonoBehaviour
{

    public Text headTxt;

    // Use this for initialization
    void Start()
    {
        headTxt.text = Config.generalMessage;
        // Cleared after display so the next dialog that reads it does not show the same message
        // again.
        Config.generalMessage = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onClick(string id)
    {
        Config.gmScript.headsUpMessage(id);
        GameObject root = GameObject.Find("Root");
        Destroy(root);
    }


}
