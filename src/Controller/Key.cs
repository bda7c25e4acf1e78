namespace Fenratro.Controller
{
    /// <summary>
    /// The game's logical keys. InputManager maps each to device KeyCodes; the first block follows
    /// the order of the default bindings. The stick, trigger and battle names share the value of
    /// the key that stands for them on the keyboard (the left stick is Up/Down/Left/Right, LT and
    /// RT are ZL and ZR, the skills are First to Sixth), so one binding serves both; the keys after
    /// None have no binding of their own.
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
        None,
        LeftAxis,
        RightAxis,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        Home,
        FastMovie,
        Apply,
        Default,

        LeftAxisUp = Up,
        LeftAxisDown = Down,
        LeftAxisLeft = Left,
        LeftAxisRight = Right,
        RightAxisUp = PageUp,
        RightAxisDown = PageDown,
        RightAxisLeft = Right2,
        RightAxisRight = Up2,
        LT = ZL,
        RT = ZR,
        LB = Y2,
        RB = X2,
        Skill01 = First,
        Skill02 = Second,
        Skill03 = Third,
        Skill04 = Fourth,
        SpecialSkill = Fifth,
        SwitchEquip = Sixth,
        UsePotion = Function3,
        Rest = Function4,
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
