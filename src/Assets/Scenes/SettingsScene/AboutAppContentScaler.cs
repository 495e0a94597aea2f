/*
 * Keeps a content rect tall enough for an app name and a description stacked with fixed padding.
 * It recomputes the height in Start and again every frame.
 */
using UnityEngine;

namespace Assets.Scenes.SettingsScene
{
    public class AboutAppContentScaler : MonoBehaviour
    {
        private const float OuterPadding = 95f;
        private const float InnerSpacing = 50f;

        public GameObject AppName;
        public GameObject Description;
        public GameObject Content;

        void Start()
        {
            UpdateDescriptionContentSize();
        }

        void Update()
        {
            UpdateDescriptionContentSize();
        }

        private void UpdateDescriptionContentSize()
        {
            var appNameHeight = AppName.GetComponent<RectTransform>().rect.height;
            var descriptionHeight = Description.GetComponent<RectTransform>().rect.height;
            // Example: a name of 80 and a description of 600 give 95 + 80 + 50 + 600 + 95 = 920.
            var requiredHeight = OuterPadding + appNameHeight + InnerSpacing + descriptionHeight + OuterPadding;

            var contentRect = Content.GetComponent<RectTransform>();
            // Skips writing sizeDelta when the height already matches, so the layout is not
            // touched every frame.
            if (Mathf.Abs(contentRect.rect.height - requiredHeight) < 0.0001)
                return;

            // A width delta of 0 leaves the width as the anchors set it.
            contentRect.sizeDelta = new Vector2(0f, requiredHeight);
        }
    }
}
