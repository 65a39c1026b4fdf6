// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
namespace UnityEngine
{
    /// <summary>Axis-aligned float rectangle (x, y, width, height), with Unity's edge setters.</summary>
    public struct Rect
    {
        private float x, y, w, h;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            w = width;
            h = height;
        }

        public float width
        {
            get { return w; }
            set { w = value; }
        }

        public float height
        {
            get { return h; }
            set { h = value; }
        }

        /// <summary>Left edge; setting it keeps the right edge.</summary>
        public float xMin
        {
            get { return x; }
            set
            {
                float right = x + w;
                x = value;
                w = right - x;
            }
        }

        /// <summary>Top edge; setting it keeps the bottom edge.</summary>
        public float yMin
        {
            get { return y; }
            set
            {
                float bottom = y + h;
                y = value;
                h = bottom - y;
            }
        }

        /// <summary>Right edge; setting it keeps the left edge.</summary>
        public float xMax
        {
            get { return x + w; }
            set { w = value - x; }
        }

        /// <summary>True when the point lies inside (left/top edges included, right/bottom excluded).</summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + w && point.y >= y && point.y < y + h;
        }
    }
}
