/*
 * Keeps one settings record per pen, made for pen IDs 1 through Definition.MaxTouchPen, each
 * starting from fixed default values. The indexer finds a record by a linear search on pen ID and
 * returns null when none matches. Channel and ComPort are stored in static fields, so all records
 * share one value, and each new record's constructor resets both to 11 and "COM1".
 */
using System.Collections.Generic;

namespace Setting
{
    public class ServiceModeList
    {
        private List<ServiceModeData> List = new List<ServiceModeData>();

        public ServiceModeList()
        {
            // IDs start at 1, so if MaxTouchPen is 0 or less the list stays empty and every lookup
            // returns null.
            for(int i=1; i<=Definition.MaxTouchPen; ++i)
            {
                List.Add(new ServiceModeData(i));
            }
        }

        public ServiceModeData this[int penId]
        {
            get
            {
                foreach(ServiceModeData d in List)
                {
                    // The constructor gives each record a distinct ID, so the first match is the
                    // only match.
                    if(d.PenID == penId)
                        return d;
                }
                return null;
            }
        }

        public class ServiceModeData
        {
            #region Property

            public int PenID{set;get;}

            /// <summary>
            /// 省電力中のボルト値読み込み間隔（秒）
            /// </summary>
            public int StandbyVoltTime{set;get;}

            /// <summary>
            /// 通常状態へ移行する際の閾値となるボルト読み取り回数
            /// </summary>
            public int StandbyVoltThreshold{set;get;}

            /// <summary>
            /// キーコードエミュレート時のスリープ間隔
            /// </summary>
            public int KeyEmuWait{set;get;}

            /// <summary>
            /// フル充電基準ボルト値
            /// </summary>
            public decimal BaseVolt{set;get;}

            /// <summary>
            /// バッテリー残量計算の計算要素1
            /// </summary>
            public int RemainingBattery1{set;get;}

            /// <summary>
            /// バッテリー残量計算の計算要素2
            /// </summary>
            public int RemainingBattery2{set;get;}

            /// <summary>
            /// バッテリー残量計算の計算要素3
            /// </summary>
            public int RemainingBattery3{set;get;}

            public decimal ThresholdVolt{set;get;}

            /// <summary>
            /// 通常時送信レベル
            /// </summary>
            public int SendLevel{set;get;}

            /// <summary>
            /// Static, so a Channel or ComPort set through any record is seen by every record.
            /// </summary>
            private static int _Channel;
            private static string _ComPort;
            public int Channel
            {
                get{return _Channel;}
                set{_Channel = value;}
            }
            public string ComPort
            {
                get{return _ComPort;}
                set{_ComPort = value;}
            }

            #endregion

            public ServiceModeData(int penId)
            {
                PenID = penId;
                Clear();
                // This runs for every record built, so constructing another list also overwrites
                // any shared Channel and ComPort set earlier.
                Channel = 11;
                ComPort = "COM1";
            }

            /// <summary>
            /// Restores only the per-pen defaults; PenID, Channel and ComPort keep their current
            /// values.
            /// </summary>
            public void Clear()
            {
                StandbyVoltTime = 60;
                StandbyVoltThreshold = 6;
                KeyEmuWait = 200;
                BaseVolt = 1.5m;
                ThresholdVolt = 0.9m;
                SendLevel = 7;
                RemainingBattery1 = 20;
                RemainingBattery2 = 27;
                RemainingBattery3 = 35;
            }
        }
    }
}
