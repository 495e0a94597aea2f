namespace NatCamU.Extended
{
    using NatCamU.Core.Utilities;
    using UnityEngine;

    /// <summary>
    /// Metadata callback.
    /// </summary>
    /// <param name="metadata">Instance.</param>
    [ExtDoc(102)]
    public delegate void MetadataCallback<Metadata> (Metadata metadata) where Metadata : IMetadata;

    /// <summary>
    /// Photo saved callback.
    /// </summary>
    /// <param name="mode">The saving mode used.</param>
    /// <param name="path">The local path (if any) where the photo was saved. This will be empty if the save mode includes saving to gallery.</param>
    [ExtDoc(104)]
    public delegate void SaveCallback (SaveMode mode, string path);
}
