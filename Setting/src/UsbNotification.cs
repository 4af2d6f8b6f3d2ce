using System;
using System.Runtime.InteropServices;

namespace Setting
{
    /// <summary>
    /// USBイベント通知クラス
    /// </summary>
    static class UsbNotification
    {
        /// <summary>
        /// USBデバイス状態通知
        /// </summary>
        public const int DBT_DEVICEARRIVAL = 0x8000;

        /// <summary>
        /// USBデバイス状態通知
        /// </summary>
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Windowメッセージ 
        /// デバイス状態変更通知
        /// </summary>
        public const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// デバイスの種類
        /// デバイスインターフェイス クラス
        /// </summary>
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        /// <summary>
        /// USBデバイスのみに欲しいクラスGUID
        /// </summary>
        private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        /// <summary>
        /// 通知ハンドル
        /// </summary>
        private static IntPtr notificationHandle;

        /// <summary>
        /// デバイス状態通知
        /// </summary>
        /// <param name="recipient">メッセージ受信ウインドウ</param>
        /// <param name="notificationFilter">イベント通知の設定情報(DEV_BROADCAST_DEVICEINTERFACE)</param>
        /// <param name="flags">フラグ</param>
        /// <returns>通知ハンドル</returns>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, Int32 flags);

        /// <summary>
        /// デバイス状態通知解除
        /// </summary>
        /// <param name="handle">通知ハンドル</param>
        /// <returns>通知解除結果</returns>
        [DllImport("user32.dll")]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// USBイベント通知登録
        /// </summary>
        /// <param name="windowHandle">登録情報</param>
        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            // 登録デバイスの情報
            var usb_devbr_devinterface = new DevBroadcastDeviceinterface();

            // 登録するデバイスの種類
            usb_devbr_devinterface.DeviceType = DBT_DEVTYP_DEVICEINTERFACE;

            // 予約済みの項目
            usb_devbr_devinterface.Reserved = 0;

            // USBデバイス
            usb_devbr_devinterface.ClassGuid = GUID_DEVINTERFACE_USB_DEVICE;

            // デバイス名なし
            usb_devbr_devinterface.Name = 0;

            // dwSize
            usb_devbr_devinterface.Size = Marshal.SizeOf(usb_devbr_devinterface);

            // メモリ確保
            var devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(usb_devbr_devinterface.Size);

            // メモリに格納
            Marshal.StructureToPtr(usb_devbr_devinterface, devBroadcastDeviceInterfaceBuffer, true);

            // 登録
            notificationHandle = RegisterDeviceNotification(windowHandle, devBroadcastDeviceInterfaceBuffer, 0);

            // The filter is copied at registration, so the buffer is freed at once.
            Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
        }

        /// <summary>
        /// USBイベント通知登録解除
        /// </summary>
        public static void UnregisterUsbDeviceNotification()
        {
            // 登録解除
            UnregisterDeviceNotification(notificationHandle);
        }

        /// <summary>
        /// デバイスインターフェイス通知のための構造体
        /// </summary>
        private struct DevBroadcastDeviceinterface
        {
            /// <summary>
            /// dwSize
            /// </summary>
            internal int Size;

            /// <summary>
            /// デバイスの種類
            /// </summary>
            internal int DeviceType;

            /// <summary>
            /// 予約済み
            /// </summary>
            internal int Reserved;

            /// <summary>
            /// デバイスの種類：GUID
            /// </summary>
            internal Guid ClassGuid;

            /// <summary>
            /// デバイス名
            /// </summary>
            internal short Name;
        }
    }
}
