/*
 * Defines integer action IDs for the Rewired input library, grouped by the category named in each
 * attribute, so other code can refer to actions by number instead of by name. Every member is a
 * compile-time constant, so C# copies its value into each call site when that code is compiled,
 * and a changed value reaches other assemblies only after they are rebuilt. Each number has to
 * equal the ID of the matching action in the Rewired input configuration, and nothing here checks
 * that. The attributes add only metadata: category and friendly name do not change the integer
 * value.
 */
namespace RewiredConsts
{
    /// <summary>
    /// Values do not follow declaration order or form one block per category. The Default group
    /// runs 2 to 15, while Menu mixes 16 to 19 with 24, 25, 44 and 49. A new action therefore
    /// cannot simply take the number after the last line of its group. Across the whole class no
    /// constant uses 0, 1, 26, 42 or 43.
    /// </summary>
    public static class Action
    {
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="MovementHorizontal")]
        public const int MovementHorizontal = 2;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="MovementVertical")]
        public const int MovementVertical = 3;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="CameraYaw")]
        public const int CameraYaw = 4;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="CameraPitch")]
        public const int CameraPitch = 5;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Enter Selection Mode")]
        public const int SelectionMode = 6;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="SelectNext")]
        public const int SelectNext = 7;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="SelectPrevious")]
        public const int SelectPrevious = 8;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Jump")]
        public const int Jump = 9;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Action1")]
        public const int Action1 = 10;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Action2")]
        public const int Action2 = 11;
        /// <summary>
        /// Each axis gets two separate actions: a move action (12 horizontal, 13 vertical) and a
        /// position action (14 horizontal, 15 vertical). Code reading the select-mode cursor must
        /// choose which of the two IDs it wants.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Move cursor in select mode")]
        public const int SelectMoveHorizontal = 12;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Move cursor in select mode")]
        public const int SelectMoveVertical = 13;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Position of cursor in select mode")]
        public const int SelectPosHorizontal = 14;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Default", friendlyName="Position of cursor in select mode")]
        public const int SelectPosVertical = 15;

        /// <summary>
        /// In this group Cancel is 16 and Confirm is 17, though both are declared after Horizontal
        /// 18 and Vertical 19. Code that branches on these IDs should use the names, not assumed
        /// ranges.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="Horizontal")]
        public const int Horizontal = 18;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="Vertical")]
        public const int Vertical = 19;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="Confirm")]
        public const int Confirm = 17;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="Cancel")]
        public const int Cancel = 16;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="MenuTabLeft")]
        public const int MenuTabLeft = 24;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="MenuTabRight")]
        public const int MenuTabRight = 25;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="ScrollVertical")]
        public const int ScrollVertical = 44;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Menu", friendlyName="ScrollHorizontal")]
        public const int ScrollHorizontal = 49;

        /// <summary>
        /// This group takes 20 to 23, plus 40 for QuickSaveLoad, which falls between the CheatCodes
        /// block and Join.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Game UI Actions for System Player", friendlyName="Pause")]
        public const int Pause = 20;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Game UI Actions for System Player", friendlyName="Show Tasks (Toggle)")]
        public const int ShowTasks = 21;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Game UI Actions for System Player", friendlyName="QuickSave")]
        public const int QuickSave = 22;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Game UI Actions for System Player", friendlyName="QuickLoad")]
        public const int QuickLoad = 23;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Game UI Actions for System Player", friendlyName="QuickSaveLoad")]
        public const int QuickSaveLoad = 40;

        /// <summary>
        /// CheatCodes takes 27 to 39 for the left stick, triggers, face buttons, d-pad and
        /// right-stick click. The right stick and bumpers use 45 to 48, above Join at 41.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="LeftStickHorizontal")]
        public const int LeftStickHorizontal = 27;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="LeftStickVertical")]
        public const int LeftStickVertical = 28;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="LeftStickHorizontal")]
        public const int RightStickHorizontal = 47;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="LeftStickVertical")]
        public const int RightStickVertical = 48;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="LeftTrigger")]
        public const int LeftTrigger = 29;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="RightTrigger")]
        public const int RightTrigger = 30;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="LeftTrigger")]
        public const int LeftBumper = 46;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="RightTrigger")]
        public const int RightBumper = 45;
        /// <summary>
        /// The face buttons run 31 left, 32 down, 33 up and 34 right. The d-pad block, 35 to 38,
        /// repeats that left, down, up, right order, so in each block Right is Left plus 3, and the
        /// two blocks are 4 apart.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="ActionLeft")]
        public const int ActionLeft = 31;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="ActionRight")]
        public const int ActionRight = 34;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="ActionUp")]
        public const int ActionUp = 33;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="ActionDown")]
        public const int ActionDown = 32;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="DPadLeft")]
        public const int DPadLeft = 35;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="DPadRight")]
        public const int DPadRight = 38;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="DPadUp")]
        public const int DPadUp = 37;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="DPadDown")]
        public const int DPadDown = 36;
        [Rewired.Dev.ActionIdFieldInfo(categoryName="CheatCodes", friendlyName="RightStickClick")]
        public const int RightStickClick = 39;

        /// <summary>
        /// Join, 41, is the only action in its category.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName="Choose Controller", friendlyName="To join with a controller.")]
        public const int Join = 41;
    }
}
