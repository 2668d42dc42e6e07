using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Global;


//return the hands by pressing on them.
public class handsBack : MonoBehaviour
{
  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Goes back to the main screen.
  /// </summary>
  void OnClick()
  {
    SceneManager.LoadScene(Config.mainScreenString);
  }
}
