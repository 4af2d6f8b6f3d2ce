// Stand-in for LibLauncherToastMessage, the library of the launcher that hosts Setting when it
// runs with -savedir and shows its notices as toasts. The launcher is not here: a request is
// written to standard error and taken as shown. Only the members that Setting calls.
using System;

namespace LibLauncherToastMessage
{
    public static class MessageParam
    {
        public enum eIcon
        {
            INFORMATION,
        }
    }

    public static class ToastMessage
    {
        public enum eReqToastResult
        {
            TOAST_OK,
            TOAST_RETRY,
        }

        public static eReqToastResult RequestLauncherToastMessage(string message, MessageParam.eIcon icon, int showsec)
        {
            Console.Error.WriteLine("Toast ({0}, {1} s): {2}", icon, showsec, message);
            return eReqToastResult.TOAST_OK;
        }
    }
}
