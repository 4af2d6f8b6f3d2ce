namespace TPPenUT
{
    /// <summary>
    /// LED modes of a pen (PenIODllGetLEDControl, PenIODllSetFlashLEDControl).
    /// </summary>
    public static class LedMask
    {
        public const sbyte NONE = 0;
        /// <summary>
        /// 強制ON
        /// </summary>
        public const sbyte ALWAYS = 1;
        /// <summary>
        /// 強制OFF
        /// </summary>
        public const sbyte LIGHT = 2;
        /// <summary>
        /// ペン設定中のみ
        /// </summary>
        public const sbyte SETTING = 3;

        /// <summary>
        /// LED colour, numbered as the pen colours of FillImage.FillColor (0 is red).
        /// </summary>
        public const sbyte RED = 0;
    }

    /// <summary>
    /// Bits of the switch byte of PEN_DATA: SW3 0x80, SW1 0x40, SW2 0x20, SW4 0x10, SW5 0x08.
    /// </summary>
    public enum MyPenSW : byte
    {
        SWALL = 0xF8,
    }

    /// <summary>
    /// Pointer form (IniParam.form): 0 and 1 are the two built-in shapes, 5 a custom image.
    /// </summary>
    public enum PointFormSelect
    {
        ThinCircle = 0,
    }

    /// <summary>
    /// Pen image of the pointer (IniParam.direction): 0 the pen, 1 its tail.
    /// </summary>
    public enum PointSurroundDirection
    {
        Center = 0,
    }
}
