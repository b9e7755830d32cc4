/*
 * Gives Rewired action, category, layout and player ids readable names, so input code can ask for
 * an action by name instead of by raw number. The ActionIdFieldInfo and PlayerIdFieldInfo
 * attributes attach a category and a friendly name to each id. Each number identifies an entry in
 * the Rewired input setup, so a constant can be renamed freely, but changing its number points
 * every caller at a different action. All members are const, so their values are copied into
 * calling code when it is compiled, and any assembly that reads one must be rebuilt after a value
 * changes.
 */
using Rewired.Dev;

namespace Consts {
    public static class Input {
        /// <summary>
        /// Action ids follow no order in this list (Key_I 26, Key_P 27, Key_O 28), so look each
        /// value up rather than inferring it from its neighbors.
        /// </summary>
        public static class Action {
            /// <summary>
            /// The UI axes and buttons have ids of their own, distinct from Axis_Vertical 38,
            /// Axis_Horizontal 9 and Button_A 0, so menu code and gameplay code read different
            /// actions.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Vertical axis for UI")]
            public const int UIVertical = 8;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Horizontal axis for UI")]
            public const int UIHorizontal = 37;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Submit for UI")]
            public const int UISubmit = 21;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Cancel for UI")]
            public const int UICancel = 40;

            /// <summary>
            /// The four DPad directions take consecutive ids 4 to 7, in the order Up, Down, Left,
            /// Right.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "DPad Up")]
            public const int DPad_Up = 4;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "DPad Down")]
            public const int DPad_Down = 5;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "DPad Left")]
            public const int DPad_Left = 6;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "DPad Right")]
            public const int DPad_Right = 7;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Vertical axis")]
            public const int Axis_Vertical = 38;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Horizontal axis")]
            public const int Axis_Horizontal = 9;

            /// <summary>
            /// The face buttons take ids 0 to 3, and each friendly name pairs the Xbox label with
            /// its PlayStation counterpart.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "A, Cross")]
            public const int Button_A = 0;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "B, Circle")]
            public const int Button_B = 1;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "X, Square")]
            public const int Button_X = 2;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Y, Triangle")]
            public const int Button_Y = 3;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "xbox: Start, ds: Options")]
            public const int Button_Start = 10;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "xbox: Select, ds: Share")]
            public const int Button_Select = 11;

            /// <summary>
            /// Each trigger appears twice, as a button (LT 12, RT 13) and as an axis (Axis_LT 15,
            /// Axis_RT 16); use the button id for presses and the axis id for analog values.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Left trigger (as button)")]
            public const int Button_LT = 12;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Left bumper (as button)")]
            public const int Button_LB = 30;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Right trigger (as button)")]
            public const int Button_RT = 13;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Right bumper (as button)")]
            public const int Button_RB = 31;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Left trigger (as axis)")]
            public const int Axis_LT = 15;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Right trigger (as axis)")]
            public const int Axis_RT = 16;

            /// <summary>
            /// Directions 17 to 20 cover keyboard and gamepad in a single action each, and are
            /// separate from the DPad ids 4 to 7.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Up (Keyboard and GamePad)")]
            public const int Up = 17;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Down (Keyboard and GamePad)")]
            public const int Down = 18;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Left (Keyboard and GamePad)")]
            public const int Left = 19;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Right (Keyboard and GamePad)")]
            public const int Right = 20;

            /// <summary>
            /// Use 39 and Back 22 are combined actions, distinct from Button_A 0, Button_B 1 and
            /// Key_Esc 24, even though their friendly names list the same keys.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Use (Keyboard: space, enter; GamePad: A, Cross)")]
            public const int Use = 39;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Back (Keyboard: escape; GamePad: B, Circle)")]
            public const int Back = 22;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Skip")]
            public const int Skip = 23;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Escape")]
            public const int Key_Esc = 24;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard I")]
            public const int Key_I = 26;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard O")]
            public const int Key_O = 28;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard P")]
            public const int Key_P = 27;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Tab")]
            public const int Key_Tab = 46;

            /// <summary>
            /// Shift plus Tab is an action of its own, 47, rather than Key_Tab 46 read together
            /// with a shift key.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Shift + Tab")]
            public const int Key_ShiftTab = 47;

            /// <summary>
            /// Key_Ctrl 36 fires for either Ctrl key, while Key_CtrlLeft 48 and Key_CtrlRight 49
            /// let code tell the two keys apart.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Ctrl (Left or Right)")]
            public const int Key_Ctrl = 36;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Ctrl Left")]
            public const int Key_CtrlLeft = 48;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Ctrl Right")]
            public const int Key_CtrlRight = 49;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Alt")]
            public const int Key_Alt = 54;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard Backspace")]
            public const int Key_Backspace = 29;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "LeftClue (Keyboard: tab; GamePad: left bumper)")]
            public const int LeftClue = 32;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "LeftClue (Keyboard: O; GamePad: right bumper)")]
            public const int RightClue = 33;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Confirm")]
            public const int Confirm = 34;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Decline")]
            public const int Decline = 35;

            /// <summary>
            /// The mouse movement axes use ids 41 and 42, separate from the stick axes 38 and 9.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "MouseHorizontal")]
            public const int MouseHorizontal = 41;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "MouseVertical")]
            public const int MouseVertical = 42;

            /// <summary>
            /// NextItem 44 and PrevItem 45 are separate actions from Key_Tab 46, Key_ShiftTab 47
            /// and the bumper buttons 30 and 31, although their friendly names mention those
            /// inputs.
            /// </summary>
            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "NextItem (Keyboard: Tab, GamePad: LeftBumper)")]
            public const int NextItem = 44;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "PrevItem (Keyboard: Shift + Tab, GamePad: RightBumper)")]
            public const int PrevItem = 45;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Keyboard F6")]
            public const int Key_F6 = 51;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "Kick (Keyboard: E, GamePad: A)")]
            public const int Kick = 52;

            [ActionIdFieldInfo(categoryName = "Universal action category", friendlyName = "CarHorn")]
            public const int CarHorn = 53;
        }

        /// <summary>
        /// Category ids form a number space apart from action ids, so Default 0 here is unrelated
        /// to Button_A 0.
        /// </summary>
        public static class Category {
            public const int Default = 0;
            public const int GeneralMap = 1;
        }

        /// <summary>
        /// Layout ids are scoped per controller type: each type has its own Default 0, and the same
        /// number in two types (Joystick 1, Mouse 1) names two different layouts.
        /// </summary>
        public static class Layout {
            public static class CustomController {
                public const int Default = 0;
            }

            public static class Joystick {
                public const int Default = 0;
                public const int UniversalJoystickLayout = 1;
            }

            /// <summary>
            /// The named keyboard layouts use ids 2 and 3, for the primary and secondary layouts.
            /// </summary>
            public static class Keyboard {
                public const int Default = 0;
                public const int PrimaryKeyboardLayout = 2;
                public const int SecondaryKeyboardLayout = 3;
            }

            public static class Mouse {
                public const int Default = 0;
                public const int PrimaryMouseLayout = 1;
            }
        }

        /// <summary>
        /// Primary 0 and Secondary 1 are the regular players; System 9999999 lies far outside that
        /// range, so it cannot collide with either of them.
        /// </summary>
        public static class Player {
            [PlayerIdFieldInfo(friendlyName = "System")]
            public const int System = 9999999;

            [PlayerIdFieldInfo(friendlyName = "Primary player")]
            public const int Primary = 0;

            [PlayerIdFieldInfo(friendlyName = "Secondary player")]
            public const int Secondary = 1;
        }
    }
}
