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

        public int Send(bool option, uint mode)
        {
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
