namespace Fenratro.Controller
{
    /// <summary>
    /// The game's logical keys. InputManager maps each to device KeyCodes; the first block follows
    /// the order of the default bindings, the rest are keys that only some devices or screens use.
    /// </summary>
    public enum Key
    {
        Menu,
        Up,
        Down,
        Left,
        Right,
        ChangePage,
        ZR,
        ZL,
        PageUp,
        PageDown,
        Function1,
        Function2,
        Function3,
        Function4,
        X,
        Y,
        A,
        B,
        Y2,
        X2,
        Right2,
        Up2,
        StartEvent,
        JobEvent,
        Submit,
        Cancel,
        First,
        Second,
        Third,
        Fourth,
        Fifth,
        Sixth,
        Confirm,
        Cancel2,
        Back,
        LeftAxis,
        LeftAxisUp,
        LeftAxisDown,
        LeftAxisLeft,
        LeftAxisRight,
        RightAxis,
        RightAxisUp,
        RightAxisDown,
        RightAxisLeft,
        RightAxisRight,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        LB,
        RB,
        LT,
        RT,
        Skill01,
        Skill02,
        Skill03,
        Skill04,
        SpecialSkill,
        SwitchEquip,
        UsePotion,
        Rest,
        FastMovie,
        Home,
        Apply,
        Default,
        None,
    }

    /// <summary>
    /// The device kind; the value is also the slot index of its control in InputManager.
    /// </summary>
    public enum InputType
    {
        Keyboard = 0,
        Joystick = 1,
    }

    /// <summary>
    /// A direction to move the selection in.
    /// </summary>
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right,
    }
}
