/*
 * Locks the screen to the device's current orientation after a completed mouse or touch drag.
 * Input is ignored while the device lies flat or its orientation is unknown. Start finds
 * AllSignsScene three levels up the hierarchy and calls AutoRotateInitier.InitAutoRotate.
 */
using UnityEngine;

public class SwipeRotator : MonoBehaviour
{

    //Ссылка на скрипт, главный экран
    private AllSignsScene _allSignsSceneScript;

    //Начальная и конечная позиция мыши
    private Vector3 _startPosition = Vector3.zero;
    private Vector3 _endPosition = Vector3.zero;

    void Start ()
    {
        // Gives null if the object three parents up has no AllSignsScene.
        _allSignsSceneScript = (AllSignsScene) transform.parent.parent.parent.GetComponent(typeof (AllSignsScene));
        AutoRotateInitier.InitAutoRotate(); 
	}

    private void Update()
    {
        if (Input.deviceOrientation == DeviceOrientation.FaceUp ||
            Input.deviceOrientation == DeviceOrientation.FaceDown || 
            Input.deviceOrientation == DeviceOrientation.Unknown)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            _startPosition = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            _endPosition = Input.mousePosition;
        }

        // Zero means unset here, so a press or release exactly at (0, 0) is not seen, and a tap
        // without movement leaves start equal to end. A press at (100, 200) released at (400, 200)
        // applies the orientation.
        if (_startPosition != _endPosition && _startPosition != Vector3.zero && _endPosition != Vector3.zero)
        {
            // Portrait is used for every other device orientation, including upside-down.
            switch(Input.deviceOrientation)
            {
                case DeviceOrientation.LandscapeLeft:
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                    break;
                case DeviceOrientation.LandscapeRight:
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                    break;  
                default:
                    Screen.orientation = ScreenOrientation.Portrait;
                    break;
            }
        
            // Both positions are reset so the same swipe is not applied again next frame.
            _startPosition = _endPosition = Vector3.zero;
        }
    }  
}
