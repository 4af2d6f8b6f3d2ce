/*
 * Plain data holders for pen state. PointerParams keeps a list of PenParam entries, and each
 * PenParam carries its identity, status bytes, read and write byte buffers of PSIsize bytes, two
 * separate sets of four switch values, and an IniParam of display and behavior settings. Only
 * IniParam has logic: a method that resets every one of its settings to fixed defaults. Nothing
 * here checks values; the classes only store what callers set.
 */
using System;
using System.Windows.Controls;

namespace TPPenUT
{
    public class PointerParams
    {
        #region Const
            public const int ST_MAX_PEN = 8;
        #endregion

        #region Variable
            /// <summary>
            /// Declared but not created here, so it stays null until code assigns an array.
            /// </summary>
            public PenParam[] PenParamList;  //ペンパラメータクラス
        #endregion
    }

    public class PenParam
    {
        #region Const
            /// <summary>
            /// Sets the length of both readPSI and writePSI, so the two buffers start at the same
            /// size, 33 zero-filled bytes.
            /// </summary>
            public const int PSIsize = 33;
        #endregion

        #region Set/Get
            public int ID {get; set;}
            public int number { get; set; }
            /// <summary>
            /// A public field rather than a property: each instance allocates its own zeroed
            /// buffer, and callers may replace the array.
            /// </summary>
            public byte[] readPSI = new byte[PSIsize];
            public byte bWake { get; set; }
            public byte bRSSI { get; set; }
            public byte bVoltage { get; set; }
            public byte bPenSW { get; set; }
            public bool IsLowBattNotify { get; set; }
            public string Version { get; set; }
            public bool readPressure { get; set; }
            public bool writePressure { get; set; }
            public byte[] writePSI = new byte[PSIsize];
            /// <summary>
            /// QueryPenSW and EditPenSW are two distinct objects, so changes to EditPenSW leave
            /// QueryPenSW untouched unless values are copied across.
            /// </summary>
            public MyPenSwSettings QueryPenSW = new MyPenSwSettings();
            public MyPenSwSettings EditPenSW = new MyPenSwSettings();
            /// <summary>
            /// Starts with C# default values (zeros and a null custom) until SetDefaultIniParam is
            /// called.
            /// </summary>
            public IniParam iniParam = new IniParam();
        #endregion
    }

    public class MyPenSwSettings
    {
        #region Set/Get
            public int sw1 { get; set; }
            public int sw2 { get; set; }
            public int sw3 { get; set; }
            public int sw4 { get; set; }
        #endregion
    }

    public class IniParam
    {
        #region Set/Get
            public int color { get; set; }
            public int form { get; set; }
            public double scale { get; set; }
            public double trans { get; set; }
            public int displaynum { get; set; }
            public int rotate { get; set; }
            public string custom { get; set; }
            public int leftclick { get; set; }
            public int direction { get; set; }
            public int speed { get; set; }
            public int threshold { get; set; }
            public int starttime { get; set; }
            public int centering { get; set; }
            public int LEDCtrlType { get; set; }
            public int LEDColorType { get; set; }
        #endregion

        #region IniParamの初期化関数
        /// <summary>
        /// color takes num directly, so callers can give each pen its own index; LEDCtrlType and
        /// LEDColorType start at -1, and custom starts as an empty string rather than null.
        /// </summary>
        public void SetDefaultIniParam(int num)
        {
            color = num;
            form = (int)PointFormSelect.ThinCircle;
            scale = 1;
            trans = 100;
            custom = "";
            speed = 20;
            threshold = 0;
            leftclick = 1;
            direction = (int)PointSurroundDirection.Center;
            rotate = 1;
            displaynum = 1;
            starttime = 150;
            centering = 5000;
            LEDCtrlType = -1;
            LEDColorType = -1;
        }
        #endregion
    }

    public class LocalSettings
    {
        public InputMode InputMode { get; set; }    //入力モード
    }
}
