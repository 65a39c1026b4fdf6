using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class NewsDef
    {
        public int ID { get; set; }
        public long Timestamp { get; set; }
        public string Title { get; set; }
        public string StartDate { get; set; }
        public string Content { get; set; }
        public string PictureURL { get; set; }
        public List<ButtonDetails> Buttons { get; set; }

        public class ButtonDetails
        {
            public string Text { get; set; }
            public string Action { get; set; }
            public string URL { get; set; }
        }
    }
}
