using System;
using System.Collections.Generic;

namespace CrusadersGame.Defs
{
    public class NewsDef
    {
        public int ID { get; private set; }
        public long Timestamp { get; private set; }
        public string Title { get; private set; }
        public string StartDate { get; private set; }
        public string Content { get; private set; }
        public string PictureURL { get; private set; }
        public List<ButtonDetails> Buttons { get; private set; }

        public class ButtonDetails
        {
            public string Text { get; private set; }
            public string Action { get; private set; }
            public string URL { get; private set; }
        }
    }
}
