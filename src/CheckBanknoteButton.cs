/*
 * Each frame recolours the child image and label to match whether this object's Button is
 * interactable: one colour when it is, a grey one when it is not.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckBanknoteButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The children are looked up by these exact names every frame, so both must exist under
        // this object or the GetComponent calls fail.
        if (transform.GetComponent<Button>().interactable)
        {
            transform.Find("RawImage").GetComponent<RawImage>().color = new Color32(0, 255, 233, 255);
            transform.Find("Text [lbl]").GetComponent<Text>().color = new Color32(0, 255, 233, 255);
        }
        else
        {
            transform.Find("RawImage").GetComponent<RawImage>().color = new Color32(143, 161, 173, 255);
            transform.Find("Text [lbl]").GetComponent<Text>().color = new Color32(143, 161, 173, 255);
        }
    }
}
