/*
 * Wraps the native TPPenCtrl.dll entry points as static methods of one class, covering pen data,
 * pairing, LED, pen switch, firmware, touch-panel, display and log calls. Each public method calls
 * a private Cdecl import and brings out-values back through small CoTaskMem blocks, GCHandle pins
 * or fixed pointers. It returns the DLL's uint status unchanged. Most wrappers catch managed
 * exceptions, show the message in a MessageBox and return DLL_ERROR_EXCEPTION instead of throwing.
 * Many pen, pairing and firmware wrappers try the native call up to three times, sleeping
 * RetryDelay between failures. The class holds only constants and no mutable state, plus helpers
 * that add file-system access rules and create a shared data folder.
 */
using System.Text;
using System;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;

namespace TPPenUT
{
    /// <summary>
    /// Static-only holder: every extern here is private, so callers reach the DLL only through the
    /// public wrappers, which take managed arrays, refs and StringBuilders rather than raw
    /// pointers.
    /// </summary>
    class TPPenCtrlAPI
    {
        /// <summary>
        /// Defines only S_OK (0) and S_FALSE (1); the wrappers in this class return raw uint codes
        /// and compare them with the DLL_ constants, not with this enum.
        /// </summary>
        public enum HRESULT
        {
            S_OK = 0,
            S_FALSE = 1
        }
        /// <summary>
        /// Milliseconds slept between failed tries in every retry loop; with three tries and a
        /// sleep after each failure, a call whose tries all fail spends 3 × 100 = 300 ms sleeping
        /// on the calling thread, plus the native call time.
        /// </summary>
        public const int RetryDelay = 100;
        public const int PEN_NUM_MAX = 10;
        public const int PKBDEMU_KEY_NAME = 10;
        public const int PTOUCH_PANEL_DEVICE_MAX = 10;
        public const int MaxDisplayNum = (4);
        /// <summary>
        /// Sizes the UTF-16 char buffers in the multi-display wrappers; those pass their byte size
        /// as 2 × MAX_PATH because each char is two bytes.
        /// </summary>
        public const int MAX_PATH = 260;

        /// <summary>
        /// Connection-type codes; within this class only TYPE_DEFAULT is ever passed, as the
        /// ConnectType byte for both initialize and finalize.
        /// </summary>
        public const int TYPE_DEFAULT = (0);
        public const int TYPE_LT70_LT60 = (3);
        public const int TYPE_ULTRASONIC_WAVES_PWB = (5);
        public const int TYPE_LT80 = (6);
        public const int TYPE_MICHIGAN3 = (7);

        public const byte VERCOMMAND_TPFW = 0x01;  // TP Firmware version
        public const byte VERCOMMAND_TPCON = 0x02;  // TP configuration file version
        public const byte VERCOMMAND_TPLED = 0x03;  // TP LED configuration file version
        public const byte VERCOMMAND_TPSEN = 0x04;  // TP SENSOR configuration file version
        public const byte VERCOMMAND_TPCONLONG = 0x06;  // TP configuration file version(long)

        public const int EVENT_PEN_INRANGE = 1;
        public const int EVENT_PEN_DOWN = 2;
        public const int EVENT_PEN_MOVE = 3;
        public const int EVENT_PEN_UP = 4;

        public const int LINK_FREE = 0;
        public const int LINK_RESERVED = 1;
        public const int LINK_LINKED = 2;
        public const int LINK_WAIT_RELEASE = 3;

        /// <summary>
        /// Status codes compared with the native uint results. The retry loops stop only on
        /// DLL_SUCCEEDED (1); every other value, including DLL_ERROR (0), counts as a failed try.
        /// DLL_ERROR_EXCEPTION (999) is what a wrapper returns after catching a managed exception,
        /// so a 999 result does not by itself show that the DLL was reached.
        /// </summary>
        public const int DLL_ERROR = 0;

        public const int DLL_SUCCEEDED = 1;

        public const int DLL_ERROR_COM_UNKNOWN = (30);

        public const int DLL_ERROR_PARAMETER = (40);

        public const int DLL_ERROR_EXCEPTION = (999);
        public const int DLL_ERROR_CANCEL = (41);

        /// <summary>
        /// PANEL_KIND_MAX (4) equals the number of kinds 0 to 3 and so can bound arrays or loops
        /// over them, while PANEL_KIND_NONE (-1) lies outside that range.
        /// </summary>
        public const int PANEL_KIND_NONE = (-1);
        public const int PANEL_KIND_PN_LT60 = 0;
        public const int PANEL_KIND_PN_LT70 = 1;
        public const int PANEL_KIND_PN_C603B = 2;
        public const int PANEL_KIND_PN_LT80 = 3;
        public const int PANEL_KIND_MAX = 4;

        public const byte DEF_ZPEN = 0x00;


        /// <summary>
        /// Passed by value to the initialize import; sequential layout with a 4-byte HWND and a
        /// 4-byte MsgID gives 8 bytes, and the field order must match the native struct.
        /// PenIODllInitialize sends a default instance, so both fields are zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_MSG_ID_INFO
        {
            HWND hAppWnd;
            public uint MsgID;
        }

