using System.Collections.Generic;

namespace CrusadersGame.GameScreen.Background
{
    /// <summary>Scrolling background of the area; its backgrounds have no tagged regions in this slice.</summary>
    public class ScrollingBackground
    {
        /// <summary>Regions at a point: always an empty list here, never null.</summary>
        public List<BackgroundRegion> GetRegionsAtLocation(int x, int y)
        {
            return new List<BackgroundRegion>();
        }
    }
}
