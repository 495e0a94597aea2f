/*
 * Forwards ChangeModificationCommand and ActivateBnkAnimator to the assigned AllSignsScene, adding
 * no logic of its own.
 */
using UnityEngine;

public class ChangeModification : MonoBehaviour
{

    public AllSignsScene AllSignsScene;

    public void ChangeModificationCommand ()
    {
        AllSignsScene.ChangeModification();
    }

    public void ActivateBnkAnimator()
    {
        AllSignsScene.ActivateBnkAnimator();
    }
}
