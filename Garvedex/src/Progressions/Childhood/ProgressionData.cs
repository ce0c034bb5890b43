/*
 * Declares the Childhood progression classes, each holding only an empty nested Data struct. Each
 * Data struct has no fields, so every value of it equals its default, and the classes themselves
 * add no members here.
 */
namespace Garvedex.Progressions.Childhood
{
    public class ParentSnoreDoorProgression
    {
        public struct Data
        {
        }
    }

    public class PossessBallProgression
    {
        public struct Data
        {
        }
    }

    public class ShapeGameProgression
    {
        public struct Data
        {
        }
    }

    public class FirstPuzzlePiecesProgression
    {
        public struct Data
        {
        }
    }

    public class MobileeSelectModeProgression
    {
        public struct Data
        {
        }
    }

    public class ToyBlocksProgression
    {
        public struct Data
        {
        }
    }

    public class LetterBlocksNarrationsProgression
    {
        public struct Data
        {
        }
    }

    public class RingGameProgression
    {
        public struct Data
        {
        }
    }

    public class XylophoneProgression
    {
        public struct Data
        {
        }
    }

    public class BabyPhoneProgression
    {
        public struct Data
        {
        }
    }

    public class LivingRoomPlayMusic1Progression
    {
        public struct Data
        {
        }
    }

    public class LivingRoomPlayMusic2Progression
    {
        public struct Data
        {
        }
    }

    public class LivingRoomUnpotPlantProgression
    {
        public struct Data
        {
        }
    }

    public class LivingRoomPaintCarpetProgression
    {
        public struct Data
        {
        }
    }

    public class LivingRoomPaintFloorProgression
    {
        public struct Data
        {
        }
    }

    public class CalendarProgression
    {
        public struct Data
        {
        }
    }

    public class CookieJarProgression
    {
        public struct Data
        {
        }
    }

    /// <summary>
    /// From here the Birthday classes drop the Progression suffix, but they have the same shape as
    /// the others: a class holding one empty Data struct.
    /// </summary>
    public class BirthdaySetTable
    {
        public struct Data
        {
        }
    }

    public class BirthdayCake
    {
        public struct Data
        {
        }
    }

    public class BirthdayPartyBomb
    {
        public struct Data
        {
        }
    }

    public class BirthdayGifts
    {
        public struct Data
        {
        }
    }

    public class BirthdayPresent
    {
        public struct Data
        {
        }
    }

    public class BirthdayCandles
    {
        public struct Data
        {
        }
    }

    public class BirthdayCelebration
    {
        public struct Data
        {
        }
    }

    public class BirthdayDoorToChildRoom
    {
        public struct Data
        {
        }
    }

    public class BedroomKillTimeProgression
    {
        public struct Data
        {
        }
    }

    public class BedroomFairyLightsProgression
    {
        public struct Data
        {
        }
    }

    public class BedroomPlushiesProgression
    {
        public struct Data
        {
        }
    }

    public class BedroomReadProgression
    {
        public struct Data
        {
        }
    }

    public class BedroomGameboyProgression
    {
        public struct Data
        {
        }
    }

    public class BedroomGameBoyGameProgression
    {
        public struct Data
        {
        }
    }

    public class BedroomPackSchoolBagProgression
    {
        public struct Data
        {
        }
    }

    public class BedroomGoToBedProgression
    {
        public struct Data
        {
        }
    }
}
