/*
 * Extension methods that turn loosely typed values, including null and DBNull, into strings,
 * numbers, booleans and dates. Most of them return a default (0, "", a given default or null)
 * instead of throwing on bad input. The numeric converters go through ToStringWithTry and then
 * TryParse, so null and DBNull become "" and then 0, and parsing follows the current culture. Text
 * helpers cover doubling single quotes for SQL, truncating with a mask, writing a duration in
 * Chinese units, filling "??" placeholders in order and reading a property by name through
 * reflection.
 */
using System;

using System.Text.RegularExpressions;
using System.Reflection;

namespace IxsaVik.Core
{
    public static class ObjectExtender
    {
        /// <summary>
        /// 是否为空
        /// </summary>
        /// <param name="myString">字符对象</param>
        /// <returns>true：为空，false：非空</returns>
        public static bool CheckStringIsNone(this object myString)
        {
            // Convert.ToString turns null into "", and whitespace-only text counts as empty too;
            // e.g. "  " gives true.
            string mString = Convert.ToString(myString);
            return string.Empty == mString || mString.Trim() == "";
        }
        /// <summary>
        /// 对象转为可传到SQL语句中的字符（防止SQL注入式攻击）
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns>filtered string ready to use with sql statement</returns>
        public static string ToSQLFiler(this object o)
        {
            // Blank input gives ""; otherwise every single quote is doubled, so it's becomes
            // it''s.
            if (CheckStringIsNone(o))
            {
                return "";
            }
            //过滤掉sql语句中的单一引号
            return o.ToString().Replace("'", "''");

        }

        /// <summary>
        /// 对象转为字符串类型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns></returns>
        public static string ToStringWithTry(this object o)
        {
            // null and DBNull both give ""; anything else uses Convert.ToString.
            if (o != DBNull.Value && null != o)
            {
                return Convert.ToString(o);
            }
            return "";
        }
        /// <summary>
        /// 对象转为bool型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <param name="Default">如果转换失败将使用的默认值</param>
        /// <returns></returns>
        public static bool ToBoolWithTry(this object o, bool Default)
        {
            // null and DBNull give Default; after that only the runtime type decides which branch
            // applies.
            if (o == DBNull.Value || o == null)
            {
                return Default;
            }

            Type objType = o.GetType();
            if (objType == typeof(bool))
            {
                // A nonzero number of any listed type converts to true, and zero to false.
                return Convert.ToBoolean(o);
            }
            else if (objType == (typeof(byte)) || objType == (typeof(sbyte)) || objType == (typeof(short)) || objType == (typeof(ushort)) || objType == (typeof(int)) || objType == (typeof(uint)) || objType == (typeof(long)) || objType == (typeof(ulong)) || objType == (typeof(decimal)) || objType == (typeof(float)) || objType == (typeof(double)))
            {
                return Convert.ToBoolean(o);
            }
            else if (objType == (typeof(string)))
            {
                string newValue = Convert.ToString(o);
                if (string.IsNullOrEmpty(newValue))
                {
                    return Default;
                }
                // The comparison is case-insensitive but not trimmed, so "TRUE" gives true, while
                // " true" fails here and also in the int parse below, and gives Default.
                if (newValue.ToLower() == "true" || newValue.ToLower() == "false")
                {
                    return Convert.ToBoolean(o);
                }
                int output = 0;
                // Integer text converts by value, so "2" gives true, "0" gives false, and "yes" or
                // "1.5" give Default.
                if (int.TryParse(newValue, out output))
                {
                    return Convert.ToBoolean(output);
                }
                return Default;
            }
            else
            {
                // Other types, such as DateTime or char, always give Default.
                return Default;
            }
        }


