/*
 * On Start, writes a default for each of three PlayerPrefs keys only when that key is missing, so
 * values already saved are kept. The defaults are RamkaToggle 0, ReliefToggle 1 and ScaleValue
 * 1.2.
 */
using UnityEngine;

namespace Assets.Scripts
{
    class InitPlayerPrefs : MonoBehaviour
    {
        // Use this for initialization.
        void Start()
        {
            if (!PlayerPrefs.HasKey("RamkaToggle"))
            {
                PlayerPrefs.SetInt("RamkaToggle", 0);
            }

            if (!PlayerPrefs.HasKey("ReliefToggle"))
            {
                PlayerPrefs.SetInt("ReliefToggle", 1);
            }

            if (!PlayerPrefs.HasKey("ScaleValue"))
            {
                PlayerPrefs.SetFloat("ScaleValue", 1.2f);
            }
        }
    }
}
