/*
 * Applies the orientation set in the inspector once, when the object starts.
 */
using UnityEngine;

public class ChangeOrientation : MonoBehaviour
{
    public ScreenOrientation ScreenOrientation;
    public void Start()
    {
        Debug.Log("BNKRF ChangeOrientation");

        Screen.orientation = ScreenOrientation;
    }
}
