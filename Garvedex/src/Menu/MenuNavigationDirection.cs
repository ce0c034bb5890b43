/*
 * Axis of menu navigation: Vertical is 0 and Horizontal is 1.
 */
namespace Garvedex.Menu
{
    public enum MenuNavigationDirection
    {
        Vertical,
        Horizontal
    }
}
