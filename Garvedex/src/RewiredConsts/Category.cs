/*
 * Category IDs run without gaps from 0 to 4 in declaration order, unlike the action IDs.
 */
namespace RewiredConsts
{
    public static class Category
    {
        public const int Default = 0;
        public const int Menu = 1;
        public const int GameUI = 2;
        public const int CheatCodes = 3;
        public const int ChooseController = 4;
    }
}
