using System;
using System.Collections.Generic;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen
{
    public class MonsterTagDisplay : Drawable
    {
        public void Init(List<string> tags, int width) { throw new NotImplementedException(); }
    }
}
