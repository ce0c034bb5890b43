/*
 * Controls a television's power and channel and reports whether it is on.
 */
namespace Garvedex
{
    public interface ITelevision
    {
        void TurnOn();
        void TurnOff();
        void ToggleOnOff();
        void ChangeChannel();
        bool TurnedOn { get; }
    }
}
