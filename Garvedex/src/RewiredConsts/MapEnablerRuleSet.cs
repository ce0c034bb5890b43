/*
 * Two rule set IDs, 3 and 2; neither 0 nor 1 is declared.
 */
namespace RewiredConsts
{
    public static class MapEnablerRuleSet
    {
        public const int EnableGameInputInMenu = 3;
        public const int DisableGameInputInMenu = 2;
    }
}
