/*
 * Groups the School step classes under Garvedex.Progressions.School. Each is a plain class with
 * nothing but an empty nested Data struct, so none holds state or runs code.
 */
namespace Garvedex.Progressions.School
{
    /// <summary>
    /// Every class here declares a type named Data, so code outside must qualify it by its class,
    /// as in SchoolHallwayPlaytimeProgression.Data.
    /// </summary>
    public class SchoolHallwayPlaytimeProgression
    {
        public struct Data
        {
        }
    }

    public class SchoolHallwayBasketballInBinProgression
    {
        public struct Data
        {
        }
    }

    public class ClassRoomIntroProgression
    {
        public struct Data
        {
        }
    }

    public class GetPenProgression
    {
        public struct Data
        {
        }
    }

    public class PaperPlaneProgression
    {
        public struct Data
        {
        }
    }

    public class ReachConfiscatedToysProgression
    {
        public struct Data
        {
        }
    }

    public class ReadLetterProgression
    {
        public struct Data
        {
        }
    }

    public class AnswerLetterProgression
    {
        public struct Data
        {
        }
    }

    public class MathClassProgression
    {
        public struct Data
        {
        }
    }

    /// <summary>
    /// No member links ArtDrawing1 to ArtClass2Progression or sets an order between the steps, and
    /// declaration order has no effect at run time.
    /// </summary>
    public class ArtDrawing1
    {
        public struct Data
        {
        }
    }

    public class DrinkGrossPaintProgression
    {
        public struct Data
        {
        }
    }

    public class TemperatureProgression
    {
        public struct Data
        {
        }
    }

    public class GlobeProgression
    {
        public struct Data
        {
        }
    }

    public class TeachersDeskProgression
    {
        public struct Data
        {
        }
    }

    public class EvaluationOutro
    {
        public struct Data
        {
        }
    }

    public class DoorToClass2Progression
    {
        public struct Data
        {
        }
    }

    public class MathClass2Progression
    {
        public struct Data
        {
        }
    }

    /// <summary>
    /// As with every Data here, new Data() and default(Data) give the same value, because there are
    /// no fields to set.
    /// </summary>
    public class ArtClass2Progression
    {
        public struct Data
        {
        }
    }
}
