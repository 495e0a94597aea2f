public static class IOSAudioSessionCategoryManager
{
    public static void InitIOSAudioSessionCategory()
    {
#if !UNITY_EDITOR && UNITY_IOS
        AudioSessionMixWithOthersSetter.SetIsAllowMixing(true);
#endif
    }
}
