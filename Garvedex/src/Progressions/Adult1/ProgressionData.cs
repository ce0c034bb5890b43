/*
 * Declares the Adult1 progression and respawning classes, each holding only an empty nested Data
 * struct. None of these types has members here, so every Data value equals its default.
 */
namespace Garvedex.Progressions.Adult1
{
    public class DeliverParcelsProgressionBase
    {
        public struct Data
        {
        }
    }

    public class Work8StartToWalkHomeProgression
    {
        public struct Data
        {
        }
    }

    /// <summary>
    /// Spawner and respawning classes follow the same shape as the progressions: a class with one
    /// empty Data struct.
    /// </summary>
    public class ParcelSpawner
    {
        public struct Data
        {
        }
    }

    public class ParcelRespawning
    {
        public struct Data
        {
        }
    }

    public class Work2EnterWorkProgression
    {
        public struct Data
        {
        }
    }

    public class Work2WaitForBusProgression
    {
        public struct Data
        {
        }
    }

    public class ReturnHome1EatDinnerProgression
    {
        public struct Data
        {
        }
    }

    public class ConveyorBeltRespawning
    {
        public struct Data
        {
        }
    }

    public class PlayfulWorkBreakReadyProgression
    {
        public struct Data
        {
        }
    }

    public class PlayfulWorkSortPackages1Progression
    {
        public struct Data
        {
        }
    }

    public class PlayfulWorkCartProgression
    {
        public struct Data
        {
        }
    }

    public class PlayfulWorkConveyorBeltsProgression
    {
        public struct Data
        {
        }
    }

    public class PlayfulMorningEatBreakfast
    {
        public struct Data
        {
        }
    }

    public class PlayfulMorningSpotPlantPot
    {
        public struct Data
        {
        }
    }

    public class PlayfulMorningFindSeed
    {
        public struct Data
        {
        }
    }

    public class PlayfulMorningPlantSeed
    {
        public struct Data
        {
        }
    }

    public class PlayfulMorningBusArrives
    {
        public struct Data
        {
        }
    }
}
