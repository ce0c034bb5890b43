/*
 * Gathers per-level save data. Each struct collects the nested Data values of the progression and
 * spawner types used in one level, so that level's progression state can be held and passed as one
 * value. The structs contain fields only and no logic; each referenced type defines what its Data
 * holds. Several delivery levels repeat the same trio of parcel delivery, spawner and respawn
 * data. A few fields use a GUID-keyed dictionary where a level has several instances of one
 * progression.
 */
using System.Collections.Generic;
using Garvedex.Progressions.Adult1;
using Garvedex.Progressions.Childhood;
using Garvedex.Progressions.Rediscovery;
using Garvedex.Progressions.School;
using Garvedex.Progressions.Senior;
using Garvedex.Progressions.Transition;
using Garvedex.SerialisableGuid;

namespace Garvedex.Core.Application.State
{
    /// <summary>
    /// Parcel delivery, spawning and respawning state plus the walk-home start step. The same
    /// parcel trio appears in Adult_1_1, Adult_2_1 and Adult_3_1, so changing one of those Data
    /// types affects all four structs.
    /// </summary>
    public struct Adult_8_1_LevelData
    {
        public DeliverParcelsProgressionBase.Data DeliverParcelsProgression;
        public Work8StartToWalkHomeProgression.Data StartWalkHomeProgression;
        public ParcelSpawner.Data ParcelSpawner;
        public ParcelRespawning.Data ParcelRespawning;
    }
    
    /// <summary>
    /// Only the shared parcel trio; the field names match Adult_3_1.
    /// </summary>
    public struct Adult_1_1_LevelData
    {
        public DeliverParcelsProgressionBase.Data DeliverParcelsProgression;
        public ParcelSpawner.Data ParcelSpawner;
        public ParcelRespawning.Data ParcelRespawning;
    }
    
    /// <summary>
    /// Adds the enter-work and wait-for-bus steps alongside the shared parcel trio.
    /// </summary>
    public struct Adult_2_1_LevelData
    {
        public Work2EnterWorkProgression.Data EnterWorkProgression;
        public DeliverParcelsProgressionBase.Data DeliverParcelsProgression;
        public Work2WaitForBusProgression.Data WaitBusProgression;
        public ParcelSpawner.Data ParcelSpawner;
        public ParcelRespawning.Data ParcelRespawning;
    }
    
    /// <summary>
    /// Holds a single dinner progression and, unlike the other Adult structs, carries no parcel
    /// data.
    /// </summary>
    public struct Adult_1_2_LevelData
    {
        public ReturnHome1EatDinnerProgression.Data DinnerProgression;
    }
    
    /// <summary>
    /// Has the same three fields as Adult_1_1, but the two are distinct types. A value of one can't
    /// be assigned to the other without copying each field.
    /// </summary>
    public struct Adult_3_1_LevelData
    {
        public DeliverParcelsProgressionBase.Data DeliverParcelsProgression;
        public ParcelSpawner.Data ParcelSpawner;
        public ParcelRespawning.Data ParcelRespawning;
    }

    /// <summary>
    /// The largest level struct; blank lines group its fields by activity: bedroom-door and ball,
    /// shape and puzzle games, mobile and blocks, music, plant, painting, calendar and cookie jar,
    /// birthday, and bedroom evening.
    /// </summary>
    public struct ChildhoodLevelData
    {
        public ParentSnoreDoorProgression.Data SnoreDoorProgression;
        public PossessBallProgression.Data PossessBallProgression;

        public ShapeGameProgression.Data ShapeGameProgression;
        public FirstPuzzlePiecesProgression.Data FirstPuzzlePiecesProgression;

        public MobileeSelectModeProgression.Data MobileeSelectModeProgression;
        public ToyBlocksProgression.Data ToyBlocksProgression;
        public LetterBlocksNarrationsProgression.Data LetterBlocksNarrationsProgression;
        public RingGameProgression.Data RingGameProgression;

        public XylophoneProgression.Data XylophoneProgression;
        public BabyPhoneProgression.Data BabyPhoneProgression;
        public LivingRoomPlayMusic1Progression.Data LivingRoomPlayMusic1Progression;
        public LivingRoomPlayMusic2Progression.Data LivingRoomPlayMusic2Progression;

        public LivingRoomUnpotPlantProgression.Data LivingRoomUnpotPlantProgression;

