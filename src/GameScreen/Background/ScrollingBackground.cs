using System;
using System.Collections.Generic;

namespace CrusadersGame.GameScreen.Background
{
    public class ScrollingBackground
    {
        public List<BackgroundRegion> GetRegionsAtLocation(int x, int y) { throw new NotImplementedException(); }
    }
}
