/*
 * Lists the display states of a select-mode UI element, from selectable to fading out.
 */
namespace Garvedex
{
    public enum SelectModeUIElementState
    {
        Selectable,
        OutOfRange,
        Selected,
        FadeOut
    }
}
