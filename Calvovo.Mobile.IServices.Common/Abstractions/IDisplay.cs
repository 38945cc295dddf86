/*
 * Exposes the screen size and the four safe-area insets as read-only integers for layout code.
 */
namespace Calvovo.Mobile.IServices.Common.Abstractions
{
    public interface IDisplay
    {
        int ScreenHeight { get; }
        int ScreenWidth { get; }
        int SafeAreaInsetLeft { get; }
        int SafeAreaInsetRight { get; }
        int SafeAreaInsetTop { get; }
        int SafeAreaInsetBottom { get; }
    }
}
