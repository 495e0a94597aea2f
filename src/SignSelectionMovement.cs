/*
 * Toggles a sign selection panel between shown and hidden, and between small and full size, by
 * playing Animator states. Two flags record which state was last requested.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignSelectionMovement : MonoBehaviour {

    private bool isHidden = false;
    private bool isResized = false;

    // Use this for initialization
    void Start ()
    {
        GetComponent<Image>().material.renderQueue = -2;
    }

    // Update is called once per frame
    void Update ()
    {		
	}

    /// <summary>
    /// Both flags start false, so the first call hides the panel and the first Resize goes to full
    /// size. The flags track requests, not the Animator's actual state.
    /// </summary>
    public void HideShowRight()
    {
        if (isHidden)
        {
            GetComponent<Animator>().Play("Sign Selection Show");
            isHidden = false;
        }
        else
        {
            GetComponent<Animator>().Play("Sign Selection Hide");
            isHidden = true;
        }
    }

    public void Resize()
    {
        if(isResized)
        {
            GetComponent<Animator>().Play("Sign Selection To Small");
            isResized = false;
        }
        else
        {
            GetComponent<Animator>().Play("Sign Selection To Full");
            isResized = true;
        }
    }
}
