// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityGameEngine.Utilities
{
    /// <summary>Tolerant readers over parsed-JSON dictionaries: a missing key, a null or an unusable value gives the default.</summary>
    public static class SafeRead
    {
        public static int Int(Dictionary<string, object> data, string key)
        {
            return ToInt(Get(data, key));
        }

        public static bool Bool(Dictionary<string, object> data, string key)
        {
            object value = Get(data, key);
            if (value is bool b)
            {
                return b;
            }
            if (value is string s)
            {
                bool parsed;
                if (bool.TryParse(s, out parsed))
                {
                    return parsed;
                }
            }
            return ToDouble(value) != 0;
        }

        public static double Double(Dictionary<string, object> data, string key)
        {
            return ToDouble(Get(data, key));
        }

        public static string GetString(Dictionary<string, object> data, string key)
        {
            return ToText(Get(data, key));
        }

        public static Dictionary<string, object> DictStrObj(Dictionary<string, object> data, string key)
        {
            return Get(data, key) as Dictionary<string, object>;
        }

        /// <summary>A new list of the values (a single number gives a one-item list), or defaultValue. The flag has no effect here.</summary>
        public static List<int> ListInt(Dictionary<string, object> data, string key, List<int> defaultValue = null, bool flag = false)
        {
            object value = Get(data, key);
            if (value == null || value is string || value is IDictionary)
            {
                return defaultValue;
            }
            List<int> list = new List<int>();
            if (value is IEnumerable items)
            {
                foreach (object item in items)
                {
                    list.Add(ToInt(item));
                }
            }
            else
            {
                list.Add(ToInt(value));
            }
            return list;
        }

        /// <summary>A new list of the values (a single string gives a one-item list), or defaultValue. The flag has no effect here.</summary>
        public static List<string> ListString(Dictionary<string, object> data, string key, List<string> defaultValue, bool flag)
        {
            object value = Get(data, key);
            if (value == null || value is IDictionary)
            {
                return defaultValue;
            }
            List<string> list = new List<string>();
            if (value is IEnumerable items && !(value is string))
            {
                foreach (object item in items)
                {
                    list.Add(ToText(item));
                }
            }
            else
            {
                list.Add(ToText(value));
            }
            return list;
        }

        private static object Get(Dictionary<string, object> data, string key)
        {
            object value;
            if (data == null || key == null || !data.TryGetValue(key, out value))
            {
                return null;
            }
            return value;
        }

        private static int ToInt(object value)
        {
            if (value is int i)
            {
                return i;
            }
            if (value is long l)
            {
                return (int)l;
            }
            return (int)ToDouble(value);
        }

        private static double ToDouble(object value)
        {
            if (value == null)
            {
                return 0;
            }
            if (value is bool b)
            {
                return b ? 1 : 0;
            }
            if (value is string s)
            {
                double parsed;
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
            }
            if (value is IConvertible)
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return 0;
        }

        private static string ToText(object value)
        {
            if (value == null || value is string)
            {
                return (string)value;
            }
            if (value is IConvertible)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return null;
        }
    }
}
