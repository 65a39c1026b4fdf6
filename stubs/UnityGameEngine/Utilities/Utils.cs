// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityGameEngine.Core;

namespace UnityGameEngine.Utilities
{
    /// <summary>Misc helpers.</summary>
    public static class Utils
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>Suffixes of 10^6, 10^9, ... 10^33; larger numbers are written as "1.23e45".</summary>
        private static readonly string[] BigSuffixes = { "M", "B", "t", "q", "Q", "s", "S", "o", "n", "d" };

        /// <summary>
        /// Below 1,000,000 the whole number (rounded down) with thousands separators, e.g. "12,345";
        /// above, three significant digits (rounded down) with a suffix, e.g. "1.23M", "45.6B", "789t";
        /// from 10^36 on, "1.23e45". The flag is accepted and has no effect in this stand-in.
        /// </summary>
        public static string FormatBigNumber(this double value, bool flag = false)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return value.ToString(CultureInfo.InvariantCulture);
            }
            if (value < 0)
            {
                return "-" + FormatBigNumber(-value, flag);
            }
            if (value < 1000000)
            {
                return Math.Floor(value).ToString("#,0", CultureInfo.InvariantCulture);
            }

            int exponent = (int)Math.Floor(Math.Log10(value));
            double mantissa = value / Math.Pow(10, exponent);
            if (mantissa >= 10)
            {
                mantissa /= 10;
                exponent++;
            }
            else if (mantissa < 1)
            {
                mantissa *= 10;
                exponent--;
            }

            int suffixIndex = exponent / 3 - 2;
            if (suffixIndex < BigSuffixes.Length)
            {
                int decimals = 2 - exponent % 3;
                double scaled = value / Math.Pow(10, exponent - exponent % 3);
                return RoundDown(scaled, decimals).ToString("F" + decimals, CultureInfo.InvariantCulture) + BigSuffixes[suffixIndex];
            }
            return RoundDown(mantissa, 2).ToString("F2", CultureInfo.InvariantCulture) + "e" + exponent;
        }

        /// <summary>Inclusive random integer in [min, max].</summary>
        public static int GetRandom(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return (int)random.NextInt64(min, (long)max + 1);
        }

        /// <summary>Uniform random in [0, 1).</summary>
        public static double RandomDouble()
        {
            return random.NextDouble();
        }

        /// <summary>Milliseconds of engine time (the frames run so far).</summary>
        public static long GetTimer()
        {
            return (long)(EnterFrameManager.Instance.TotalSeconds * 1000);
        }

        /// <summary>Deep copy of Dictionary&lt;string, object&gt; / List&lt;object&gt; graphs; other values are kept as they are.</summary>
        public static T CopyObject<T>(T obj)
        {
            return (T)CopyValue(obj);
        }

        /// <summary>
        /// Duration text such as "1d 2h 3m 4s" (units of 0 are left out, unless showAllTimes, which keeps
        /// every unit below the largest); largestOnly gives the largest unit only, e.g. "1d". "" for 0 or less.
        /// </summary>
        public static string FormatTime(long seconds, bool largestOnly, bool showAllTimes)
        {
            if (seconds <= 0)
            {
                return "";
            }
            long[] sizes = { 86400, 3600, 60, 1 };
            string[] units = { "d", "h", "m", "s" };
            List<string> parts = new List<string>();
            long rest = seconds;
            for (int i = 0; i < sizes.Length; i++)
            {
                long amount = rest / sizes[i];
                rest %= sizes[i];
                if (amount > 0 || (parts.Count > 0 && showAllTimes))
                {
                    parts.Add(amount + units[i]);
                    if (largestOnly)
                    {
                        break;
                    }
                }
            }
            return string.Join(" ", parts);
        }

        /// <summary>Colour from 0-255 RGB, alpha 1.</summary>
        public static Color CreateColor(int r, int g, int b)
        {
            return new Color(r / 255f, g / 255f, b / 255f, 1f);
        }

        /// <summary>Epoch seconds to a UTC DateTime.</summary>
        public static DateTime GetDateTimeFromEpochTime(this long epochSeconds)
        {
            return DateTime.UnixEpoch.AddSeconds(epochSeconds);
        }

        /// <summary>Date text for display, e.g. "2024-03-05 14:07".</summary>
        public static string DateTimeToFormattedString(this DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>Plain syntax check: one @, a non-empty local part, a dot inside the domain, no white space.</summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }
            foreach (char c in email)
            {
                if (char.IsWhiteSpace(c))
                {
                    return false;
                }
            }
            int at = email.IndexOf('@');
            if (at <= 0 || at != email.LastIndexOf('@'))
            {
                return false;
            }
            string domain = email.Substring(at + 1);
            int dot = domain.IndexOf('.');
            return dot > 0 && !domain.EndsWith(".");
        }

        private static double RoundDown(double value, int decimals)
        {
            double factor = Math.Pow(10, decimals);
            return Math.Floor(value * factor + 1e-9) / factor;
        }

        private static object CopyValue(object value)
        {
            if (value is Dictionary<string, object> dict)
            {
                Dictionary<string, object> copy = new Dictionary<string, object>(dict.Count, dict.Comparer);
                foreach (KeyValuePair<string, object> pair in dict)
                {
                    copy[pair.Key] = CopyValue(pair.Value);
                }
                return copy;
            }
            if (value is List<object> list)
            {
                List<object> copy = new List<object>(list.Count);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item));
                }
                return copy;
            }
            return value;
        }
    }
}
