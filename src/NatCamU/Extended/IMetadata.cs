namespace NatCamU.Extended
{
    using UnityEngine;

    /// <summary>
    /// Represents metadata objects.
    /// Notable implementations are `QRCode`.
    /// </summary>
    public interface IMetadata
    {
        /// <summary>
        /// Metadata rect. This is relative to the entire camera preview frame.
        /// </summary>
        Rect rect { get; }

        /// <summary>
        /// Original timestamp of the preview frame from which this object was detected. This is in Unix epoch milliseconds. 
        /// </summary>
        long timestamp { get; }

        /// <summary>
        /// Supplementary info for the metadata object. Notable examples include `BarcodeFormat` for NatCamQRCodeScanner, and `PickedImage` for NatCamPicker.
        /// </summary>
        object supplement { get; }

        /// <summary>
        /// Every object already has a public ToString from System.Object, so implementers satisfy
        /// this member without declaring one.
        /// </summary>
        string ToString();
    }
}
