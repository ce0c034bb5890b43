/*
 * Collects small shared enums for directions, ages, wearables and their spots, cooking and sauces,
 * save clearing, parcels, shapes, movement bodies, position modes and select-mode styles. Values
 * without explicit numbers count up from zero in declaration order.
 */
using System;

namespace Garvedex
{
    public enum Direction
    {
        Left,
        Right,
        Front,
        Back,
        Up,
        Down
    }

    /// <summary>
    /// Explicitly int-backed; Baby is 0 and SeriousAdult is 6, so inserting a member in between
    /// shifts every later value.
    /// </summary>
    public enum GarvedexAge : int
    {
        Baby,
        Toddler,
        Child,
        Adult,
        Senior,
        SeriousChild,
        SeriousAdult
    }

    /// <summary>
    /// None is 0, so default(WearableType) means nothing is worn.
    /// </summary>
    public enum WearableType
    {
        None,
        BathingHuebli,
        GymBand,
        Sunglasses80s,
        PartyHat1,
        PartyHat2,
        BabyHuebli,
        ChefsHat,
        HearingAid,
        SeniorGlasses,
        PropellerHat,
        NerdGlasses,
        WorkHelmet,
        NewspaperHat,
        Necktie,
        BrimStrawHat,
        PuzzleHat,
        SeniorCloth,
        SeniorHat,
        BabyHuebliAlternative,
        MelonHat,
        DunceHat,
        LeafCrone,
        SunflowerHat,
        GraduationHat,
    }

    public enum WearableSpot
    {
        None,
        Head,
        Eyes,
        Ears
    }

    /// <summary>
    /// Raw is 0, so a default CookState reads as raw.
    /// </summary>
    public enum CookState : uint
    {
        Raw,
        Cooked,
        Overcooked
    }

    public enum PastaSauceType : uint
    {
        Tomato,
        Carrot,
        Pumpkin,
        Apple,
        Banana,
        Sausage,
        Egg,
        Eggplant,
        Zucchini,
        Mushroom,
    }

    /// <summary>
    /// Ordered from least to most data cleared.
    /// </summary>
    public enum ClearDataOnLevelStartMode
    {
        DontClearSave,
        ClearLevelSave,
        ClearFullGameSave
    }

    /// <summary>
    /// A bit flags enum: Package uses bit 0 (1) and Letter bit 2 (4), so Package | Letter is 5 and
    /// a HasFlag test works per type. None (0) matches no type.
    /// </summary>
    [Flags]
    public enum ParcelType
    {
        None = 0,

        Package = 1 << 0,
        Letter = 1 << 2,
    }

    public enum FittingGameShape
    {
        Square,
        Triangle,
        Circle
    }

    public enum MoveBody
    {
        Transform,
        Rigidbody
    }

    public enum PlayerPositionMode
    {
        Player,
        Camera
    }

    public enum SelectModeMode
    {
        SnapMoveHover,
        FreeMoveCursor,
        OldDemoPointing
    }
}
