// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.Utilities
{
    public static class Utils
    {
        public static string FormatBigNumber(this double value, bool flag = false) { throw new NotImplementedException(); }
        public static int GetRandom(int min, int max) { throw new NotImplementedException(); }
        public static double RandomDouble() { throw new NotImplementedException(); }
        public static long GetTimer() { throw new NotImplementedException(); }
        public static T CopyObject<T>(T obj) { throw new NotImplementedException(); }
        public static string FormatTime(long seconds, bool largestOnly, bool showAllTimes) { throw new NotImplementedException(); }
        public static Color CreateColor(int r, int g, int b) { throw new NotImplementedException(); }
        public static DateTime GetDateTimeFromEpochTime(this long epochSeconds) { throw new NotImplementedException(); }
        public static string DateTimeToFormattedString(this DateTime time) { throw new NotImplementedException(); }
        public static bool IsValidEmail(string email) { throw new NotImplementedException(); }
    }
}
