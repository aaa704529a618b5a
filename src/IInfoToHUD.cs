/// <summary>
/// An object that names itself on the HUD when the player aims at it.
/// </summary>
public interface IInfoToHUD
{
    string GetHUDInfo();
}
