using System;

namespace Setting
{
    /// <summary>
    /// Handler of a request from another copy of the program: option and mode
    /// (Definition.OptionMode); returns ExitCodeOK or ExitCodeNG.
    /// </summary>
    public delegate int RemoteMessageHandler(bool option, uint mode);

    /// <summary>
    /// Object served over IPC by the running copy; a second copy calls Send on its proxy.
    /// </summary>
    public class RemoteMessage : MarshalByRefObject
    {
        public event RemoteMessageHandler eventCall;

        /// <summary>
        /// Runs in the running copy. For OPTION_MODE_DISPLAYMENU the menu position of the sender
        /// (Program.AppDisplayMenuPosition) is taken over first.
        /// </summary>
        public int Send(bool option, uint mode, int[] menuPosition)
        {
            if (mode == (uint)Definition.OptionMode.OPTION_MODE_DISPLAYMENU)
            {
                Program.AppDisplayMenuPosition = menuPosition;
            }
            RemoteMessageHandler handler = eventCall;
            return handler != null ? handler(option, mode) : Definition.ExitCodeNG;
        }

        /// <summary>
        /// Served for as long as the program runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
