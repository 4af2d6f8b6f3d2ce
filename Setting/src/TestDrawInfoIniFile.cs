/*
 * Loads a pressure-to-thickness table from TestDraw.ini and maps a pressure value to a line
 * thickness. The constructor fixes the file path and creates two empty parallel lists. Read picks
 * a section via DRAW_TEST_SELECT, checks every PRES/THICKNESS pair and appends them in order, so
 * GetThickness gives usable results only after Read has returned true.
 */
using System.IO;
using System.Collections.Generic;

namespace Setting
{
    // TestDraw.iniの読み取りクラス
    public class TestDrawInfoIniFile
    {
        // IINIファイル
        private IniFile IniFile;

        // IniFileから読み取った、PRES情報
        List<int> PresList;
        // IniFileから読み取った、Thickness情報
        List<int> ThicknessList;

        // コンストラクタ
        public TestDrawInfoIniFile()
        {
            // カレントディレクトリに存在するTestDraw.iniのパスを取得する
            string iniPath = Path.GetFullPath("TestDraw.ini");
            // iniファイルクラスを生成する
            IniFile = new IniFile(iniPath);
            // List生成
            PresList = new List<int>();
            ThicknessList = new List<int>();
        }

        // ファイルからの読み取り処理
        public bool Read()
        {
            // Any exception thrown while reading a key lands in the catch below and turns into
            // false.
            try
            {
                // 選択するリストNoを取得する
                int select = IniFile.GetInt32("DRAW_TEST_SELECT", "SELECT");
                // 取得セクション名を構築
                string sectionBase = string.Format("DRAW_TEST{0}", select);

                // リストの要素数を取得する
                int element = IniFile.GetInt32(sectionBase, "POINT_NUMBER");
                // A count of zero fails too, since GetThickness needs at least one point.
                if ((element < 1) || (4095 < element))
                {
                    // リストが、1～4095の範囲でない場合は、エラー終了する。
                    return false;
                }

                // 前回の値を保持するための変数
                int zoneBeforeValue = -1;
                // Starting the previous PRES at -1 lets the first PRES be 0, while starting the
                // previous THICKNESS at 0 means the first THICKNESS must be at least 1.
                int thicknessBeforeValue = 0;
                // ループにて、リストの要素を取得していく
                for (int loopCount = 0; loopCount < element; loopCount++)
                {
                    // Keys are numbered from zero, so POINT_NUMBER=3 reads PRES0 to PRES2 and
                    // THICKNESS0 to THICKNESS2.
                    int zone = IniFile.GetInt32(sectionBase, string.Format("PRES{0}", loopCount));
                    if ((zone < 0) || (4095 < zone))
                    {
                        // リストが、0～4095の範囲でない場合は、エラー終了する。
                        return false;
                    }
                    int thickness = IniFile.GetInt32(sectionBase, string.Format("THICKNESS{0}", loopCount));
                    if (thickness < 0)
                    {
                        // 値が負数の場合は、エラー終了する。
                        return false;
                    }

                    // Both sequences must rise strictly, and equal neighbours fail; pairs appended
                    // before a failure stay in the lists, since Read never clears them.
                    if (!((zoneBeforeValue < zone) && (thicknessBeforeValue < thickness)))
                    {
                        // PRES値は昇順に順次大きくなっていなければならない。
                        // THICKNESS値は昇順に順次大きくなっていなければならない。
                        return false;
                    }

                    // Listに保存する
                    PresList.Add(zone);
                    ThicknessList.Add(thickness);

                    // 比較値を更新
                    zoneBeforeValue = zone;
                    thicknessBeforeValue = thickness;
                }

                // 読み込み完了
                return true;
            }
            catch
            {
                // 上記処理中に、なんか失敗したらエラーリターン
                return false;
            }
        }

        // ファイルから読み取ったListから、渡された筆圧に対するThickness値を取得する
        public int GetThickness(int thickness)
        {
            // ループ処理にて、条件を満たす最大の要素を探す
            int index = PresList.Count - 1;
            // Walks back from the last entry to the largest PRES not above the value, stopping at
            // index 0 when the value is below every PRES. With PRES 0,100,200, THICKNESS 1,3,5 and
            // value 150, the check 150<200 moves to index 1, then 150<100 is false, so 3 is
            // returned.
            while (0 < index && thickness < PresList[index])
            {
                index--;
            }
            return ThicknessList[index];
        }
    }
}
