/// <summary>
/// Declares three delegate types that each take a SoundTrack; two of them also take a float time
/// offset.
/// </summary>
public delegate void CompleteSound(SoundTrack track, float time_offset);

public delegate void DestroySound(SoundTrack track, bool atEndOfSound, float time_offset);

public delegate void ProcessingSound(SoundTrack track);
