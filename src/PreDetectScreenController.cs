/*
 * Keeps the screen awake and, after half a second, loads DetectScene in the background with
 * activation held back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class PreDetectScreenController : MonoBehaviour {
  AsyncOperation async;
  void Start() {
      Screen.sleepTimeout = SleepTimeout.NeverSleep;
      AutoRotateInitier.InitAutoRotate();
      StartCoroutine(loadCoroutine());
  }

  IEnumerator loadCoroutine() {
      yield return new WaitForSeconds(0.5f);
      async = SceneManager.LoadSceneAsync("DetectScene");
      async.allowSceneActivation = false;

      while (!async.isDone) {
          // Unity stops load progress at 0.9 while activation is not allowed, so reaching that
          // value means loading has finished.
          if (async.progress == 0.9f) {
              async.allowSceneActivation = true;
          }
          yield return null;
      }
  }
}
