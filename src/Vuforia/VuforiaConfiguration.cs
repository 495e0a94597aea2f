/*
 * Serializable VuforiaAbstractConfiguration subclass that adds nothing beyond an empty public
 * constructor.
 */
using System;
using UnityEngine;


namespace Vuforia
{
    #region PUBLIC_STRUCTS_AND_ABSTRACT_CLASSES

    [Serializable]
    public class VuforiaConfiguration : VuforiaAbstractConfiguration
    {
        public VuforiaConfiguration()
        {
        }
    }

    #endregion // PUBLIC_STRUCTS_AND_ABSTRACT_CLASSES
}
