/*
 * Names each level by a fixed 32-bit id rather than a sequential index, so a level keeps its
 * number when members are added, removed or reordered. Enum.TryParse also accepts numeric strings
 * and succeeds for numbers that match no member, so check Enum.IsDefined when only named levels
 * are valid.
 */
namespace Garvedex.Levels
{
    // Cast to uint if you need an underlying id,
    // cast to string if you need the readable name.
    // Use TryParse if you are parsing from a string.
    public enum LevelEnum : uint
    {
        /// <summary>
        /// Zero is the default of any LevelEnum field or of default(LevelEnum), so an unset level
        /// reads as Invalid.
        /// </summary>
        Invalid = 0,
        DemoTutorial = 714872943,
        /// <summary>
        /// Values such as 2878004898 exceed int.MaxValue (2147483647), which is why the underlying
        /// type must stay uint; an unchecked cast to int would make it negative.
        /// </summary>
        DemoApartmentLevel = 2878004898,
        Lobby = 2268206723,
        Childhood = 746103765,
        Adult1_1_1_Work = 3991521366,
        Adult1_1_2_ReturnHome = 4006727919,
        Adult1_1_3_Morning = 4005909436,
        Adult1_2_1_Work = 2939582524,
        Adult1_2_2_ReturnHome = 4036747043,
        Adult1_2_3_Morning = 2970747811,
        Adult1_3_1_Work = 2969995120,
        Adult1_3_2_ReturnHome = 3002731325,
        Adult1_3_3_Get_Up_Short = 4083118371,
        Adult1_3_4_Shower_Short = 3016791716,
        Adult1_3_5_Breakfast_Short = 884890839,
        Adult1_4_1_Enter_Work_Stamp_Short = 4113924183,
        Adult1_4_2_Drop_Package_Short = 4113105956,
        Adult1_4_3_Enter_Home_Short = 3063097764,
        Adult1_4_4_Get_Up_Short = 3062738033,
        Adult1_4_5_Breakfast_Short = 2013188593,
        Adult1_5_1_Stamp_Short = 946468465,
        Adult1_5_2_Drop_Package_Short = 946043198,
        Adult1_5_3_Get_Up_Short = 4191461054,
        Adult1_6_1_Drop_Package_Short = 4207420043,
        Adult1_7_1_Morning_Work_Appears = 3124315659,
        Adult1_8_1_Work_Start_Walking_Home = 3140340440,
        Adult1_9_1_WalkHomeTransition = 2074013528,
        Adult1_10_1_PlayfulMorning = 3154335039,
        Adult1_11_1_PlayfulWork = 3187529996,
        SchoolLevel = 2121203340,
        SchoolLevel_Part2 = 4267492287,
        Rediscovery = 3217942591,
        Senior = 3233901580,
        MiniGame_Race_Bedroom = 870802336,
        MiniGame_Race_Kitchen = 1678281044,
        MiniGame_MuesliWarrior = 3010433445,
        Debug = 775055325,
        Credits = 2620808642,
    }
}