        /// <summary>
        /// 字符(部分字符串用“...”遮罩
        /// </summary>
        /// <param name="o"></param>
        /// <param name="length"></param>
        /// <param name="mask"></param>
        /// <returns></returns>
        public static string ToSubString(this object o, int length, string mask)
        {
            // o must not be null; the mask is added only when text is cut and does not count
            // toward length, e.g. "abcdef" with 3 and "..." gives "abc...".
            var _orgion = o.ToString();
            if (_orgion.Length > length)
            {
                return _orgion.Substring(0, length) + mask;
            }
            return _orgion;
        }
        /// <summary>
        /// 对象转为decimal型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns></returns>
        public static decimal ToDecimalWithTry(this object o)
        {
            decimal _result;
            // Text that cannot be parsed in the current culture, and null, give 0.
            if (decimal.TryParse(o.ToStringWithTry(), out _result))
            {
                return _result;
            }
            return 0;
        }

        /// <summary>
        /// 对象转为decimal型,并保留相应小数
        /// </summary>
        /// <param name="o"></param>
        /// <param name="decimalLength"></param>
        /// <returns></returns>
        public static decimal ToDecimalWithTry(this object o, int decimalLength)
        {
            decimal _result;
            if (decimal.TryParse(o.ToStringWithTry(), out _result))
            {
                // Math.Round uses round-half-to-even by default, so 2.345 with 2 decimals gives
                // 2.34 and 2.355 gives 2.36.
                return Math.Round(_result, decimalLength);
            }
            return 0;
        }

        /// <summary>
        /// 对象转为double型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns></returns>
        public static double ToDoubleWithTry(this object o)
        {
                double _result;
                // Unparseable text, null and DBNull give 0.
                if (double.TryParse(o.ToStringWithTry(), out _result))
                {
                    return _result;
                }
                return 0; 
        }

        /// <summary>
        /// 对象转为int型,支持Bool,Int,Enum等转换
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns></returns>
        public static int ToInt32WithTry(this object o)
        {
            // The bool checks trim and ignore case, so true, "True" and " true " give 1; "3.5"
            // fails int.TryParse and gives 0.
            if (o == null || o == DBNull.Value)
            {
                return 0;
            }
            if (o.ToStringWithTry().ToLower().Trim() == "true")
            {
                return 1;
            }
            if (o.ToStringWithTry().ToLower().Trim() == "false")
            {
                return 0;
            }
            // An enum gives its underlying value; one outside the int range makes Convert.ToInt32
            // throw.
            if (o is Enum)
                return Convert.ToInt32(o);
            int _result;
            if (int.TryParse(o.ToStringWithTry(), out _result))
            {
                return _result;
            }
            return 0;

        }
        /// <summary>
        /// 对象转为long型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns></returns>
        public static long ToInt64WithTry(this object o)
        {
            long _result;
            // Unparseable text, null and DBNull give 0.
            if (long.TryParse(o.ToStringWithTry(), out _result))
            {
                return _result;
            }
            return 0;
        }



        /// <summary>
        /// 对象转为float型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns></returns>
        public static float ToSingleWithTry(this object o)
        {
            float _result;
            // Unparseable text, null and DBNull give 0.
            if (float.TryParse(o.ToStringWithTry(), out _result))
            {
                return _result;
            }
            return 0;
        }
        /// <summary>
        /// 对象转为日期型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <param name="Format">日期类型对象的格式化格式 ，常用yyyyMMdd，yyyy-MM-dd等</param>
        /// <returns></returns>
        public static string ToDateTimeStringWithTry(this object o, string Format)
        {
            // null also ends as "", because ToStringWithTry gives "" and the parse fails; a parsed
            // DateTime.MinValue is treated as empty too.
            if (o == DBNull.Value)
            {
                return "";
            }
            DateTime _result = DateTime.MinValue;
            if (DateTime.TryParse(o.ToStringWithTry(), out _result))
            {
                if (_result != DateTime.MinValue)
                    return _result.ToString(Format);
            }
            return "";


        }