        public LivingRoomPaintCarpetProgression.Data LivingRoomPaintCarpetProgression;
        public LivingRoomPaintFloorProgression.Data LivingRoomPaintFloorProgression;
        
        public CalendarProgression.Data CalendarProgression;
        public CookieJarProgression.Data CookieJarProgression;

        public BirthdaySetTable.Data BirthdaySetTable;
        public BirthdayCake.Data BirthdayCake;
        public BirthdayPartyBomb.Data BirthdayPartyBomb;
        public BirthdayGifts.Data BirthdayGifts;
        /// <summary>
        /// Keyed by GUID so each present keeps its own Data. In default(ChildhoodLevelData) this
        /// field is null and must be created before entries are added. Copying the struct copies
        /// only the reference, so both copies share one dictionary.
        /// </summary>
        public Dictionary<GUID, BirthdayPresent.Data> BirthdayPresents;
        public BirthdayCandles.Data BirthdayCandles;

        public BirthdayCelebration.Data BirthdayCelebration;
        public BirthdayDoorToChildRoom.Data BirthdayDoorToChildRoom;
        
        public BedroomKillTimeProgression.Data BedroomKillTime;
        public BedroomFairyLightsProgression.Data BedroomFairyLights;
        public BedroomPlushiesProgression.Data BedroomPlushies;
        public BedroomReadProgression.Data BedroomReading;
        public BedroomGameboyProgression.Data BedroomGameboy;
        /// <summary>
        /// GUID-keyed like BirthdayPresents, with the same null default and the same shared
        /// reference on copy.
        /// </summary>
        public Dictionary<GUID, BedroomGameBoyGameProgression.Data> BedroomGameBoyGames;
        public BedroomPackSchoolBagProgression.Data BedroomPackSchoolBag;
        public BedroomGoToBedProgression.Data BedroomGoToBed;
    }

    /// <summary>
    /// Parcel spawner and respawn data without DeliverParcelsProgressionBase, plus one respawn Data
    /// per conveyor belt in the GUID-keyed ConveyorBeltRespawning.
    /// </summary>
    public struct PlayfulWorkLevelData
    {
        public ParcelSpawner.Data ParcelSpawner;
        public ParcelRespawning.Data ParcelRespawning;
        /// <summary>
        /// Null in a default instance, like every dictionary field here, so readers must handle a
        /// missing dictionary.
        /// </summary>
        public Dictionary<GUID, ConveyorBeltRespawning.Data> ConveyorBeltRespawning;
        public PlayfulWorkBreakReadyProgression.Data PlayfulWorkBreakReadyProgression;
        public PlayfulWorkSortPackages1Progression.Data PlayfulWorkSortPackages1Progression;
        public PlayfulWorkCartProgression.Data PlayfulWorkCartProgression;
        public PlayfulWorkConveyorBeltsProgression.Data PlayfulWorkConveyorBeltsProgression;
    }

    /// <summary>
    /// Hallway and classroom progressions for the first school level. The basketball dictionary
    /// holds one Data per GUID key and stays null until created.
    /// </summary>
    public struct School1LevelData
    {
        public SchoolHallwayPlaytimeProgression.Data SchoolHallwayPlayTimeProgression;
        public Dictionary<GUID, SchoolHallwayBasketballInBinProgression.Data> SchoolHallwayBasketBallInBinProgressions;

        public ClassRoomIntroProgression.Data ClassRoomIntroProgression;
        public GetPenProgression.Data GetPenProgression;
        public PaperPlaneProgression.Data PaperPlaneProgression;
        public ReachConfiscatedToysProgression.Data ReachConfiscatedToysProgression;
        public ReadLetterProgression.Data ReadLetterProgression;
        public AnswerLetterProgression.Data AnswerLetterProgression;
        public MathClassProgression.Data MathClassProgression;
        public ArtDrawing1.Data ArtDrawing1;
        public DrinkGrossPaintProgression.Data DrinkGrossPaintProgression;
        public TemperatureProgression.Data TemperatureProgression;
        public GlobeProgression.Data GlobeProgression;
        public TeachersDeskProgression.Data TeachersDeskProgression;
        public EvaluationOutro.Data EvaluationOutro;
    }

    /// <summary>
    /// Only three steps: the door to class, maths and art.
    /// </summary>
    public struct School2LevelData
    {
        public DoorToClass2Progression.Data DoorToClass2Progression;
        public MathClass2Progression.Data MathClass2Progression;
        public ArtClass2Progression.Data ArtClass2Progression;
    }
    
