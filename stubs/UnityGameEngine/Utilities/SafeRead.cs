// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityGameEngine.Utilities
{
    public static class SafeRead
    {
        public static int Int(Dictionary<string, object> data, string key) { throw new NotImplementedException(); }
        public static bool Bool(Dictionary<string, object> data, string key) { throw new NotImplementedException(); }
        public static double Double(Dictionary<string, object> data, string key) { throw new NotImplementedException(); }
        public static string GetString(Dictionary<string, object> data, string key) { throw new NotImplementedException(); }
        public static Dictionary<string, object> DictStrObj(Dictionary<string, object> data, string key) { throw new NotImplementedException(); }
        public static List<int> ListInt(Dictionary<string, object> data, string key, List<int> defaultValue = null, bool flag = false) { throw new NotImplementedException(); }
        public static List<string> ListString(Dictionary<string, object> data, string key, List<string> defaultValue, bool flag) { throw new NotImplementedException(); }
    }
}
