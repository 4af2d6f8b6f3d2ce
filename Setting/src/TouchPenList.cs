/*
 * Keeps one TouchPenInfo per pen ID from 1 to Definition.MaxTouchPen, all created up front, and
 * answers lookups and questions about which pens are enabled. Pens are stored in ascending ID
 * order, so EnableItems and PenSetString list enabled pens in that order. Callers change a pen's
 * state through the returned TouchPenInfo objects, and the list itself is never resized after
 * construction.
 */
using System;
using System.Collections.Generic;

namespace Setting
{
    // タッチペンリスト
    public class TouchPenList
    {
        // タッチペン情報のリスト
        private List<TouchPenInfo> List = new List<TouchPenInfo>();

        public TouchPenList()
        {
            for (int penId = 1; penId <= Definition.MaxTouchPen; penId++)
            {
                List.Add(new TouchPenInfo(penId));
            }
        }

        // タッチペン情報を取得する（intでタッチペンIDを指定する）
        public TouchPenInfo this[int penId]
        {
            // Linear search by PenID; an ID outside 1 to MaxTouchPen yields null rather than an
            // exception.
            get
            {
                foreach (TouchPenInfo touchPenInfo in List)
                {
                    if (touchPenInfo.PenID == penId)
                    {
                        return touchPenInfo;
                    }
                }
                return null;
            }
        }

        // タッチペン情報を取得する（stringでタッチペンIDを指定する）
        public TouchPenInfo this[string penId]
        {
            get
            {
                // Int32.Parse throws on a null or non-numeric string, while a numeric string
                // outside the ID range still yields null from the int indexer.
                return this[Int32.Parse(penId)];
            }
        }

        // センサーに設定する項目数を返す
        public int EnableItemCount()
        {
            int count = 0;
            foreach (TouchPenInfo touchPenInfo in List)
            {
                if (touchPenInfo.Enable)
                {
                    count++;
                }
            }
            return count;
        }

        // センサーに設定する項目のリストを取得する
        public List<TouchPenInfo> EnableItems()
        {
            List<TouchPenInfo> list = new List<TouchPenInfo>();
            foreach (TouchPenInfo touchPenInfo in List)
            {
                if (touchPenInfo.Enable)
                {
                    list.Add(touchPenInfo);
                }
            }
            return list;
        }

        // センサーに設定するペンのリストをカンマ区切りで取得する
        public string PenSetString()
        {
            string s = "";
            foreach (TouchPenInfo touchPenInfo in List)
            {
                if (touchPenInfo.Enable)
                {
                    // A comma goes only before the second and later IDs, so enabled pens 1 and 3
                    // give "1,3" and no enabled pen gives a string of length zero.
                    if (0 < s.Length)
                    {
                        s += ",";
                    }
                    s += touchPenInfo.PenID.ToString();
                }
            }
            return s;
        }

        // タッチペン情報
        public class TouchPenInfo
        {
            // ペンID
            public int PenID { get; private set; }
            // 使用設定
            public bool Enable { get; set; }
            // バッテリー % レベル
            public int Battery { get; set; }
            // RSSI値
            public int Rssi { get; set; }
            // 生RSSI値
            public int RssiRaw { get; set; }
            // 詳細情報
            public TouchPenDetail DetailInfo = new TouchPenDetail();

            // MACアドレス
            public Byte[] MacAddress = new Byte[8];
            // バージョン
            public Byte[] Version = new Byte[4];
            
            // バッテリー状態 V単位に変換した値
            public decimal BatteryVolt { get; set; }

            // 低バッテリー通知
            public bool LowBatteryShow { get; set; }  // 低バッテリー通知済みならtrue

            /// <summary>
            /// The DetailInfo field initializer runs before this body, so Clear can call
            /// DetailInfo.Clear on an existing object.
            /// </summary>
            public TouchPenInfo(int penId)
            {
                PenID = penId;
                Clear();
            }

            // 全ての情報をクリアする
            public void Clear()
            {
                // Clear resets only these fields; PenID, RssiRaw, BatteryVolt, MacAddress and
                // Version keep their values.
                Enable = false;
                Battery = 0;
                Rssi = 0;
                DetailInfo.Clear();
                LowBatteryShow = false;
            }
        }
    }
}
