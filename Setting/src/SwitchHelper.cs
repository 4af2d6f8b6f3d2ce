namespace Setting
{
    /// <summary>
    /// SW状態情報変換クラス
    /// </summary>
    class SwitchHelper
    {
        // SWビット
        private const byte BIT_SW1 = 0x40; // bit6
        /// <summary>
        /// Switch bits are not in switch-number order: SW3 is the top bit, then SW1, SW2, SW4, SW5
        /// and MODE downward.
        /// </summary>
        private const byte BIT_SW2 = 0x20; // bit5
        private const byte BIT_SW3 = 0x80; // bit7
        private const byte BIT_SW4 = 0x10; // bit4
        private const byte BIT_SW5 = 0x08; // bit3
        /// <summary>
        /// Bits 1 and 0 are not read by this class.
        /// </summary>
        private const byte BIT_MODE= 0x04; // bit2

        /// <summary>
        /// [static]
        /// スイッチ情報(byte型)から、スイッチ押下状態(bool型)を取得する。
        /// スイッチ値から、1スイッチ分の押下状態を返す。
        /// </summary>
        /// <param name="sw">スイッチ情報</param>
        /// <returns>スイッチ押下状態＜0:非アクティブ 1:アクティブ＞</returns>
        public static bool GetSw1(byte sw)
        {
            // Tests only the SW1 bit; other bits in the byte do not affect the result. For
            // example, 0xC0 gives true for both SW1 and SW3.
            var mask = sw & BIT_SW1; // ANDの結果
            // Any non-zero masked value counts as pressed, so the result does not depend on the
            // bit's numeric value.
            var state = (mask == 0) ? 0 : 1; // ANDの結果=0ならOFF、それ以外ならON
            return (state == 1)? true:false; // 1ならアクティブ、それ以外なら非アクティブ
        }
        /// <summary>
        /// [static]
        /// スイッチ情報(byte型)から、スイッチ押下状態(bool型)を取得する。
        /// </summary>
        /// <param name="sw">スイッチ情報</param>
        /// <returns>スイッチ押下状態＜0:非アクティブ 1:アクティブ＞</returns>
        public static bool GetSw2(byte sw)
        {
            var mask = sw & BIT_SW2;
            var state = (mask == 0) ? 0 : 1;
            return (state == 1)? true:false;
        }
        /// <summary>
        /// [static]
        /// スイッチ情報(byte型)から、スイッチ押下状態(bool型)を取得する。
        /// </summary>
        /// <param name="sw">スイッチ情報</param>
        /// <returns>スイッチ押下状態＜0:非アクティブ 1:アクティブ＞</returns>
        public static bool GetSw3(byte sw)
        {
            var mask = sw & BIT_SW3;
            var state = (mask == 0) ? 0 : 1;
            return (state == 1)? true:false;
        }
        /// <summary>
        /// [static]
        /// スイッチ情報(byte型)から、スイッチ押下状態(bool型)を取得する。
        /// </summary>
        /// <param name="sw">スイッチ情報</param>
        /// <returns>スイッチ押下状態＜0:非アクティブ 1:アクティブ＞</returns>
        public static bool GetSw4(byte sw)
        {
            var mask = sw & BIT_SW4;
            var state = (mask == 0) ? 0 : 1;
            return (state == 1)? true:false;
        }
        /// <summary>
        /// [static]
        /// スイッチ情報(byte型)から、スイッチ押下状態(bool型)を取得する。
        /// </summary>
        /// <param name="sw">スイッチ情報</param>
        /// <returns>スイッチ押下状態＜0:非アクティブ 1:アクティブ＞</returns>
        public static bool GetSw5(byte sw)
        {
            var mask = sw & BIT_SW5;
            var state = (mask == 0) ? 0 : 1;
            return (state == 1)? true:false;
        }
        /// <summary>
        /// [static]
        /// スイッチ情報(byte型)から、スイッチ押下状態(bool型)を取得する。
        /// </summary>
        /// <param name="sw">スイッチ情報</param>
        /// <returns>スイッチ押下状態＜0:非アクティブ 1:アクティブ＞</returns>
        public static bool GetMode(byte sw)
        {
            // Mode shares the same status byte as the switches, so one byte gives the state of all
            // five switches and the mode.
            var mask = sw & BIT_MODE;
            var state = (mask == 0) ? 0 : 1;
            return (state == 1)? true:false;
        }
    }
}
