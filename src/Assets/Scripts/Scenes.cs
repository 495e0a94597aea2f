/*
 * Enumerates seven scenes, from FirstScene at zero to SignCheckScene at six.
 */
namespace Assets.Scripts
{
    public enum Scenes
    {
        FirstScene,
        DetectScene,
        AllSignsScene,
        SignInfoScene,
        SettingsScene,
        AppInfoScene,
        SignCheckScene
    }
}
