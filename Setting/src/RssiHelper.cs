/*
 * Maps a touch pen's signal strength, looked up by pen number in Program.TouchPenList, to a status
 * icon converted to a Bitmap.
 */
using System.Drawing;

namespace Setting
{
    /// <summary>
    /// RSSI強度アイコン ヘルパークラス
    /// </summary>
    public class RssiHelper
    {
        /// <summary>
        /// 指定したタッチペンのRSSI強度アイコンを取得
        /// </summary>
        /// <param name="penId"></param>
        /// <returns></returns>
        public static Bitmap GetImage(int penId)
        {
            TouchPenList.TouchPenInfo info = Program.TouchPenList[penId];
            try
            {
                if( info == null )
                {
                    return global::Setting.Properties.Resources.NULL.ToBitmap();
                }

                // Levels 0 to 3 each have their own icon. Any other level, a missing pen, or an
                // exception while converting gives the NULL icon.
                switch (info.Rssi)
                {
                    case 0: return global::Setting.Properties.Resources.RSSI0.ToBitmap(); 
                    case 1: return global::Setting.Properties.Resources.RSSI1.ToBitmap();
                    case 2: return global::Setting.Properties.Resources.RSSI2.ToBitmap();
                    case 3: return global::Setting.Properties.Resources.RSSI3.ToBitmap();
                    default: return global::Setting.Properties.Resources.NULL.ToBitmap();
                }
            }
            catch
            {
                return global::Setting.Properties.Resources.NULL.ToBitmap();
            }
        }
    }
}
