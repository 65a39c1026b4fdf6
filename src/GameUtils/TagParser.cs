using System;
using System.Collections.Generic;

namespace CrusadersGame.GameUtils
{
    public static class TagParser
    {
        public static bool Parse(string expression, List<string> tags) { throw new NotImplementedException(); }
    }
}
