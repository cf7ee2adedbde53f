namespace Telretor.Popups
{
  /// <summary>
  /// A popup shows and hides as a screen does: it fades itself unless CustomShow/CustomHide animate
  /// it, OnShow runs the show action and OnHide the hide action (hideAction).
  /// </summary>
  public class Popup : Telretor.Screens.Screen
  {
  }
}
