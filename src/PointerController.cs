/*
 * Each frame, checks whether the mouse lies inside a UI rectangle. If it does, the pointer is
 * mapped to a pixel of a touch-area mask texture loaded at start and that pixel's brightness is
 * read; a grayscale value above 0.9 marks the active zone.
 */
using System;
using UnityEngine;
using Assets.Scripts;

public class PointerController : MonoBehaviour
{

    public GameObject TouchArea;
    private Texture2D _touchAreaImage;
    
    // Use this for initialization
    void Start ()
    {
        _touchAreaImage = TextureManager.GetTexture("Image/Banknotes/5000/2010/Signs/TouchMode/linesmacro_toucharea.png");
    }
	
	// Update is called once per frame
	void Update ()
    {
        Vector3 mousePosition = Input.mousePosition;

        RectTransform touchArea = (RectTransform)this.TouchArea.transform;

        Vector3[] corners = new Vector3[4];
        touchArea.GetWorldCorners(corners);
        
        // Corners 0 and 2 from GetWorldCorners are bottom-left and top-right; they are converted
        // to screen pixels to match Input.mousePosition.
        Vector3 minCorner = Camera.main.WorldToScreenPoint(corners[0]);
        Vector3 maxCorner = Camera.main.WorldToScreenPoint(corners[2]);
        
        float minX = minCorner.x;
        float maxX = maxCorner.x;
        float minY = minCorner.y;
        float maxY = maxCorner.y;

        // The comparisons are strict, so a pointer exactly on an edge counts as outside.
        if (mousePosition.x > minX && mousePosition.x < maxX && mousePosition.y > minY && mousePosition.y < maxY)
        {
            // targetX и targetY - координаты пикселя в рамках прямоугольника,
            // на которые указывает курсов мыши (виртуальный указатель)
            
            float targetXRatio = (mousePosition.x - minX) / (maxX - minX);
            // Ratios run from 0 to 1 across the rect. With the rect at x 100–300 and the mouse at
            // x 250, the ratio is 0.75, which on a 400-wide texture gives pixel 300.
            float targetYRatio = (mousePosition.y - minY) / (maxY - minY);
            
            int targetX = Convert.ToInt32(_touchAreaImage.width * targetXRatio);
            int targetY = Convert.ToInt32(_touchAreaImage.height * targetYRatio);
            
            float pixelColor = _touchAreaImage.GetPixel(targetX, targetY).grayscale;
            if (pixelColor > 0.9)
            {
                // Указывает курсор на активную область.
            }
        }
    }
}
