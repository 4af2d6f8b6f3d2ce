/*
 * Pairs a display name with a one-byte key code.
 */
using System;

namespace Setting
{
    public class KeyFunctionData
    {
        public String DspName;
        public byte KeyCode;

        public KeyFunctionData()
        {
        }
    }
}
