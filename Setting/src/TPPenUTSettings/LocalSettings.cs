/*
 * Settings object written to XML. It carries only the pen input mode.
 */
using Setting;

namespace TPPenUTSettings
{
    public class LocalSettings{
        public  TPPenUT.InputMode InputMode { get; set; }
    }
}
