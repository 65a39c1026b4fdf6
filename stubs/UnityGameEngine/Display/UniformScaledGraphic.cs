// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;

namespace UnityGameEngine.Display
{
    /// <summary>
    /// A graphic (in Contents) scaled uniformly to fit a box of MaxWidth x MaxHeight and centred in
    /// it. A box side of 0 does not limit; the node's size is the box (or the scaled graphic).
    /// </summary>
    public class UniformScaledGraphic : Drawable
    {
        private float scale = 1f;

        public UniformScaledGraphic()
        {
            Contents = new Drawable();
            addChild(Contents);
        }

        public UniformScaledGraphic(int maxWidth, int maxHeight) : this()
        {
            SetSize(maxWidth, maxHeight);
        }

        /// <summary>Named graphic at its natural size (the box takes that size).</summary>
        public UniformScaledGraphic(string graphicName) : this()
        {
            SetGraphicByName(graphicName);
            float width, height;
            Contents.GetGraphicSize(out width, out height);
            SetSize((int)width, (int)height);
        }

        public UniformScaledGraphic(string graphicName, int maxWidth, int maxHeight, float scale) : this()
        {
            SetGraphicByName(graphicName);
            SetSize(maxWidth, maxHeight, scale);
        }

        public Drawable Contents { get; }
        public float MaxWidth { get; private set; }
        public float MaxHeight { get; private set; }

        /// <summary>Engine use: the last mode given to SetHeight (meaning unknown).</summary>
        internal int HeightMode { get; private set; }

        /// <summary>Shows a graphic by id at a frame.</summary>
        public void SetGraphicByID(int graphicID, int frame = 0)
        {
            Contents.ShowGraphic(GraphicFactory.Instance.GetGraphicDefByID(graphicID));
            Contents.gotoAndStop(frame);
            Fit();
            Contents.RaiseGraphicLoaded();
        }

        public void SetGraphicByName(string graphicName)
        {
            Contents.ShowGraphic(GraphicFactory.Instance.GetGraphicDefByName(graphicName));
            Fit();
            Contents.RaiseGraphicLoaded();
        }

        /// <summary>Sets the box; the fitted scale is multiplied by scale.</summary>
        public void SetSize(int maxWidth, int maxHeight, float scale = 1f)
        {
            MaxWidth = maxWidth;
            MaxHeight = maxHeight;
            this.scale = scale;
            Fit();
        }

        public void SetWidth(int maxWidth)
        {
            MaxWidth = maxWidth;
            Fit();
        }

        public void SetHeight(int maxHeight, int mode)
        {
            MaxHeight = maxHeight;
            HeightMode = mode;
            Fit();
        }

        /// <summary>Scales and centres Contents in the box, and sizes this node.</summary>
        private void Fit()
        {
            float graphicWidth, graphicHeight;
            Contents.GetGraphicSize(out graphicWidth, out graphicHeight);
            if (graphicWidth <= 0 || graphicHeight <= 0)
            {
                Contents.ScaleX = Contents.ScaleY = 1f;
                Contents.X = Contents.Y = 0;
                SetExplicitSize(MaxWidth > 0 ? (float?)MaxWidth : null, MaxHeight > 0 ? (float?)MaxHeight : null);
                return;
            }

            float fit = float.MaxValue;
            if (MaxWidth > 0)
            {
                fit = Math.Min(fit, MaxWidth / graphicWidth);
            }
            if (MaxHeight > 0)
            {
                fit = Math.Min(fit, MaxHeight / graphicHeight);
            }
            if (fit == float.MaxValue)
            {
                fit = 1f;
            }
            fit *= scale;

            float width = MaxWidth > 0 ? MaxWidth : graphicWidth * fit;
            float height = MaxHeight > 0 ? MaxHeight : graphicHeight * fit;
            Contents.ScaleX = Contents.ScaleY = fit;
            Contents.X = (width - graphicWidth * fit) / 2;
            Contents.Y = (height - graphicHeight * fit) / 2;
            SetExplicitSize(width, height);
        }
    }
}
