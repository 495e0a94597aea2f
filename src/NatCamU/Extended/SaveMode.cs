/*
 * Byte-sized flags enum of save modes; each member is a distinct bit, so several modes can be
 * combined.
 */
namespace NatCamU.Extended
{
    using System;
    using NatCamU.Core.Utilities;
    using UnityEngine;

    /// <summary>
    /// Enumeration specifying save mode.
    /// </summary>
    [ExtDoc(119)]
    [Flags]
    public enum SaveMode : byte
    {
        [ExtDoc(120)]
        SaveToAppDocuments = 1,
        /// <summary>
        /// Combined with SaveToAppDocuments, this gives the value 3.
        /// </summary>
        [ExtDoc(121)]
        SaveToPhotoGallery = 2,
        [ExtDoc(122)]
        SaveToPhotoAlbum = 4
    }
}
