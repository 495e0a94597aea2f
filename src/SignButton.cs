/*
 * A button for one sign. On click it stores its id in DataTransferer, clears the action and
 * description flags and opens the sign info scene. SetPivot anchors the button at (PivotX, PivotY)
 * on the banknote image. It swaps and flips those coordinates by screen orientation and by whether
 * AllSignsScene reports a vertical banknote. The animation methods restart Animator states on
 * DynamicAnimator, and OnDynamicAnimationEnds hands this button back to AllSignsScene.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SignButton : MonoBehaviour
{
    public long sign_id;

    public AllSignsScene AllSignsScene;
    public Animator DynamicAnimator;
    public SignType SignType;

    public float PivotX;
    public float PivotY;

    public void OnSignButtonClick()
    {
        DataTransferer.SignInfoObject = sign_id;
        DataTransferer.IsActionActivated = false;
        DataTransferer.IsDescriptionActivated = false;
        SceneManager.LoadScene("SignInfoScreen");
    }

    public void SetVerticalPivot()
    {
        var signButtonRect = GetComponent<RectTransform>();

        //Поворачиваем по часовой
        if (AllSignsScene == null || AllSignsScene.AllSignsSceneImposer == null || !AllSignsScene.AllSignsSceneImposer.IsVerticalBnk)
        {
            // A horizontal banknote in portrait: pivot (0.2, 0.7) becomes anchor (0.7, 0.8).
            signButtonRect.anchorMin = new Vector2(PivotY, 1 - (PivotX));
            signButtonRect.anchorMax = new Vector2(PivotY, 1 - (PivotX));
        }
        //Поворачиваем против часовой
        else
        {
            // A vertical banknote in portrait keeps the pivot as stored.
            signButtonRect.anchorMin = new Vector2(PivotX, PivotY);
            signButtonRect.anchorMax = new Vector2(PivotX, PivotY);
        }
    }

    public void SetHorisontalPivot()
    {
        var signButtonRect = GetComponent<RectTransform>();

        if (!AllSignsScene.AllSignsSceneImposer.IsVerticalBnk)
        {
            signButtonRect.anchorMin = new Vector2(PivotX, PivotY);
            signButtonRect.anchorMax = new Vector2(PivotX, PivotY);

        }
        else
        {
            // A vertical banknote in landscape: (0.2, 0.7) becomes (0.3, 0.2).
            signButtonRect.anchorMin = new Vector2(1 - PivotY, PivotX);
            signButtonRect.anchorMax = new Vector2(1 - PivotY, PivotX);
        }
    }

    public void SetPivot(ScreenOrientation screenOrientation)
    {
        // Only the two landscape values take the horizontal mapping; every other orientation falls
        // to the vertical one.
        switch (screenOrientation)
        {
            case ScreenOrientation.LandscapeLeft:
            case ScreenOrientation.LandscapeRight:
                SetHorisontalPivot();
                break;
            default:
                SetVerticalPivot();
                break;
        }

    }

    public void PlayDynamicAnimation()
    {
        // Layer -1 and normalized time 0 restart the state from its beginning even if it is
        // already playing.
        DynamicAnimator.Play("DynamicSignButtonAnimation",-1, 0f);
    }

    public void PlayViewAnimation()
    {
        DynamicAnimator.Play("SignButtonViewState",-1, 0f);
    }

    public void OnDynamicAnimationEnds()
    {
        // Passes this instance so AllSignsScene gets the button whose animation finished.
        AllSignsScene.OnSignDynamicAnimationEnds(this);
    }

}
