/*
 * Declares the Rediscovery step classes of Garvedex.Progressions.Rediscovery, and each holds only
 * an empty nested Data struct. None of them derives from ProgressionBase or MonoBehaviour, so they
 * carry no behaviour and serve only as names. Code refers to a step's data through its class, for
 * example AppleTreeGrowthProgression.Data.
 */
namespace Garvedex.Progressions.Rediscovery
{
    public class AppleTreeGrowthProgression
    {
        /// <summary>
        /// With no fields, default(Data) is the only value, and any two Data values compare equal
        /// under Equals.
        /// </summary>
        public struct Data
        {
        }
    }

    public class RemoveTreeHillWeedsProgression
    {
        public struct Data
        {
        }
    }

    public class GrowApplesOnTreeProgression
    {
        public struct Data
        {
        }
    }

    public class RediscoveryCalendarProgression
    {
        public struct Data
        {
        }
    }

    public class FlowerBedWeedsProgression
    {
        public struct Data
        {
        }
    }

    public class PlantMorePlantsProgression
    {
        public struct Data
        {
        }
    }

    public class DaisyPetalPullProgression
    {
        public struct Data
        {
        }
    }

    /// <summary>
    /// This class has no Progression suffix, like several below, yet it has the same shape: no
    /// members besides the empty Data.
    /// </summary>
    public class CouchHiddenObject
    {
        public struct Data
        {
        }
    }

    public class WatchTV
    {
        public struct Data
        {
        }
    }

    public class ReadNewspaperHint
    {
        public struct Data
        {
        }
    }

    public class QuinnArtCorner
    {
        public struct Data
        {
        }
    }

    public class QuinnSendIt
    {
        public struct Data
        {
        }
    }

    public class QuinnWaitForAnswer
    {
        public struct Data
        {
        }
    }

    public class UseAndClogToilet
    {
        public struct Data
        {
        }
    }

    public class BathroomWindow
    {
        public struct Data
        {
        }
    }

    public class ReceiveLooperProgression
    {
        public struct Data
        {
        }
    }

    public class WashLaundryProgression
    {
        public struct Data
        {
        }
    }

    public class FindMailboxKeyProgression
    {
        public struct Data
        {
        }
    }

    public class OpenMailBoxProgression
    {
        public struct Data
        {
        }
    }

    public class CakeGetsPickedUpProgression
    {
        public struct Data
        {
        }
    }

    public class WaitForBakeContestResultProgression
    {
        public struct Data
        {
        }
    }

    public class ReadBakeResultLetterProgression
    {
        public struct Data
        {
        }
    }

    /// <summary>
    /// Like the others, it declares no constructor, so only the implicit public parameterless one
    /// exists.
    /// </summary>
    public class RediscoveryMusicShuffle
    {
        public struct Data
        {
        }
    }
}
