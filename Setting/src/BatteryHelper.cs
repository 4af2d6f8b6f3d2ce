/*
 * Chooses the battery icon for one pen. The pen's reported state and its three thresholds are read
 * by the same index from Program's pen list and service-mode list. The battery value is then
 * placed in one of four bands. A missing pen entry, an unusable reading or any exception inside
 * the try yields the unknown icon BAT4.
 */
using System.Drawing;

namespace Setting
{
    /// <summary>
    /// バッテリ表示クラス
    /// </summary>
    public class BatteryHelper
    {
        /// <summary>
        /// バッテリ電量ごとの画像を返す。
        /// </summary>
        public static Bitmap GetImage(int penId)
        {
            // Both lookups run before the try, so anything they throw reaches the caller rather
            // than producing BAT4.
            TouchPenList.TouchPenInfo p = Program.TouchPenList[penId];
            ServiceModeList.ServiceModeData s = Program.ServiceModeList[penId];
            try
            {//取得電圧が無効な場合にも電池残量0％を返すようにする
                if (p == null)
                {
                    // 残量不明
                    return Properties.Resources.BAT4.ToBitmap();
                }

                //取得電圧がマイナス or 有り得ない電圧を検出した場合（通信失敗時等）にも電池残量UNKNOWN（"？"）を返すようにする。
                if (p.Rssi == 0 || p.BatteryVolt < 0.01M)//取得電圧が無効な場合
                {
                    // 残量不明
                    return Properties.Resources.BAT4.ToBitmap();
                }
                // With the default thresholds 20, 27 and 35, a value of 19 gives BAT0, 25 gives
                // BAT1, 30 gives BAT2 and 35 or more gives BAT3. A negative value falls through to
                // BAT4, and a null s throws here and is caught as BAT4.
                if (0 <= p.Battery && p.Battery < s.RemainingBattery1)
                {
                    // 残量0％(空)
                    return Properties.Resources.BAT0.ToBitmap();
                }
                else if (s.RemainingBattery1 <= p.Battery && p.Battery < s.RemainingBattery2)
                {
                    // 残量33％
                    return Properties.Resources.BAT1.ToBitmap();
                }
                else if (s.RemainingBattery2 <= p.Battery && p.Battery < s.RemainingBattery3)
                {
                    // 残量66％
                    return Properties.Resources.BAT2.ToBitmap();
                }
                else if (s.RemainingBattery3 <= p.Battery)
                {
                    // 残量100％(満)
                    return Properties.Resources.BAT3.ToBitmap();
                }
                else
                {
                    // 残量不明
                    return Properties.Resources.BAT4.ToBitmap();
                }
            }
            catch
            {
                // 残量不明
                return Properties.Resources.BAT4.ToBitmap();
            }
        }
    }
}
