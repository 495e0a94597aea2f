/*
 * On Start, looks up the chosen string resource, upper-cases it when IsCaps is set, and writes it
 * into a TextMeshProUGUI element. The text is set once and not refreshed afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class InitTextMeshProStringValue : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI TextMeshProEl;

        public global::Assets.Resources.StringResources.StringResources StringResource;

        public bool IsCaps;

        void Start()
        {
            var strValue = StringResourcesHelper.GetResource(StringResource);

            // ToUpper uses the current culture's casing rules.
            if (this.IsCaps)
            {
                strValue = strValue.ToUpper();
            }

            this.TextMeshProEl.text = strValue;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
