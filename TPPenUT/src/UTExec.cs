/*
 * Reads a list of ten paired IDs from the pen control API, encodes them as text and sends them to
 * a per-user named pipe, retrying until one call succeeds. A second method sends a single byte
 * code, repeated three times, to the same pipe in one attempt. The pipe name is a fixed prefix
 * followed by the current Windows user name, so each user's session reaches its own pipe.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Threading;

namespace TPPenUT
{
    class UTExec
    {
        [DllImport("kernel32.dll", EntryPoint = "CallNamedPipe", SetLastError = true)]
        private static extern bool CallNamedPipe(string lpNamedPipeName, byte[] lpInBuffer,
                                        uint nInBufferSize, [Out] byte[] lpOutBuffer,
                                        uint nOutBufferSize, out uint lpBytesRead, uint nTimeOut);
        public static int UTexec()
        {
            uint[] PIDs = new uint[10];
            // Nothing is sent and -1 is returned when the pairing list call does not return 1.
            if (TPPenCtrlAPI.PenIODllGetPairingList(PIDs) != 1) { return -1; }

            string pipename = "\\\\.\\PIPE\\PointrSTUT" + System.Environment.UserName;

            byte[] buffer = new byte[8];
            uint bytesRead;

            // Ten IDs of four bytes each, with two hex characters per byte, gives 80 bytes of
            // payload.
            uint inBufferSize = (uint)(PIDs.Length * sizeof(uint) * 2);
            byte[] inBuffer = new byte[inBufferSize];
            //  PIDs : Byte數轉換
            for (int i = 0; i < 10; i++)
            {
                // Each byte becomes two uppercase ASCII hex digits, high nibble first, in the byte
                // order BitConverter returns; for example 0x3C gives '3' (3+48) then 'C'
                // (12-10+65), so every ID fills exactly 8 characters.
                byte[] tempArray = BitConverter.GetBytes(PIDs[i]);
                for (int j = 0; j < 4; j++)
                {
                    byte temp = (byte)(tempArray[j] >> 4);
                    if (temp > 9) { temp -= 10; temp += 65; } else { temp += 48; }
                    inBuffer[i * 8 + j * 2] = temp;
                    temp = (byte)(tempArray[j] & 0x0F);
                    if (temp > 9) { temp -= 10; temp += 65; } else { temp += 48; }
                    inBuffer[i * 8 + j * 2 + 1] = temp;
                }
            }

            int k = 0;
            for (k = 0; k < 10; k++)
            {
                // Up to 10 attempts with a 1000 ms pipe wait plus 500 ms sleep each; the reply
                // content is not checked, and the result is -1 if every attempt fails.
                if (CallNamedPipe(pipename, inBuffer, inBufferSize, buffer, (uint)buffer.Length, out bytesRead, 1000))
                {   // read message success
                    break;
                }
                else
                {   // read message fail -> retry
                    Thread.Sleep(500);
                }
            }

            return (k < 10) ? 0 : -1;
        }

        /// <summary>
        /// Only one pipe call is made.
        /// </summary>
        public static int UTchange(byte code)
        {
            string pipename = "\\\\.\\PIPE\\PointrSTUT" + System.Environment.UserName;

            byte[] buffer = new byte[8];
            uint bytesRead;

            uint inBufferSize = 3;
            byte[] inBuffer = new byte[inBufferSize];
            inBuffer[0] = inBuffer[1] = inBuffer[2] = code;
            // The call's result and any reply are ignored, so the method returns 0 whether or not
            // the pipe answered.
            CallNamedPipe(pipename, inBuffer, inBufferSize, buffer, (uint)buffer.Length, out bytesRead, 1000);
            return 0;
        }
    }
}
