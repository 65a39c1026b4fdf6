using System.Collections.Generic;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen
{
    /// <summary>The monster's tags as one text line (e.g. "humanoid, boss"), centred over the health bar.</summary>
    public class MonsterTagDisplay : Drawable
    {
        private const string Font = "Tiamat14";

        /// <summary>Shows the tags centred in width; an empty or null list shows nothing.</summary>
        public void Init(List<string> tags, int width)
        {
            TextAreaWidth = width;
            string text = tags != null && tags.Count > 0 ? string.Join(", ", tags) : string.Empty;
            SetText(text, Font, "center");
        }
    }
}
