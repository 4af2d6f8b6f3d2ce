using System;

namespace Setting
{
    /// <summary>
    /// Enumパラメータ格納用クラス
    /// </summary>
    public sealed class EnumHelper
    {
        /// <summary>
        /// 列挙体(enum)かどうかチェックします。
        /// </summary>
        /// <typeparam name="T">Enum 型</typeparam>
        /// <param name="value">値</param>
        /// <param name="result">Enum 変換後の値。列挙体ではない場合は、default(T)</param>
        /// <returns>変換できたかどうか</returns>
        public static bool TryToEnum<T>(object value, out T result)
            where T : struct
        {
            // Assigned first so every false return leaves result at default(T).
            result = default(T);
            var t = typeof(T);
            // where T : struct still admits non-enum structs, so this is checked at run time.
            if (!t.IsEnum)
            {
                return false;
            }

            // null の場合は false を返す
            if (value == null)
            {
                return false;
            }

            try
            {
                if (value.GetType().IsValueType)
                {
                    // Enum.ToObject accepts only integral types and enums; a double or decimal
                    // throws and returns false.
                    result = (T)Enum.ToObject(t, value);
                }
                else
                {
                    // null, 空文字列は false を返す
                    var str = value as string;
                    if (string.IsNullOrEmpty(str))
                    {
                        return false;
                    }

                    // Parse is case-sensitive here and also accepts numeric text and
                    // comma-separated names.
                    result = (T)Enum.Parse(t, str);
                }

                // 定義していない列挙値の場合は false を返す
                if (!Enum.IsDefined(t, result))
                {
                    // Rejects undeclared numbers such as "99" and flag combinations that are not
                    // themselves declared.
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 列挙体(enum)に変換できた場合は変換した値を、できなかった場合は default(T) を返します。
        /// </summary>
        /// <typeparam name="T">Enum 型</typeparam>
        /// <param name="value">値</param>
        /// <returns>列挙体に変換できた場合は変換した値、できなかった場合は default(T)</returns>
        public static T GetEnumOrDefault<T>(object value)
            where T : struct
        {
            // default(T) is 0 for an enum and may not be a declared member.
            return GetEnumOrDefault<T>(value, (T)default(T));
        }

        /// <summary>
        /// 列挙体(enum)に変換できた場合は変換した値を、できなかった場合は 第２引数を返します。
        /// </summary>
        /// <typeparam name="T">Enum 型</typeparam>
        /// <param name="value">値</param>
        /// <param name="defaultValue">変換できなかった場合の値</param>
        /// <returns>列挙体に変換できた場合は変換した値、できなかった場合は defaultValue</returns>
        public static T GetEnumOrDefault<T>(object value, T defaultValue)
            where T : struct
        {
            var result = default(T);
            if (!TryToEnum<T>(value, out result))
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// コンストラクタ（クラスをnewしてインスタンスを作らせないようにプライベート指定）
        /// </summary>
        private EnumHelper() { }
    }
}
