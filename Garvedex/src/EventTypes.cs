/*
 * Defines the payload structs for possession events. Each one carries the Possessor involved, and
 * the possess, unpossess and leave events also carry the Controllable.
 */
namespace Garvedex
{
    public struct PossessorAbortTransitionEvent
    {
        public Possessor Possessor;
    }

    /// <summary>
    /// Carries the Controllable being left; PossessorUnpossessedEvent carries only the Possessor.
    /// </summary>
    public struct PossessorUnpossessEvent
    {
        public Possessor Possessor;
        public Controllable Controllable;
    }

    public struct PossessorUnpossessedEvent
    {
        public Possessor Possessor;
    }

    public struct PossessorPossessEvent
    {
        public Possessor Possessor;
        public Controllable Controllable;
    }

    public struct PossessorLeaveControllableEvent
    {
        public Possessor Possessor;
        public Controllable Controllable;
    }

    public struct QuickPossessStartedEvent
    {
        public Possessor Possessor;
    }

    public struct SelectModePossessStartedEvent
    {
        public Possessor Possessor;
    }
}
