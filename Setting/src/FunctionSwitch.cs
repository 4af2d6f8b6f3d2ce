namespace Setting
{
    /// <summary>
    /// Function of a pen switch, as the code that the driver reports (SW_CONFIG_ST).
    /// </summary>
    public enum FunctionSwitch
    {
        None = 0,
        RightClick = 2,
        Undo = 3,
        Redo = 4,
        PageUp = 5,
        PageDown = 6,
        PenUp = 7,
        PenDown = 8,
        PenSoftware = 9,
        Eraser = 10,
        Pointer = 32,
    }
}
