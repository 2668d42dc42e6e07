/*
 * Shows the next button only while the input text is non-empty, checking every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextClick : MonoBehaviour {

    public GameObject nextButon;
    
    public Text input_text;

	// Update is called once per frame
	void Update () {
        
        if (input_text.text.Length == 0)
        {
            nextButon.SetActive(false);
        }
        else
        {
            nextButon.SetActive(true);
        }
	}


    public void onChange()
    {
       
    }

}
