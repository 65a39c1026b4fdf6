using System.Collections.Generic;
using System.Linq;

namespace CrusadersGame.GameUtils
{
    /// <summary>Matches a tag expression against tags: terms separated by commas, any of which may match; "!tag" matches when the tag is missing.</summary>
    public static class TagParser
    {
        public static bool Parse(string expression, List<string> tags)
        {
            return expression.Split(',').Select(term => term.Trim()).Any(term =>
                term.StartsWith("!") ? !tags.Contains(term.Substring(1)) : tags.Contains(term));
        }
    }
}
