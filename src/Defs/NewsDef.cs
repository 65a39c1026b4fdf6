using System.Collections.Generic;
using System.Linq;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    /// <summary>A news article of the data: its date, text, picture and buttons.</summary>
    public class NewsDef
    {
        public NewsDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            Timestamp = (long)SafeRead.Double(data, "timestamp");
            Title = SafeRead.GetString(data, "title");
            StartDate = SafeRead.GetString(data, "start_date");
            Content = SafeRead.GetString(data, "content");
            PictureURL = SafeRead.GetString(data, "picture_url");
            Buttons = CrusadersGameDataSet.ReadObjects(data, "buttons").Select(button => new ButtonDetails(button)).ToList();
        }

        public int ID { get; private set; }
        /// <summary>Publication time (Unix seconds): the newest article has the largest.</summary>
        public long Timestamp { get; private set; }
        public string Title { get; private set; }
        /// <summary>The date as shown.</summary>
        public string StartDate { get; private set; }
        public string Content { get; private set; }
        public string PictureURL { get; private set; }
        public List<ButtonDetails> Buttons { get; private set; }

        /// <summary>A button of the article: its label, its action ("openChangeLog" or "openURL") and the link.</summary>
        public class ButtonDetails
        {
            public ButtonDetails(Dictionary<string, object> data)
            {
                Text = SafeRead.GetString(data, "text");
                Action = SafeRead.GetString(data, "action");
                URL = SafeRead.GetString(data, "url");
            }

            public string Text { get; private set; }
            public string Action { get; private set; }
            public string URL { get; private set; }
        }
    }
}
