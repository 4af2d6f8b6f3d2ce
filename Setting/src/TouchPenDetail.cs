/*
 * Holds one pen's settings: operating mode, touch input, table count and two eight-slot tables. It
 * also holds a switch function and a key-function object for each of the switches S1 to S4. The
 * constructor runs Clear, which resets every field except the four KeyFunctionS objects.
 */
using System;

namespace Setting
{
    /// <summary>
    /// タッチペン設定データクラス
    /// </summary>
    public class TouchPenDetail
    {
        #region プロパティ
        /// <summary>動作モード</summary>
        public Boolean OpeMode { get; set; }
        /// <summary>接触時入力</summary>
        public int TouchOn { get; set; }
        /// <summary>感知テーブル数</summary>
        public int TableNum { get; set; }
        /// <summary>押し込み感知値テーブル</summary>
        public int[] TablePoint = new int[8];
        /// <summary>押し込み感知差テーブル</summary>
        public int[] TableThick = new int[8];
        /// <summary>S1スイッチ機能</summary>
        public FunctionSwitch S1 = FunctionSwitch.None;
        /// <summary>S2スイッチ機能</summary>
        public FunctionSwitch S2 = FunctionSwitch.None;
        /// <summary>S3スイッチ機能</summary>
        public FunctionSwitch S3 = FunctionSwitch.None;
        /// <summary>S4スイッチ機能</summary>
        public FunctionSwitch S4 = FunctionSwitch.None;
        /// <summary>S1キー/ジェスチャー作動指示</summary>
        public KeyFunctionData KeyFunctionS1 = new KeyFunctionData();
        /// <summary>S2キー/ジェスチャー作動指示</summary>
        public KeyFunctionData KeyFunctionS2 = new KeyFunctionData();
        /// <summary>S3キー/ジェスチャー作動指示</summary>
        public KeyFunctionData KeyFunctionS3 = new KeyFunctionData();
        /// <summary>S4キー/ジェスチャー作動指示</summary>
        public KeyFunctionData KeyFunctionS4 = new KeyFunctionData();
        #endregion

        /// <summary>
        /// 本クラスのインスタンスを、新しく初期化します。
        /// </summary>
        public TouchPenDetail()
        {
            Clear();
        }

        /// <summary>
        /// 設定値をクリアして初期値に戻す
        /// </summary>
        public void Clear()
        {
            // KeyFunctionS1 to KeyFunctionS4 are not reset here, so calling Clear on a used
            // instance keeps their earlier contents.
            OpeMode = false;
            TouchOn = 0;
            TableNum = 0;
            // New zeroed arrays replace the old ones, so code still holding the previous array
            // does not see the reset. Nothing here checks TableNum against the eight slots.
            TablePoint = new int[8];
            TableThick = new int[8];
            S1 = FunctionSwitch.None;
            S2 = FunctionSwitch.None;
            S3 = FunctionSwitch.None;
            S4 = FunctionSwitch.None;
        }
    }
}
