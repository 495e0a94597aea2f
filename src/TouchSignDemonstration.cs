/*
 * Drives the touch-sign demo each frame from values on a BanknoteTransformer. While the banknote
 * image is moving, it scales the sign image and border, sizes the hand by a finger scale and
 * slides it along one axis. Once the image is static, it shows the sign at full size and hides the
 * hand. It then vibrates the device whenever a single touch lands on a bright pixel of the relief
 * mask, also setting HelpsController.IsActionHappen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchSignDemonstration : MonoBehaviour
{

    public bool HandMoveHorisontal;
    public float HandWidth;
    public float HandHeight;
    public float ImageMaxSize = 355;
    public float HandMaxMoveValue = 130;
    public BanknoteTransformer BanknoteTransformer;

    public GameObject Border;
    public GameObject Image;
    public GameObject ReliefImage;
    public RawImage BgImage;
    public GameObject Hand;
    public Texture2D TouchAreaImage;

    private void Update()
    {
        // Does nothing until the transformer, its sign info screen and that screen's helps
        // controller are all assigned.
        if (BanknoteTransformer == null || BanknoteTransformer.SignInfoScreen == null || BanknoteTransformer.SignInfoScreen.HelpsController == null)
        {
            return;
        }

        if (BanknoteTransformer.IsImageStatic)
        {
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(ImageMaxSize, ImageMaxSize);
            Border.GetComponent<RectTransform>().sizeDelta = new Vector2(ImageMaxSize, ImageMaxSize);
            if (Hand.activeSelf)
            {
                Hand.SetActive(false);
            }
            // Called every frame while the image is static, so vibration repeats for as long as
            // the finger stays on the relief.
            VibrateDevice();
        }
        else
        {            
            if (!Hand.activeSelf)
            {
                Hand.SetActive(true);
            }

            // TouchSignImageSize acts as a fraction of ImageMaxSize; 0.5 gives 177.5 on each side.
            Image.GetComponent<RectTransform>().sizeDelta = new Vector2(ImageMaxSize*BanknoteTransformer.TouchSignImageSize, ImageMaxSize * BanknoteTransformer.TouchSignImageSize);
            Border.GetComponent<RectTransform>().sizeDelta = new Vector2(ImageMaxSize * BanknoteTransformer.TouchSignImageSize, ImageMaxSize * BanknoteTransformer.TouchSignImageSize);

            Hand.GetComponent<RectTransform>().sizeDelta = new Vector2(BanknoteTransformer.TouchSignFingerScale * HandWidth, BanknoteTransformer.TouchSignFingerScale * HandHeight);
            if (HandMoveHorisontal)
            {
                // TouchSignFingerPosition scales HandMaxMoveValue; 0.5 moves the hand 65 units
                // along the chosen axis.
                Hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(HandMaxMoveValue * BanknoteTransformer.TouchSignFingerPosition, 0);
            }
            else
            {
                Hand.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, HandMaxMoveValue * BanknoteTransformer.TouchSignFingerPosition);
            }
        }
    }

    private void VibrateDevice()
    {
        if (IsPointerOnRelief())
        {
            HelpsController.IsActionHappen = true;
            Handheld.Vibrate();
        }
    }

    private bool IsPointerOnRelief()
    {
        // Any number of touches other than exactly one counts as off the relief.
        if (Input.touchCount != 1)
        {
            return false;
        }

        Vector2 touchPos = Input.GetTouch(0).position;

        RectTransform touchArea = (RectTransform)this.ReliefImage.transform;

        Vector3[] corners = new Vector3[4];
        touchArea.GetWorldCorners(corners);

        // Bottom-left and top-right corners in screen pixels, matching the touch position's
        // coordinate space.
        Vector3 minCorner = Camera.main.WorldToScreenPoint(corners[0]);
        Vector3 maxCorner = Camera.main.WorldToScreenPoint(corners[2]);

        float minX = minCorner.x;
        float maxX = maxCorner.x;
        float minY = minCorner.y;
        float maxY = maxCorner.y;

        if (touchPos.x > minX && touchPos.x < maxX && touchPos.y > minY && touchPos.y < maxY)
        {
            // targetX и targetY - координаты пикселя в рамках прямоугольника,
            // на которые указывает курсов мыши (виртуальный указатель)

            float targetXRatio = (touchPos.x - minX) / (maxX - minX);
            float targetYRatio = (touchPos.y - minY) / (maxY - minY);

            // Without a mask texture, a touch inside the rect is not treated as on the relief.
            if (TouchAreaImage == null)
            {
                return false;
            }

            // Convert.ToInt32 rounds to the nearest pixel; on a 256-wide mask, a ratio of 0.5
            // gives column 128.
            int targetX = System.Convert.ToInt32(TouchAreaImage.width * targetXRatio);
            int targetY = System.Convert.ToInt32(TouchAreaImage.height * targetYRatio);

            float pixelColor = TouchAreaImage.GetPixel(targetX, targetY).grayscale;
            // Only mask pixels brighter than 0.9 grayscale count as relief.
            if (pixelColor > 0.9)
            {
                // Указывает курсор на активную область.
                return true;
            }
        }

        return false;
    }
}