    /// <summary>
    /// Several field names differ from their type names. For example, CouchHiddenObject.Data is
    /// stored as CouchHiddenObjectsProgression and RediscoveryCalendarProgression.Data as
    /// CalendarProgression, so trace usages by type as well as by field.
    /// </summary>
    public struct RediscoveryLevelData
    {
        public AppleTreeGrowthProgression.Data AppleTreeGrowthProgression;
        public RemoveTreeHillWeedsProgression.Data RemoveTreeHillWeedsProgression;
        public GrowApplesOnTreeProgression.Data GrowApplesOnTreeProgression;
        public RediscoveryCalendarProgression.Data CalendarProgression;
        public FlowerBedWeedsProgression.Data FlowerBedWeedsProgression;
        public PlantMorePlantsProgression.Data PlantMorePlantsProgression;
        public DaisyPetalPullProgression.Data DaisyPetalPullProgression;
        public CouchHiddenObject.Data CouchHiddenObjectsProgression;
        public WatchTV.Data WatchTVProgression;
        public ReadNewspaperHint.Data ReadNewspaperHintProgression;
        public QuinnArtCorner.Data QuinnArtCornerProgression;
        public QuinnSendIt.Data SendQuinnDrawingProgression;
        public QuinnWaitForAnswer.Data WaitQuinnAnswerProgression;
        public UseAndClogToilet.Data UseAndClogToiletProgression;
        public BathroomWindow.Data BathroomWindowProgression;
        public ReceiveLooperProgression.Data ReceiveLooperProgression;
        public WashLaundryProgression.Data WashLaundryProgression;
        public FindMailboxKeyProgression.Data FindMailboxKeyProgression;
        public OpenMailBoxProgression.Data OpenMailboxProgression;
        public CakeGetsPickedUpProgression.Data CakeGetsPickedUpProgression;
        public WaitForBakeContestResultProgression.Data WaitForCakeContestResultsProgression;
        public ReadBakeResultLetterProgression.Data ReadBakingResultLetterProgression;
        public RediscoveryMusicShuffle.Data MusicShuffle;
    }
    
    /// <summary>
    /// Five morning steps, each field named without the Progression suffix.
    /// </summary>
    public struct PlayfulMorningLevelData
    {
        public PlayfulMorningEatBreakfast.Data EatBreakfast;
        public PlayfulMorningSpotPlantPot.Data SpotPlantPot;
        public PlayfulMorningFindSeed.Data FindSeed;
        public PlayfulMorningPlantSeed.Data PlantSeed;
        public PlayfulMorningBusArrives.Data BusArrives;
    }

    /// <summary>
    /// Six numbered walk segments plus four playground activities.
    /// </summary>
    public struct WalkHomeTransitionLevelData
    {
        public TransitionWalk1.Data TransitionWalk1;
        public TransitionWalk2.Data TransitionWalk2;
        public TransitionWalk3.Data TransitionWalk3;
        public TransitionWalk4.Data TransitionWalk4;
        public TransitionWalk5.Data TransitionWalk5;
        public TransitionWalk6.Data TransitionWalk6;
        public Playground1Swing.Data Playground1Swing;
        public Playground2Slide.Data Playground2Slide;
        public RoundaboutProgression.Data Roundabout;
        public SpringRiderProgression.Data SpringRider;
    }

    /// <summary>
    /// Home steps come first, followed after a blank line by the park steps, pond and signposts.
    /// </summary>
    public struct SeniorLevelData
    {
        public SpendTimeProgression.Data SpendTimeProgression;
        public DenturesProgression.Data DenturesProgression;
        public GrowPlantProgression.Data GrowPlantProgression;
        public CandleStickProgression.Data CandleStickProgression;
        public PillConsumingProgression.Data PillConsumingProgression;

        public ParkEntryProgression.Data ParkEntryProgression;
        public ParkMiddleProgression.Data ParkMiddleProgression;
        public ParkBirdAmbienceProgression.Data ParkBirdAmbienceProgression;
        public ParkStackingZoneProgression.Data ParkStackingZoneProgression;
        public PondProgression.Data PondProgression;
        public NewspaperBoatProgression.Data NewspaperBoatProgression;
        public BirdWaySignProgression.Data BirdWaySignProgression;
    }
}
