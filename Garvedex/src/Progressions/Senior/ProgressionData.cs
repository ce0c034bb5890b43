/*
 * Holds the Senior step classes of Garvedex.Progressions.Senior. Each is an empty class around an
 * empty Data struct, with no fields, no methods and no base type beyond object.
 */
namespace Garvedex.Progressions.Senior
{
    /// <summary>
    /// Each nested Data is a separate type from every other class's Data, so one class's Data
    /// cannot be passed where another's is expected.
    /// </summary>
    public class SpendTimeProgression
    {
        public struct Data
        {
        }
    }

    public class DenturesProgression
    {
        public struct Data
        {
        }
    }

    public class GrowPlantProgression
    {
        public struct Data
        {
        }
    }

    public class CandleStickProgression
    {
        public struct Data
        {
        }
    }

    public class PillConsumingProgression
    {
        public struct Data
        {
        }
    }

    public class ParkEntryProgression
    {
        public struct Data
        {
        }
    }

    public class ParkMiddleProgression
    {
        public struct Data
        {
        }
    }

    public class ParkBirdAmbienceProgression
    {
        public struct Data
        {
        }
    }

    public class ParkStackingZoneProgression
    {
        public struct Data
        {
        }
    }

    public class PondProgression
    {
        public struct Data
        {
        }
    }

    public class NewspaperBoatProgression
    {
        public struct Data
        {
        }
    }

    public class BirdWaySignProgression
    {
        public struct Data
        {
        }
    }
}