        /// <summary>
        /// 对象转为日期型（格式为yyyy-MM-dd HH:mm:ss，如果转换失败，则返回空）
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <param name="Format">未使用</param>
        /// <returns></returns>
        public static string ToDateTimeStringWithTry(this object o, string Format, string errorMsg)
        {
            // errorMsg is not read either; the result always uses the fixed pattern.
            return o.ToDateTimeStringWithTry("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// 对象转为日期型（如果转换失败，则返回空）
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <returns></returns>
        public static string ToDateTimeStringWithTry(this object o)
        {
            // Same as the one-argument overload with "yyyy-MM-dd HH:mm:ss".
            return o.ToDateTimeStringWithTry("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 对象转为日期型
        /// </summary>
        /// <param name="o">字符对象</param>
        /// <param name="Format">日期类型对象的格式化格式 ，常用yyyyMMdd，yyyy-MM-dd等</param>
        /// <returns></returns>
        public static DateTime ToDateTime(this object o, string Format)
        {
            // Round-trips through text to drop what Format leaves out, e.g. "yyyy-MM-dd" gives
            // midnight of that day; unconvertible input, or formatted text the current culture
            // cannot parse back, throws.
            return Convert.ToDateTime(Convert.ToDateTime(o).ToString(Format));

        }

        /// <summary>
        /// 对象转为Nullable(DateTime)，如果转化失败，则返回Null型
        /// </summary>
        /// <param name="o"></param>
        /// <param name="Format"></param>
        /// <returns></returns>
        public static DateTime? ToDateTimeAllowNull(this object o, string Format)
        {
            // Format is not read; null, DBNull and unparseable text give null.
            DateTime _result = DateTime.MinValue;
            if (DateTime.TryParse(o.ToStringWithTry(), out _result))
            {

                return _result;
            }
            return null;
        }

        /// <summary>
        /// 时间段转换
        /// </summary>
        /// <param name="o"></param>
        /// <param name="IsSecond">时间段是否显示到“秒”</param>
        /// <returns></returns>
        public static string ToTimeSpanStringWidthTry(this TimeSpan o, bool IsSecond)
        {
            // Each unit appears once it or a larger unit is nonzero; e.g. 1 day 0 h 5 min 3 s with
            // IsSecond gives "1天0小时5分3秒", and zero or negative spans give "".
            var _result = "";
            if (o.Days > 0)
            {
                _result += o.Days + "天";
            }
            if (o.Hours > 0 || o.Days > 0)
            {
                _result += o.Hours + "小时";
            }
            if (o.Minutes > 0 || o.Hours > 0 || o.Days > 0)
            {
                _result += o.Minutes + "分";
            }
            if ((o.Seconds > 0 || o.Minutes > 0 || o.Hours > 0 || o.Days > 0) && IsSecond)
            {
                _result += o.Seconds + "秒";
            }
            return _result;
        }


        /// <summary>
        /// Parameters fill "??" markers from left to right; e.g. "??-??" with "a", "b" gives "a-b".
        /// Extra parameters throw, and leftover markers stay as "??".
        /// </summary>
        public static string ToFormat(this string source, params string[] paras)
        {
            var target = source.Clone().ToString();
            // Each parameter goes into the next "??" after the text inserted so far, taken as it
            // is (a "$" in it is not a substitution, a "??" in it is not a placeholder).
            int start = 0;

            for (int i = 0; i < paras.Length; i++)
            {
                if (target.IndexOf("??", start) == -1)
                    throw new Exception("?? 和 参数数量不匹配 ...");

                // The pattern matches two literal question marks, the same text that IndexOf looks
                // for.
                Regex reg = new Regex(@"\?{2}", RegexOptions.Multiline);
                int at = target.IndexOf("??", start);
                // Replaces only the first match at or after at, with the parameter text used as
                // is.
                target = reg.Replace(target, m => paras[i], 1, at);
                // Moves past the inserted text, so "??/??" with "x??", "y" gives "x??/y" and not
                // "xy/??".
                start = at + (paras[i] ?? "").Length;
            }

            return target;
        }

        /// <summary>
        /// 获取对象指定属性的值（获取失败时返回空字符串）
        /// </summary>
        /// <param name="o">对象</param>
        /// <param name="propertyName">属性名</param>
        /// <returns></returns>
        public static object GetProperyValue(this object o, string propertyName)
        {
            try
            {
                // A missing property or a null o throws inside and returns "" instead; a property
                // whose value is null returns null.
                return o.GetType().GetProperty(propertyName).GetValue(o, null);
            }
            catch
            {
                return "";
            }
        }



    }
}
