/// <summary>
/// Data that a screen hangs on a UiItem (UiItem.SetUserData) to know what the item stands for; screens
/// derive their own kinds from it.
/// </summary>
public class UiItemUserData
{
}
