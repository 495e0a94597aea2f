/*
 * Shows a loading step before the sign check scene. It keeps the screen awake, locks landscape
 * orientation and loads SignCheckScene in the background, activating it once loading reaches 0.9.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreSignCheckSceneController : MonoBehaviour
{
    private AsyncOperation async;

    // Use this for initialization
    void Start()
    {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SetLandscapeDefaultRotate();
	    StartCoroutine(loadCoroutine());
    }

	private void SetLandscapeDefaultRotate()
	{
		// A device already in LandscapeRight stays there; any other orientation, portrait
		// included, is locked to LandscapeLeft.
		if (Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = true;
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		else
		{
			Screen.autorotateToPortrait = Screen.autorotateToPortraitUpsideDown = Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}

    IEnumerator loadCoroutine() //coroutine. it;s needed to async loading
    {
        yield return new WaitForSeconds(0.1f);
        async = SceneManager.LoadSceneAsync("SignCheckScene");

        async.allowSceneActivation = false; //async assignment of main scene

        while (!async.isDone)
        {
            //one thing: asynchronous loading is never reach 100%. usual maximum value is .9
            if (async.progress == 0.9f)
            {
                // Allowing activation lets the load complete, so isDone turns true and the loop
                // ends.
                async.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
