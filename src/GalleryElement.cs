/// <summary>
/// A banknote in FirstScene's gallery: a tap on it while on top opens it like a BanknotesScreen button.
/// </summary>
public class GalleryElement : GoToSignsSceneFromBanknotes
{
    public void OnClick() { GoToSignsSceneOnClick(); }
}