        /// <summary>
        /// Represents the window handle slot as one private int, so it marshals as exactly 4 bytes;
        /// nothing in this class sets it, so it stays zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct HWND
        {
            private int unused;
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIODllInitialize", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool _shbp3_PenIODllInitialize(byte ConnectType, TD_MSG_ID_INFO wm_info);

        /// <summary>
        /// Always initializes with TYPE_DEFAULT and an all-zero message info; PenIODllFinalize
        /// passes the same TYPE_DEFAULT. The bool return is marshalled as a 4-byte Win32 BOOL by
        /// default. There is no try/catch, so a missing DLL or entry point surfaces to the caller
        /// as DllNotFoundException or EntryPointNotFoundException.
        /// </summary>
        public static bool PenIODllInitialize()
        {
            return _shbp3_PenIODllInitialize(TYPE_DEFAULT, new TD_MSG_ID_INFO());
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIODllFinalize", CallingConvention = CallingConvention.Cdecl)]
        private static extern void _shbp3_PenIODllFinalize(byte ConnectType);

        public static void PenIODllFinalize()
        {
            _shbp3_PenIODllFinalize(TYPE_DEFAULT);
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIO_Open", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_PenIO_Open();

        /// <summary>
        /// Open, Close, START and STOP are plain pass-throughs with no exception handling or retry;
        /// unlike most wrappers here, any P/Invoke load failure reaches the caller as an exception
        /// rather than as DLL_ERROR_EXCEPTION.
        /// </summary>
        public static uint PenIODllOpen()
        {
            return _shbp3_PenIO_Open();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIO_Close", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_PenIO_Close();

        public static uint PenIODllClose()
        {
            return _shbp3_PenIO_Close();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIO_START", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_PenIO_START();

        public static uint PenIODllSTART()
        {
            return _shbp3_PenIO_START();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIO_STOP", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_PenIO_STOP();

        public static uint PenIODllSTOP()
        {
            return _shbp3_PenIO_STOP();
        }

        /// <summary>
        /// Mirrors the native pen record field by field. Sequential layout aligns each field to its
        /// own size, so padding appears after bySW and before uiLastMilliseconds: uiPenID 0,
        /// usTimerCount 4, bySW 6, usTHICK 8, sbRSSI 10, byBufferSize 11, pbBuffer 12 to 139,
        /// usVoltage 140, usVoltageThreshold 142, byStatus 144, uiLastMilliseconds 148, bySWStatus
        /// 152, for 156 bytes in all. Reordering a field or changing its type shifts every later
        /// offset against the native copy.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct PEN_DATA
        {
            public uint uiPenID;
            public ushort usTimerCount;
            public byte bySW;
            public ushort usTHICK;
            public sbyte sbRSSI;
            public byte byBufferSize;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] pbBuffer;

            public ushort usVoltage;
            public ushort usVoltageThreshold;
            public byte byStatus;
            public uint uiLastMilliseconds;
            public byte bySWStatus;
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetPenData", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetPenData(int iPenIndex, uint uiPenID, [In, Out] IntPtr pPenData);

        /// <summary>
        /// Allocates an unmanaged block of the struct's marshalled size, lets the DLL fill it, then
        /// copies it back into PenData. The incoming contents of PenData are never sent; only its
        /// type and size are used. PenData is overwritten whatever status comes back, so check the
        /// return value before trusting it.
        /// </summary>
        public static uint PenIODllGetPenData(int iPenIndex, uint uiPenID, ref PEN_DATA PenData)
        {
            try
            {
                IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(PenData));
                uint retVal = _shbp3_GetPenData(iPenIndex, uiPenID, ptr);
                // PtrToStructure builds a new boxed struct, including a fresh 128-byte pbBuffer
                // array, and the cast unboxes it over the caller's variable, so an array the
                // caller held before is not reused.
                PenData = (PEN_DATA)Marshal.PtrToStructure(ptr, PenData.GetType());
                Marshal.FreeCoTaskMem(ptr);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIO_GETPENDATA", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_PenIO_GETPENDATA(byte* pBuffer, uint cbBuffer);

        /// <summary>
        /// Pins the caller's array with fixed and hands its address and the caller's length to the
        /// DLL. length is not compared with pbBuffer.Length here, so the caller must keep it no
        /// larger than the array.
        /// </summary>
        public static unsafe uint PenIODllGETPENDATA(byte[] pbBuffer, uint length)
        {
            try
            {
                uint retVal;
                // Under the C# fixed rules, a null or empty array yields a null pointer here, so
                // the DLL receives null rather than an exception being thrown.
                fixed (byte* pPenData = pbBuffer)
                {
                    retVal = _shbp3_PenIO_GETPENDATA(pPenData, length);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_PenIO_Cancel", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_PenIO_Cancel();

        public static uint PenIODllCancel()
        {
            return _shbp3_PenIO_Cancel();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_AnalyzeData", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_AnalyzeData(byte* pBuffer, uint cbBuffer);

        /// <summary>
        /// Same pinning pattern as PenIODllGETPENDATA but aimed at the analyze entry point. The DLL
        /// works on the caller's bytes in place, so any bytes it writes land directly in pbBuffer.
        /// </summary>
        public static unsafe uint PenIODllANALYZEDATA(byte[] pbBuffer, uint length)
        {
            try
            {
                uint retVal;
                fixed (byte* pPenData = pbBuffer)
                {
                    retVal = _shbp3_AnalyzeData(pPenData, length);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetRSSI", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetRSSI(int iPenIndex, uint uiPenID, [In, Out] IntPtr psbRSSI);

        /// <summary>
        /// A one-byte block receives the signed strength. ReadByte returns it unsigned and the
        /// sbyte cast reinterprets the bits, so a stored 0xC4 (196) comes back as 196 − 256 = −60.
        /// </summary>
        public static uint PenIODllGetRSSI(int iPenIndex, uint uiPenID, ref sbyte sbRSSI)
        {
            try
            {
                IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(sbyte)));
                uint retVal = _shbp3_GetRSSI(iPenIndex, uiPenID, ptr);
                // Assigned after every call, whatever the status, so the caller should test the
                // return value before using sbRSSI.
                sbRSSI = (sbyte)Marshal.ReadByte(ptr);
                Marshal.FreeCoTaskMem(ptr);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetVoltage", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetVoltage(int iPenIndex, uint uiPenID, [In, Out] IntPtr pusVoltage, [In, Out] IntPtr pusThreshold);

        /// <summary>
        /// Two separate 2-byte blocks receive the voltage and the threshold. Both are read and both
        /// are freed regardless of the status returned.
        /// </summary>
        public static uint PenIODllGetVoltage(int iPenIndex, uint uiPenID, ref ushort usVoltage, ref ushort usThreshold)
        {
            try
            {
                IntPtr ptrVolt = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(ushort)));
                IntPtr ptrThreshold = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(ushort)));

                uint retVal = _shbp3_GetVoltage(iPenIndex, uiPenID, ptrVolt, ptrThreshold);
                // ReadInt16 yields a signed short; the ushort cast restores the original bits, so
                // 0xFFFF reads as −1 and casts back to 65535, and no value above 32767 is lost.
                usVoltage = (ushort)Marshal.ReadInt16(ptrVolt);
                usThreshold = (ushort)Marshal.ReadInt16(ptrThreshold);
                Marshal.FreeCoTaskMem(ptrVolt);
                Marshal.FreeCoTaskMem(ptrThreshold);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetBatteryLevel", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetBatteryLevel(int iPenIndex, uint uiPenID, ushort usVoltage, ushort usThreshold, [In, Out] IntPtr pbyLevel);

        /// <summary>
        /// Voltage and threshold go to the DLL by value as inputs; only the level is read back.
        /// uiLevel is replaced even when the status is not DLL_SUCCEEDED.
        /// </summary>
        public static uint PenIODllBatteryLevel(int iPenIndex, uint uiPenID, ushort usVoltage, ushort usThreshold, ref byte uiLevel)
        {
            try
            {
                IntPtr ptrLevel = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)));
                uint retVal = _shbp3_GetBatteryLevel(iPenIndex, uiPenID, usVoltage, usThreshold, ptrLevel);
                uiLevel = (byte)Marshal.ReadInt16(ptrLevel);
                Marshal.FreeCoTaskMem(ptrLevel);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetBatterySetting", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_SetBatterySetting(int uiBaseVolt, [In, Out] uint* puiBatteryThreshold, uint uiBatteryThresholdCount);

        /// <summary>
        /// Pins the threshold array with a GCHandle so the garbage collector cannot move it while
        /// the DLL holds its address, and frees the handle right after the call.
        /// uiBatteryThresholdCount is forwarded as given and is not checked against the array
        /// length.
        /// </summary>
        public static unsafe uint PenIODllSetBatterySetting(int uiBaseVolt, uint[] puiBatteryThreshold, uint uiBatteryThresholdCount)
        {
            try
            {
                // A pinned GCHandle is used instead of fixed here; the effect for the call is the
                // same, a stable address for the array's first element.
                System.Runtime.InteropServices.GCHandle pinnedArray = System.Runtime.InteropServices.GCHandle.Alloc(puiBatteryThreshold, System.Runtime.InteropServices.GCHandleType.Pinned);
                uint retVal = _shbp3_SetBatterySetting(uiBaseVolt, (uint*)pinnedArray.AddrOfPinnedObject(), uiBatteryThresholdCount);
                pinnedArray.Free();
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetPairingList", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_GetPairingList([In, Out] uint* puiPairingList);

        /// <summary>
        /// The DLL writes the list straight into the caller's uiPairID through the pinned pointer.
        /// No length is passed, so the array must already be as large as the list the DLL writes.
        /// </summary>
        public static unsafe uint PenIODllGetPairingList(uint[] uiPairID)
        {
            try
            {
                // Seeded with DLL_ERROR_EXCEPTION, but the loop below always runs at least once
                // and sets retVal on every pass, so the value returned always comes from a native
                // call unless an exception occurs.
                uint retVal = DLL_ERROR_EXCEPTION;
                fixed (uint* pPairingData = uiPairID)
                {
                    // The native call is tried at most three times, with a RetryDelay (100 ms)
                    // pause after each failed try, so a caller can wait up to about 300 ms. Only
                    // DLL_SUCCEEDED stops the loop early, and the value from the last try is what
                    // gets returned.
                    for (int index = 0; index < 3; index++)
                    {
                        retVal = _shbp3_GetPairingList(pPairingData);
                        if (retVal == DLL_SUCCEEDED)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(RetryDelay);
                    }
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_ExecutePairing", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_ExecutePairing(uint iPenIndex);

        /// <summary>
        /// A single attempt with no retry, unlike the disable, cancel and delete pairing wrappers
        /// that follow it.
        /// </summary>
        public static uint PenIODllExecutePairing(uint iPenIndex)
        {
            try
            {
                return _shbp3_ExecutePairing(iPenIndex);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_DisablePairing", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_DisablePairing(uint iPenIndex);

        /// <summary>
        /// Three tries with RetryDelay after each failure, stopping early only on DLL_SUCCEEDED;
        /// the status of the last try is returned.
        /// </summary>
        public static uint PenIODllDisablePairing(uint iPenIndex)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_DisablePairing(iPenIndex);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_CancelDongle", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_CancelDongle();

        /// <summary>
        /// Calls the shbp3_CancelDongle entry point, which takes no pen index, inside the same
        /// three-try loop as the other pairing wrappers.
        /// </summary>
        public static uint PenIODllCancelPairing()
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_CancelDongle();
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_DeletePairingList", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_DeletePairingList(uint iPenIndex);

        /// <summary>
        /// Takes the pen index as uint, like the execute and disable pairing wrappers, whereas the
        /// per-pen query wrappers take it as int. The call is retried up to three times.
        /// </summary>
        public static uint PenIODllDeletePairingList(uint iPenIndex)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_DeletePairingList(iPenIndex);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetLEDControl", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetLEDControl(int iPenIndex, uint uiPenID, [In, Out] IntPtr pbyType, [In, Out] IntPtr pbyControl);

        /// <summary>
        /// Both one-byte blocks are allocated once and reused across all three tries, so the values
        /// read after the loop are whatever the last attempt left there.
        /// </summary>
        public static uint PenIODllGetLEDControl(int iPenIndex, uint uiPenID, ref sbyte pbyType, ref sbyte pbyControl)
        {
            try
            {
                IntPtr ptrType = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)));
                IntPtr ptrControl = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)));
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_GetLEDControl(iPenIndex, uiPenID, ptrType, ptrControl);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                // Both outputs are read even when every try failed, so pbyType and pbyControl are
                // meaningful only when the return value is DLL_SUCCEEDED.
                pbyType = (sbyte)Marshal.ReadByte(ptrType);
                Marshal.FreeCoTaskMem(ptrType);
                pbyControl = (sbyte)Marshal.ReadByte(ptrControl);
                Marshal.FreeCoTaskMem(ptrControl);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetLEDControl", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetLEDControl(int iPenIndex, uint uiPenID, byte bType, byte bControl);

        /// <summary>
        /// Always sends 0x00 as the native bType argument and places the caller's bType in
        /// bControl.
        /// </summary>
        public static uint PenIODllSetLEDControl(int iPenIndex, uint uiPenID, sbyte bType)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    // The sbyte-to-byte cast keeps the bits, so a caller's −1 arrives at the DLL
                    // as 0xFF and 127 arrives as 0x7F.
                    retVal = _shbp3_SetLEDControl(iPenIndex, uiPenID, 0x00, (byte)bType);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetLEDFlashEnable", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetLEDFlashEnable(int iPenIndex, uint uiPenID, byte byParameter);

        /// <summary>
        /// Runs a three-step sequence. It enables flashing with parameter 0x01, then writes the LED
        /// value the same way PenIODllSetLEDControl does, then sets the flash enable back to 0x00.
        /// If the enable step fails on all three tries, nothing else is sent and that failure
        /// status is returned.
        /// </summary>
        public static uint PenIODllSetFlashLEDControl(int iPenIndex, uint uiPenID, sbyte bType)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_SetLEDFlashEnable(iPenIndex, uiPenID, 0x01);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                // Only after the enable succeeds does retVal get overwritten by the LED write
                // below, so a success from this method means both the enable and the LED write
                // succeeded.
                if (DLL_SUCCEEDED == retVal)
                {// flashon enable
                    for (int index = 0; index < 3; index++)
                    {
                        retVal = _shbp3_SetLEDControl(iPenIndex, uiPenID, 0x00, (byte)bType);
                        if (retVal == DLL_SUCCEEDED)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(RetryDelay);
                    }

                    // This reset loop runs whether or not the LED write above succeeded, so a
                    // failed write is still followed by up to three attempts to send 0x00.
                    for (int index = 0; index < 3; index++)
                    {
                        // After the LED value is written, the flash enable is set back to 0x00,
                        // retried until that call succeeds. The value this method returns comes
                        // from the LED write, not from this call.
                        if (_shbp3_SetLEDFlashEnable(iPenIndex, uiPenID, 0x00) == DLL_SUCCEEDED)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(RetryDelay);
                    }
                }

                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_CheckPenColor", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_CheckPenColor(int iPenIndex, uint uiPenID, bool bForce);

        /// <summary>
        /// Three-try retry around the color check. bForce is marshalled as a 4-byte Win32 BOOL by
        /// default, so true arrives as 1 and false as 0.
        /// </summary>
        public static uint PenIODllCheckPenColo(int iPenIndex, uint uiPenID, bool bForce)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_CheckPenColor(iPenIndex, uiPenID, bForce);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetPenSW", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetPenSW(int iPenIndex, uint uiPenID, [In, Out] IntPtr pbySW, uint uiOption);

        /// <summary>
        /// Allocates a 4-byte block, lets the DLL fill it, possibly over several tries, then copies
        /// exactly 4 bytes into pbySW whatever the status.
        /// </summary>
        public static uint PenIODllGetPenSW(int iPenIndex, uint uiPenID, ref byte[] pbySW, uint uiOption)
        {
            try
            {
                IntPtr pcbySW = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * 4);
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_GetPenSW(iPenIndex, uiPenID, pcbySW, uiOption);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                // Marshal.Copy throws if pbySW is shorter than 4 bytes or null; the catch then
                // turns that into DLL_ERROR_EXCEPTION after showing the message.
                Marshal.Copy(pcbySW, pbySW, 0, 4);
                Marshal.FreeCoTaskMem(pcbySW);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetPenSW", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetPenSW(int iPenIndex, uint uiPenID, [In, Out] IntPtr pbySW, uint uiOption);

        /// <summary>
        /// Pins the caller's array for the whole retry loop, so every try sees the same bytes and
        /// anything the DLL writes stays in pbySW. No length is passed to the DLL; uiOption is
        /// forwarded unchanged on each try.
        /// </summary>
        public static uint PenIODllSetPenSW(int iPenIndex, uint uiPenID, ref byte[] pbySW, uint uiOption)
        {
            try
            {
                GCHandle pcbySW = GCHandle.Alloc(pbySW, GCHandleType.Pinned);
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_SetPenSW(iPenIndex, uiPenID, pcbySW.AddrOfPinnedObject(), uiOption);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                pcbySW.Free();
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetEraserButton", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_SetEraserButton(uint iPenNum, byte* pbButton);

        /// <summary>
        /// A single attempt with no retry. A null or empty pbButton reaches the DLL as a null
        /// pointer under the fixed rules.
        /// </summary>
        public static unsafe uint PenIODllSetEraserButton(uint iPenNum, byte[] pbButton)
        {
            try
            {
                uint retVal;
                fixed (byte* pBuffer = pbButton)
                {
                    retVal = _shbp3_SetEraserButton(iPenNum, pBuffer);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// Every field is byte-aligned, so Pack = 8 adds no padding: one set byte followed by the
        /// 5-byte inline byPenSW gives a 6-byte struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct PEN_SW_DATA
        {
            public byte bySet;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] byPenSW;
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetPenStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetPenStatus(int iPenIndex, uint uiPenID, [In, Out] IntPtr pbyStatus, [In, Out] IntPtr pbyConnect);

        /// <summary>
        /// A single attempt with two one-byte out blocks, each read and then freed immediately;
        /// both outputs are written whatever the status.
        /// </summary>
        public static uint PenIODllGetPenStatus(int iPenIndex, uint uiPenID, ref byte byStatus, ref byte byConnect)
        {
            try
            {
                IntPtr ptrStatus = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)));
                IntPtr ptrConnect = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)));
                uint retVal = _shbp3_GetPenStatus(iPenIndex, uiPenID, ptrStatus, ptrConnect);
                byStatus = (byte)Marshal.ReadByte(ptrStatus);
                Marshal.FreeCoTaskMem(ptrStatus);
                byConnect = (byte)Marshal.ReadByte(ptrConnect);
                Marshal.FreeCoTaskMem(ptrConnect);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetFirmInformation", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_GetFirmInformation(int iPenIndex, uint uiPenID, byte byNum, [In, Out] byte* pData, uint cbData);

        /// <summary>
        /// pData stays pinned for the whole retry loop, and byNum and cbData are resent unchanged
        /// on every try. cbData tells the DLL the buffer size and is not checked against
        /// pData.Length here.
        /// </summary>
        public static unsafe uint PenIODllGETFIRMINFO(int iPenIndex, uint uiPenID, byte byNum, byte[] pData, uint cbData)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                fixed (byte* pBuffer = pData)
                {
                    for (int index = 0; index < 3; index++)
                    {
                        retVal = _shbp3_GetFirmInformation(iPenIndex, uiPenID, byNum, pBuffer, cbData);
                        if (retVal == DLL_SUCCEEDED)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(RetryDelay);
                    }
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetDongleID", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetDongleID([In, Out] IntPtr puiDongleID);

        /// <summary>
        /// The out block is allocated once, reused across tries, and read once after the loop, so
        /// id is set even when no try returned DLL_SUCCEEDED.
        /// </summary>
        public static uint PenIODllGetDongleID(ref uint id)
        {
            try
            {
                IntPtr ptrId = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(uint)));
                uint retVal = DLL_ERROR_EXCEPTION;
                for (int index = 0; index < 3; index++)
                {
                    retVal = _shbp3_GetDongleID(ptrId);
                    if (retVal == DLL_SUCCEEDED)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(RetryDelay);
                }
                id = (uint)(int)(IntPtr)Marshal.ReadIntPtr(ptrId);
                Marshal.FreeCoTaskMem(ptrId);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetPen", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_SetPen(int iPenIndex, uint uiPenID, byte byNum, [In, Out] byte* pData, uint cbData);

        /// <summary>
        /// Same pinned-buffer retry shape as PenIODllGETFIRMINFO, aimed at the set entry point.
        /// pData and cbData are passed as the data buffer and its size, with byNum selecting the
        /// item.
        /// </summary>
        public static unsafe uint PenIODllSETPEN(int iPenIndex, uint uiPenID, byte byNum, byte[] pData, uint cbData)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                fixed (byte* pBuffer = pData)
                {
                    for (int index = 0; index < 3; index++)
                    {
                        retVal = _shbp3_SetPen(iPenIndex, uiPenID, byNum, pBuffer, cbData);
                        if (retVal == DLL_SUCCEEDED)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(RetryDelay);
                    }
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetPen", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_GetPen(int iPenIndex, uint uiPenID, byte byNum, [In, Out] byte* pData, uint cbData);

        /// <summary>
        /// Mirror of PenIODllSETPEN against the get entry point. Whatever the DLL writes arrives
        /// directly in the caller's pData, which must be at least cbData bytes long.
        /// </summary>
        public static unsafe uint PenIODllGETPEN(int iPenIndex, uint uiPenID, byte byNum, byte[] pData, uint cbData)
        {
            try
            {
                uint retVal = DLL_ERROR_EXCEPTION;
                fixed (byte* pBuffer = pData)
                {
                    for (int index = 0; index < 3; index++)
                    {
                        retVal = _shbp3_GetPen(iPenIndex, uiPenID, byNum, pBuffer, cbData);
                        if (retVal == DLL_SUCCEEDED)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(RetryDelay);
                    }
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        /// <summary>
        /// As a struct field, bool marshals as a 4-byte Win32 BOOL by default, so PenID plus
        /// bConnect make an 8-byte native struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_PEN_ID_CTRL
        {
            public uint PenID;
            public bool bConnect;
        }

        /// <summary>
        /// With the default Ansi character set of StructLayout, each char field marshals as one
        /// byte, so the four switches take 4 bytes. The fields are private, so no code outside the
        /// struct can read or set them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_PENINF_SW
        {
            char Sw_1;
            char Sw_2;
            char Sw_3;
            char Sw_4;
        }

        /// <summary>
        /// Six 2-byte shorts in order, 12 bytes with no padding: three G-sensor axes followed by
        /// three gyro axes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_PENINF_MOTION
        {
            short Gsen_x;
            short Gsen_y;
            short Gsen_z;
            short Gyro_x;
            short Gyro_y;
            short Gyro_z;
        }

        /// <summary>
        /// Sequential offsets are PenSw4 at 0 to 3, PenPresLvl at 4, PenMod at 6, Gsen_send at 7,
        /// and acc at 8 to 19. The 2-byte alignment needs no padding, so the struct is 20 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_PRES4_DATA
        {
            TD_PENINF_SW PenSw4;
            ushort PenPresLvl;
            char PenMod;
            char Gsen_send;
            TD_PENINF_MOTION acc;

        }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_DISPLAY_SETTING
        {
            public uint uiMode;
            public uint uiNum;
        }

        /// <summary>
        /// A 4-byte PenID followed by a 1-byte ConnectType is padded to 8 bytes to keep 4-byte
        /// alignment; TD_REQ_PENNUM_INF lays out the same way with an int.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_REQ_PENID_INF
        {
            public uint PenID;
            public byte ConnectType;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct TD_REQ_PENNUM_INF
        {
            public int PenNUM;
            public byte ConnectType;
        }

        /// <summary>
        /// System.Drawing.Point is two ints, so this marshals as four consecutive 32-bit values: X,
        /// Y, width, height, for 16 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct DISP_INFO
        {
            public System.Drawing.Point StartP;
            public int width;
            public int height;
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetDisplayInfo", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetDisplayInfo();

        public static uint SetDisplayInfo()
        {
            try
            {
                return _shbp3_SetDisplayInfo();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetInputMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetInputMode(uint pInput);

        public static uint SetInputMode(uint input)
        {
            try
            {
                return _shbp3_SetInputMode(input);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetInputMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_GetInputMode([In, Out] uint* pInput);

        /// <summary>
        /// The DLL needs a stable address to write the mode into, and a one-element array gives
        /// fixed one. The value is copied to mode after the pin ends, even when the status is not
        /// DLL_SUCCEEDED.
        /// </summary>
        public static unsafe uint GetInputMode(ref uint mode)
        {
            try
            {
                uint retVal;

                uint[] tmpArry = new uint[1];

                fixed (uint* tmpPoint = &tmpArry[0])
                {
                    retVal = _shbp3_GetInputMode(tmpPoint);
                }

                mode = tmpArry[0];

                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetEraserArea", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetEraserArea();

        public static uint SetEraserArea()
        {
            try
            {
                return _shbp3_SetEraserArea();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_CheckTouchPanel", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_CheckTouchPanel([In, Out] IntPtr puiTouchPanelNum, [In, Out] uint* piTouchPanelType, uint uiTouchPanelNumMax);

        /// <summary>
        /// The DLL receives the caller's type array with uiTouchPanelNumMax as its capacity, and
        /// the panel count through a separate block that is copied to puiTouchPanelNum.
        /// piTouchPanelType should therefore hold at least uiTouchPanelNumMax entries.
        /// </summary>
        public static unsafe uint PenIODllCheckTouchPanel(ref uint puiTouchPanelNum, uint[] piTouchPanelType, uint uiTouchPanelNumMax)
        {
            try
            {
                uint retVal;
                IntPtr ptrTouchPanelNum = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(uint)));
                fixed (uint* pPairingData = piTouchPanelType)
                {
                    retVal = _shbp3_CheckTouchPanel(ptrTouchPanelNum, pPairingData, uiTouchPanelNumMax);
                }
                puiTouchPanelNum = (uint)(int)(IntPtr)Marshal.ReadIntPtr(ptrTouchPanelNum);
                Marshal.FreeCoTaskMem(ptrTouchPanelNum);
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetTouchPanelDriverName", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint _shbp3_SetTouchPanelDriverName(StringBuilder lpszDriverName, uint cbSize);

        /// <summary>
        /// CharSet.Unicode makes the StringBuilder travel as a UTF-16 buffer. cbSize is forwarded
        /// unchanged, and no exception handling is done here, so P/Invoke failures reach the
        /// caller.
        /// </summary>
        public static uint PenIODllSetTouchPanelDriverName(StringBuilder lpszDriverName, uint cbSize)
        {
            return _shbp3_SetTouchPanelDriverName(lpszDriverName, cbSize);
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetTouchPanelDriverSetting", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint _shbp3_SetTouchPanelDriverSetting();

        public static uint PenIODllSetTouchPanelDriverSetting()
        {
            return _shbp3_SetTouchPanelDriverSetting();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetWideBoardMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetWideBoardMode(uint uiMode, uint uiDisplayNum);

        /// <summary>
        /// Sends mode and display count in one call with no exception handling;
        /// PenIODllGetWideBoardMode returns a mode and a display count through two out blocks.
        /// </summary>
        public static uint PenIODllSetWideBoardMode(uint uiMode, uint uiDisplayNum)
        {
            return _shbp3_SetWideBoardMode(uiMode, uiDisplayNum);
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetWideBoardMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_GetWideBoardMode([In, Out] IntPtr puiMode, [In, Out] IntPtr puiDisplayNum);

        /// <summary>
        /// Has no try/catch, so a load, entry-point or marshalling exception propagates to the
        /// caller instead of being shown and mapped to DLL_ERROR_EXCEPTION.
        /// </summary>
        public static uint PenIODllGetWideBoardMode(ref uint puiMode, ref uint puiDisplayNum)
        {
            IntPtr ptrMode = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(uint)));
            IntPtr ptrDisplayNum = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(uint)));
            uint retVal = _shbp3_GetWideBoardMode(ptrMode, ptrDisplayNum);
            puiMode = (uint)(int)(IntPtr)Marshal.ReadIntPtr(ptrMode);
            puiDisplayNum = (uint)(int)(IntPtr)Marshal.ReadIntPtr(ptrDisplayNum);
            Marshal.FreeCoTaskMem(ptrMode);
            Marshal.FreeCoTaskMem(ptrDisplayNum);
            return retVal;
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_LoadWideBoardModeSetting", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_LoadWideBoardModeSetting();

        /// <summary>
        /// Load and save pass no data; the wide-board mode and display count themselves move only
        /// through the set and get wrappers.
        /// </summary>
        public static uint PenIODllLoadWideBoardModeSetting()
        {
            try
            {
                return _shbp3_LoadWideBoardModeSetting();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SaveWideBoardModeSetting", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SaveWideBoardModeSetting();

        public static uint PenIODllSaveWideBoardModeSetting()
        {
            try
            {
                return _shbp3_SaveWideBoardModeSetting();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetMultiDisplayDeviceInstance", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern unsafe uint _shbp3_SetMultiDisplayDeviceInstance(uint uiIndex, char* lpszDeviceInstance, uint cbDeviceInstance);

        /// <summary>
        /// Copies the device-instance string into a UTF-16 buffer and passes its address and byte
        /// size. strDeviceInstance is taken by ref but never assigned here. A null string makes
        /// Length throw, and that is reported under the fixed title shown in the catch.
        /// </summary>
        public static unsafe uint SetMultiDisplayDeviceInstance(uint uiIndex, ref string strDeviceInstance)
        {
            try
            {
                uint retVal;
                char[] tmpArry = new char[MAX_PATH];

                // A non-empty string replaces the zeroed buffer with the string's own characters,
                // padded with NULs to at least MAX_PATH so a shorter one ends in a terminator.
                // An empty string leaves 260 zero characters in place.
                if (strDeviceInstance.Length > 0)
                {
                    tmpArry = strDeviceInstance.PadRight(MAX_PATH, '\0').ToCharArray();
                }

                // The size is counted in bytes, 260 chars × 2 bytes = 520. For example, "ABC" is
                // sent as 3 chars followed by 257 NULs within that 520-byte span.
                uint cbDeviceInstance = (uint)(2 * MAX_PATH);
                fixed (char* tmpPoint = &tmpArry[0])
                {
                    retVal = _shbp3_SetMultiDisplayDeviceInstance(uiIndex, tmpPoint, cbDeviceInstance);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "SetMultiDisplayDeviceInstance Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetMultiDisplayIndex", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern unsafe uint _shbp3_SetMultiDisplayIndex(uint uiIndex, char* lpszDeviceInstance, uint cbDeviceInstance);

        /// <summary>
        /// The incoming string is not sent. A zeroed 260-char buffer goes to the DLL with its
        /// 520-byte size, and whatever the DLL writes there is handed back in strDeviceInstance,
        /// whatever the status.
        /// </summary>
        public static unsafe uint SetMultiDisplayIndex(uint uiIndex, ref string strDeviceInstance)
        {
            try
            {
                uint retVal;

                char[] tmpArry = new char[MAX_PATH];

                uint cbDeviceInstance = (uint)(2 * MAX_PATH);
                fixed (char* tmpPoint = &tmpArry[0])
                {
                    retVal = _shbp3_SetMultiDisplayIndex(uiIndex, tmpPoint, cbDeviceInstance);
                }
                strDeviceInstance = new string(tmpArry);
                // Trim strips NULs from both ends, so the unused tail of the buffer is dropped; if
                // the DLL writes nothing, the result is an empty string.
                strDeviceInstance = strDeviceInstance.Trim(new char[] { '\0' });
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "SetMultiDisplayIndex Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_CancelMultiDisplayIndex", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_CancelMultiDisplayIndex();

        /// <summary>
        /// Like the other two multi-display wrappers, it uses a fixed caption in the error box
        /// rather than the reflected method name.
        /// </summary>
        public static uint CancelMultiDisplayIndex()
        {
            try
            {
                return _shbp3_CancelMultiDisplayIndex();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "CancelMultiDisplayIndex Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_TPFirmLoadModel", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_TPFirmLoadModel();

        /// <summary>
        /// The three firmware load and port wrappers pass no arguments and catch nothing, so DLL
        /// load or entry-point failures surface as exceptions to the caller.
        /// </summary>
        public static uint PenIODllTPFirmLoadModel()
        {
            return _shbp3_TPFirmLoadModel();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_TPFirmOpenPort", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_TPFirmOpenPort();

        public static uint PenIODllTPFirmOpenPort()
        {
            return _shbp3_TPFirmOpenPort();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_TPFirmClosePort", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_TPFirmClosePort();

        public static uint PenIODllTPFirmClosePort()
        {
            return _shbp3_TPFirmClosePort();
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetTPVersion", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint _shbp3_GetTPVersion(byte byCommand, [In, Out] IntPtr pbyVerNG, [In, Out] StringBuilder lpszVersion, uint cbSize, int iDevice);

        /// <summary>
        /// pbyVerNG comes back through a one-byte block, and lpszVersion is filled in place as a
        /// UTF-16 buffer. byCommand, cbSize and iDevice are forwarded unchanged, and the
        /// StringBuilder should be created with at least the capacity that cbSize declares. There
        /// is no exception handling.
        /// </summary>
        public static uint PenIODllGetFWVer(byte byCommand, ref byte pbyVerNG, StringBuilder lpszVersion, uint cbSize, int iDevice)
        {
            IntPtr ptrVerNg = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)));
            uint retVal =  _shbp3_GetTPVersion(byCommand, ptrVerNg, lpszVersion, cbSize, iDevice); ;
            pbyVerNG = (byte)Marshal.ReadByte(ptrVerNg);
            Marshal.FreeCoTaskMem(ptrVerNg);
            return retVal;
        }

        // GetChecksum

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetTPChecksum", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint _shbp3_GetTPChecksum(byte byCommand, [In, Out] IntPtr pbyVerNG, [In, Out] StringBuilder lpszChecksum, uint cbSize, int iDevice);

        /// <summary>
        /// Same shape as PenIODllGetFWVer but against the checksum entry point; the flag byte again
        /// returns through pbyVerNG and the text through lpszChecksum.
        /// </summary>
        public static uint PenIODllGetChecksum(byte byCommand, ref byte pbyVerNG, StringBuilder lpszChecksum, uint cbSize, int iDevice)
        {
            IntPtr ptrVerNg = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)));
            uint retVal = _shbp3_GetTPChecksum(byCommand, ptrVerNg, lpszChecksum, cbSize, iDevice);
            pbyVerNG = (byte)Marshal.ReadByte(ptrVerNg);
            Marshal.FreeCoTaskMem(ptrVerNg);
            return retVal;
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_GetTPModelName", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern uint _shbp3_GetTPModelName(StringBuilder lpszFirmwareVersion, uint cbSize, int iDevice);

        /// <summary>
        /// Fills the caller's StringBuilder from the model-name entry point; the parameter is named
        /// lpszFirmwareVersion, but this wrapper calls shbp3_GetTPModelName.
        /// </summary>
        public static uint PenIODllGetTPModelName(StringBuilder lpszFirmwareVersion, uint cbSize, int iDevice)
        {
            return _shbp3_GetTPModelName(lpszFirmwareVersion, cbSize, iDevice);
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetEraserSetting", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetEraserSetting(byte byOnOff, byte byParameter, int iDevice);

        /// <summary>
        /// Eraser setting, status notification and dongle driver status are single attempts with no
        /// retry; their byte arguments are forwarded unchanged.
        /// </summary>
        public static uint PenIODllSetEraserSetting(byte byOnOff, byte byParameter, int iDevice)
        {
            try
            {
                return _shbp3_SetEraserSetting(byOnOff, byParameter, iDevice);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_NotifyStatusToTP", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_NotifyStatusToTP(byte byStatus, int iDevice);

        public static uint PenIODllNotifyStatusToTP(byte byStatus, int iDevice)
        {
            try
            {
                return _shbp3_NotifyStatusToTP(byStatus, iDevice);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetDongleDriverStatus", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_SetDongleDriverStatus(byte byNum, byte byMode);

        public static uint PenIODllSetDongleDriverStatus(byte byNum, byte byMode)
        {
            try
            {
                return _shbp3_SetDongleDriverStatus(byNum, byMode);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_DongleWriteAndRead", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe uint _shbp3_DongleWriteAndRead(byte* pData, uint cbData, byte* pResponse, [In, Out] IntPtr pcbResponse, uint uiTimeOut);

        /// <summary>
        /// Pins the request and response arrays together for the call. cbData describes the
        /// request, and the response length the DLL writes goes into a separate block that is
        /// copied to cbResponse. The incoming cbResponse value is not passed to the DLL. uiTimeOut
        /// is forwarded as given.
        /// </summary>
        public static unsafe uint PenIODllDirectWR(byte[] pData, uint cbData, byte[] pResponse, ref uint cbResponse, uint uiTimeOut)
        {
            try
            {
                uint retVal;
                fixed (byte* pBuffer1 = pData, pBuffer2 = pResponse)
                {
                    IntPtr ptr1 = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(uint)));
                    retVal = _shbp3_DongleWriteAndRead(pBuffer1, cbData, pBuffer2, ptr1, uiTimeOut);
                    cbResponse = (uint)(int)(IntPtr)Marshal.ReadIntPtr(ptr1);
                    Marshal.FreeCoTaskMem(ptr1);
                }
                return retVal;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_CloseDongle", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _shbp3_CloseDongle();

        /// <summary>
        /// Closes the dongle in a single attempt; exceptions are shown and mapped to
        /// DLL_ERROR_EXCEPTION like the other dongle calls.
        /// </summary>
        public static uint CloseDongle()
        {
            try
            {
                return _shbp3_CloseDongle();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return DLL_ERROR_EXCEPTION;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SaveLog", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe bool _shbp3_SaveLog(bool bWriteLog, char* lpszSavePath, uint uiCreationDisposition);

        /// <summary>
        /// Reads the file's ACL, adds an allow or deny rule for the account with the given rights,
        /// and writes the whole ACL back. The rule carries no inheritance flags. Exceptions, such
        /// as a missing file or insufficient rights, propagate to the caller.
        /// </summary>
        public static void AddFileSecurity(string fileName, string account, System.Security.AccessControl.FileSystemRights rights, System.Security.AccessControl.AccessControlType controlType)
        {
            System.Security.AccessControl.FileSecurity fileSecurity = File.GetAccessControl(fileName);
            fileSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(account, rights, controlType));
            File.SetAccessControl(fileName, fileSecurity);
        }

        /// <summary>
        /// The rule carries ContainerInherit | ObjectInherit with no propagation flags, so it
        /// applies to the directory, its subfolders and its files. Any exception is caught and
        /// ignored, so the method returns normally whether or not the rule was written.
        /// </summary>
        public static void AddDirectorySecurity(string directoryName, string account, System.Security.AccessControl.FileSystemRights rights, System.Security.AccessControl.AccessControlType controlType)
        {
            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(directoryName);
                System.Security.AccessControl.DirectorySecurity dSecurity = dInfo.GetAccessControl();
                System.Security.AccessControl.FileSystemAccessRule fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(
                    account, rights, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, controlType);
                dSecurity.AddAccessRule(fsAccessRule);
                dInfo.SetAccessControl(dSecurity);
            }
            catch (Exception)
            {
                ;
            }
        }

        /// <summary>
        /// Appends App.MyUniqueFolder to the common application data path as plain string
        /// concatenation, without inserting a separator itself. Directory.CreateDirectory does
        /// nothing if the folder already exists. The SetSecurityInfo result is ignored, and the
        /// path is returned either way.
        /// </summary>
        public static string CreateAllUserDirectory()
        {
            string allUsersDirectoryFullPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + App.MyUniqueFolder;
            System.IO.Directory.CreateDirectory(allUsersDirectoryFullPath);
            SetSecurityInfo(allUsersDirectoryFullPath);
            return allUsersDirectoryFullPath;
        }

        /// <summary>
        /// Asks the DLL to write its log with bWriteLog true, a null save path and 0x00000004 as
        /// uiCreationDisposition. It returns the DLL's bool, or false after an exception is shown.
        /// </summary>
        public static unsafe bool SaveDllLog()
        {
            try
            {
                return _shbp3_SaveLog(true, null, 0x00000004);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return false;
            }
        }

        [DllImport("TPPenCtrl.dll", EntryPoint = "shbp3_SetSecurityInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern bool _shbp3_SetSecurityInfo(string lpszPath);

        /// <summary>
        /// CharSet.Unicode sends the path as a UTF-16 string. False comes back both when the DLL
        /// reports failure and when an exception is caught, so a caller cannot tell the two apart
        /// from the result.
        /// </summary>
        public static bool SetSecurityInfo(string lpszPath)
        {
            try
            {
                return _shbp3_SetSecurityInfo(lpszPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "PenIODllApi " + System.Reflection.MethodBase.GetCurrentMethod() + " Error");
                return false;
            }
        }
    }
}
