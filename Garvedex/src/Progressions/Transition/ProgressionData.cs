/*
 * Lists the Transition step classes in Garvedex.Progressions.Transition. Each wraps an empty Data
 * struct and nothing else, so none is a Component that can be added to a GameObject or activated.
 */
namespace Garvedex.Progressions.Transition
{
    public class TransitionWalk1
    {
        public struct Data
        {
        }
    }

    public class TransitionWalk2
    {
        public struct Data
        {
        }
    }

    public class TransitionWalk3
    {
        public struct Data
        {
        }
    }

    public class TransitionWalk4
    {
        public struct Data
        {
        }
    }

    public class TransitionWalk5
    {
        public struct Data
        {
        }
    }

    public class TransitionWalk6
    {
        public struct Data
        {
        }
    }

    public class Playground1Swing
    {
        public struct Data
        {
        }
    }

    public class Playground2Slide
    {
        public struct Data
        {
        }
    }

    public class RoundaboutProgression
    {
        public struct Data
        {
        }
    }

    /// <summary>
    /// Like every Data here, SpringRiderProgression.Data has no fields to set.
    /// </summary>
    public class SpringRiderProgression
    {
        public struct Data
        {
        }
    }
}
