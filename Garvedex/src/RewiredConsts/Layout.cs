/*
 * Layout IDs are kept per controller type, and each nested class numbers its own layouts, so
 * Default is 0 in all four.
 */
namespace RewiredConsts
{
    public static class Layout
    {
        public static class CustomController
        {
            public const int Default = 0;
        }

        public static class Joystick
        {
            public const int Default = 0;
            /// <summary>
            /// Japan is 2, and no joystick layout 1 is declared.
            /// </summary>
            public const int Japan = 2;
        }

        public static class Keyboard
        {
            public const int Default = 0;
        }

        public static class Mouse
        {
            public const int Default = 0;
        }
    }
}
