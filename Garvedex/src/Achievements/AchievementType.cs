/*
 * Lists the achievements as a uint enum whose members each carry an explicit, fixed number instead
 * of a position-based value. Because of that, adding, removing or reordering members leaves the
 * other members' values unchanged. The first group marks completed chapters and the rest are
 * individual feats.
 */
namespace Garvedex.Achievements
{
    public enum AchievementType : uint
    {
        /// <summary>
        /// Zero is the value of default(AchievementType), so an unset field or a failed parse reads
        /// as Invalid and not as a real achievement.
        /// </summary>
        Invalid = 0u,
        ChildhoodCompleted = 3904113476u,
        SchoolCompleted = 4111804877u,
        AdultCompleted = 3096049127u,
        RediscoveryCompleted = 3616021698u,
        SeniorCompleted = 1189378035u,
        
        FoundDucky = 2624381976u,
        BeansForBreakfast = 3778888466u,
        EmployeeOfTheMonth = 1916838076u,
        BackOnSchedule = 1183698642u,
        DeliciousTreat = 3344404331u,
        ComePrepared = 143723144u,
        PuzzleBeginner = 154015770u,
        PuzzleAmateur = 1313709890u,
        PuzzleChampion = 3610430177u,
        PuzzleMaster = 3326430501u,
        TasteTheRainbow = 210144228u,
        SoapyFlight = 3474431961u,
        HighNote = 3683508015u,
        MaximumMeal = 1794169328u,
        FiveSecondsRule = 1393662953u,
        Fashionista = 3122996501u,
        BookWorm = 3738776705u,
        CreativeCooking = 1371899400u,
        Sodaplosion = 2361789289u,
        FrequentFlyerClub = 444158851u,
        EmployeeOfTheYear = 3494515352u,
        PlantWhisperer = 1906484345u,
        DeepFried = 2643554379u,
        MostValuableHalfhead = 1397964714u,
        ThroughTheCeiling = 1116056310u,
    }
}
