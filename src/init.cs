/*
 * Boots the app: starts the server connection on its own thread, loads saved data, and wipes local
 * files when the bundled version text differs from the saved one. It then loads the login or menu
 * scene in the background, optionally holding it until an intro movie has played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System.Timers;
using System.Threading;
using Global;

public class init : MonoBehaviour
{
  AsyncOperation async;
  bool animDone = false;
  // Use this for initialization
  void Start()
  {
    Config.client = new Client();
    Thread connectThread = new Thread(new ThreadStart(Config.client.ConnectToServer));
    connectThread.Start();
    Config.InitConfig();
    Config.serial.load();
    // This must follow serial.load, since the check compares against the loaded settings; Reset
    // runs before the version is written because clearAll would erase it.
    if (newVersion())
    {
      Reset();
      TextAsset txt_resource = (TextAsset)Resources.Load("Text/ver");
      Config.serial.get_settings().version = txt_resource.text;
      Config.serial.save();
    }
    string userName = Config.serial.get_level().userName;

    if (userName == Config.default_username)
    {
      async = SceneManager.LoadSceneAsync("Login");
    }
    else
    {
      async = SceneManager.LoadSceneAsync(Config.menuScreenString);
    }
    if (Config.playAnim)
    {
      async.allowSceneActivation = false;
      StartCoroutine(PlayStreamingVideo(Config.animPath));
    }
  }

  bool newVersion()
  {
    TextAsset txt_resource = (TextAsset)Resources.Load("Text/ver");
    return txt_resource.text != Config.serial.get_settings().version;
  }

  void Reset()
  {
    DirectoryInfo dir = new DirectoryInfo(Config.FILES_PATH);
    foreach (FileInfo file in dir.GetFiles())
    {
      // The key file survives a reset; every other file in the folder is deleted.
      if (file.Name != Config.keyName)
      {
        file.Delete();
      }
    }
    Config.serial.clearAll();
    Config.restoreP = true;
  }


  void update()
  {

  }

  IEnumerator PlayStreamingVideo(string url)
  {
    Handheld.PlayFullScreenMovie(url, Color.black,
                               FullScreenMovieControlMode.Hidden,
                               FullScreenMovieScalingMode.AspectFit);

    // Activation is released only after the movie call returns and a frame ends.
    yield return new WaitForEndOfFrame();
    async.allowSceneActivation = true;
  }



}
