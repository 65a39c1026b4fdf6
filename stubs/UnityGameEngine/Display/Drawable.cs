// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Core;
using UnityGameEngine.Display.LiveEffects;
using UnityGameEngine.Utilities;

namespace UnityGameEngine.Display
{
    /// <summary>
    /// Node of the display tree: children in depth order, transform, size, text, a graphic and its
    /// animation, mouse events. Nothing is drawn. Screen coordinates: x right, y down.
    /// </summary>
    public class Drawable
    {
        /// <summary>Animation speed in frames a second.</summary>
        private const float FramesPerSecond = 30f;

        /// <summary>Font size used when the font name has no trailing digits.</summary>
        private const float DefaultFontSize = 20f;

        private readonly List<Drawable> children = new List<Drawable>();
        protected Drawable parent;

        private float? explicitWidth;
        private float? explicitHeight;

        private GraphicDef graphic;
        private DrawableSprite sprite;
        private int sequence;
        private int frame;
        private bool playing;
        private bool frameEntered;
        private float frameTime;
        private object animationKey;
        private List<FrameEvent> frameEvents;

        private string text;
        private string font;
        private string align = "left";
        private float textScale = 1f;

        private List<LiveEffect> liveEffects;

        public Drawable()
        {
            ScaleX = 1f;
            ScaleY = 1f;
            Alpha = 1f;
            Visible = true;
            Tint = Color.white;
            MouseEnabled = true;
            MouseChildren = true;
            Events = new DrawableEvents(this);
        }

        public Drawable(string graphicName) : this()
        {
            if (!string.IsNullOrEmpty(graphicName))
            {
                LoadFromGraphicName(graphicName);
            }
        }

        #region Tree

        /// <summary>Engine use: the children in depth order.</summary>
        internal IReadOnlyList<Drawable> Children { get { return children; } }

        public Drawable Parent { get { return parent; } }

        public bool HasParent { get { return parent != null; } }

        /// <summary>Adds a child on top; a child already here moves to the top.</summary>
        public void addChild(Drawable child)
        {
            addChildAt(child, children.Count);
        }

        /// <summary>Inserts a child at a depth index (taken after detaching it from any parent).</summary>
        public void addChildAt(Drawable child, int index)
        {
            if (child.parent != null)
            {
                child.parent.children.Remove(child);
            }
            index = Math.Max(0, Math.Min(index, children.Count));
            children.Insert(index, child);
            child.parent = this;
        }

        /// <summary>Removes a child; does nothing for a node that is not a child.</summary>
        public void removeChild(Drawable child)
        {
            if (child != null && child.parent == this)
            {
                children.Remove(child);
                child.parent = null;
            }
        }

        /// <summary>Depth index of a child, -1 when it is not a child.</summary>
        public int getChildIndex(Drawable child)
        {
            return children.IndexOf(child);
        }

        public void RemoveFromParent()
        {
            if (parent != null)
            {
                parent.removeChild(this);
            }
        }

        /// <summary>Engine use: name given to the (absent) Unity GameObject.</summary>
        internal string GameObjectName { get; private set; }

        public void SetGameObjectName(string name)
        {
            GameObjectName = name;
        }

        #endregion

        #region Transform

        public float X { get; set; }
        public float Y { get; set; }

        /// <summary>Depth for sorting (bigger = in front); kept, children stay in their order.</summary>
        public float Z { get; set; }

        /// <summary>Width in the parent's units (own scale applied); a set value wins over the content.</summary>
        public float Width
        {
            get
            {
                float minX, minY, maxX, maxY;
                return GetLocalBounds(out minX, out minY, out maxX, out maxY) ? (maxX - minX) * Math.Abs(ScaleX) : 0f;
            }
            set
            {
                explicitWidth = ScaleX != 0 ? value / Math.Abs(ScaleX) : value;
            }
        }

        /// <summary>Height in the parent's units (own scale applied); a set value wins over the content.</summary>
        public float Height
        {
            get
            {
                float minX, minY, maxX, maxY;
                return GetLocalBounds(out minX, out minY, out maxX, out maxY) ? (maxY - minY) * Math.Abs(ScaleY) : 0f;
            }
            set
            {
                explicitHeight = ScaleY != 0 ? value / Math.Abs(ScaleY) : value;
            }
        }

        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Alpha { get; set; }

        /// <summary>Same value as Rotation (degrees); kept, not applied to positions.</summary>
        public float rotation { get; set; }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public bool Visible { get; set; }
        public Color Tint { get; set; }
        public bool Greyscale { get; set; }
        public bool Additive { get; set; }
        public Rect NineRect { get; set; }

        /// <summary>Standard nine-slice insets (kept only; nothing is drawn).</summary>
        public static Rect DefaultNineRect
        {
            get { return new Rect(0.25f, 0.25f, 0.75f, 0.75f); }
        }

        /// <summary>Nine-slice insets stretching only the centre (kept only).</summary>
        public static Rect CenterNineRect
        {
            get { return new Rect(0.49f, 0.49f, 0.51f, 0.51f); }
        }

        /// <summary>Global X through the parents (their scales applied), in whole pixels.</summary>
        public int ScreenX
        {
            get { return (int)Math.Floor(LocalToGlobal(new VectorD(0, 0)).x); }
        }

        /// <summary>Global Y (down) through the parents (their scales applied), in whole pixels.</summary>
        public int ScreenY
        {
            get { return (int)Math.Floor(LocalToGlobal(new VectorD(0, 0)).y); }
        }

        /// <summary>Local bounds of the content (graphic, box, text, visible children), unscaled.</summary>
        public Rect GetBounds()
        {
            float minX, minY, maxX, maxY;
            if (!GetLocalBounds(out minX, out minY, out maxX, out maxY))
            {
                return new Rect(0, 0, 0, 0);
            }
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public Rect LocalRectToGlobal(Rect rect, RectCoordsInput input, RectCoordsOutput output)
        {
            VectorD a = LocalToGlobal(new VectorD(rect.xMin, rect.yMin));
            VectorD b = LocalToGlobal(new VectorD(rect.xMin + rect.width, rect.yMin + rect.height));
            float x = (float)Math.Min(a.x, b.x);
            float y = (float)Math.Min(a.y, b.y);
            return new Rect(x, y, (float)Math.Abs(b.x - a.x), (float)Math.Abs(b.y - a.y));
        }

        public VectorD GlobalToLocal(VectorD point)
        {
            List<Drawable> chain = new List<Drawable>();
            for (Drawable d = this; d != null; d = d.parent)
            {
                chain.Add(d);
            }
            double x = point.x;
            double y = point.y;
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                Drawable d = chain[i];
                x = (x - d.X) / d.ScaleX;
                y = (y - d.Y) / d.ScaleY;
            }
            return new VectorD(x, y);
        }

        public VectorD LocalToGlobal(VectorD point)
        {
            double x = point.x;
            double y = point.y;
            for (Drawable d = this; d != null; d = d.parent)
            {
                x = d.X + x * d.ScaleX;
                y = d.Y + y * d.ScaleY;
            }
            return new VectorD(x, y);
        }

        /// <summary>Called when the screen size changes; the base does nothing.</summary>
        public virtual void ResolutionChanged(int width, int height)
        {
        }

        /// <summary>Engine use: sets the size as the content size of this node (unscaled); null clears it.</summary>
        internal void SetExplicitSize(float? width, float? height)
        {
            explicitWidth = width;
            explicitHeight = height;
        }

        /// <summary>Engine use: size of the current frame of the graphic, 0 without one.</summary>
        internal void GetGraphicSize(out float width, out float height)
        {
            width = 0;
            height = 0;
            GraphicSequence seq = CurrentSequence();
            if (seq != null && frame < seq.Length)
            {
                width = seq.PixelRects[frame].width;
                height = seq.PixelRects[frame].height;
            }
        }

        /// <summary>Unscaled bounds in own coordinates; false when there is no content at all.</summary>
        private bool GetLocalBounds(out float minX, out float minY, out float maxX, out float maxY)
        {
            minX = minY = maxX = maxY = 0;
            bool has = false;

            GraphicSequence seq = CurrentSequence();
            if (seq != null && frame < seq.Length)
            {
                Rect r = seq.PixelRects[frame];
                Include(ref has, ref minX, ref minY, ref maxX, ref maxY, r.xMin, r.yMin, r.xMin + r.width, r.yMin + r.height);
            }
            if (sprite != null && sprite.HasBox)
            {
                Include(ref has, ref minX, ref minY, ref maxX, ref maxY, sprite.BoxX, sprite.BoxY, sprite.BoxX + sprite.BoxWidth, sprite.BoxY + sprite.BoxHeight);
            }
            if (!string.IsNullOrEmpty(text))
            {
                float w = TextAreaWidth > 0 ? TextAreaWidth : TextWidth;
                Include(ref has, ref minX, ref minY, ref maxX, ref maxY, 0, 0, w, TextHeight);
            }
            foreach (Drawable child in children)
            {
                float cMinX, cMinY, cMaxX, cMaxY;
                if (!child.Visible || !child.GetLocalBounds(out cMinX, out cMinY, out cMaxX, out cMaxY))
                {
                    continue;
                }
                float x1 = child.X + cMinX * child.ScaleX;
                float x2 = child.X + cMaxX * child.ScaleX;
                float y1 = child.Y + cMinY * child.ScaleY;
                float y2 = child.Y + cMaxY * child.ScaleY;
                Include(ref has, ref minX, ref minY, ref maxX, ref maxY, Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            }

            if (explicitWidth.HasValue || explicitHeight.HasValue)
            {
                if (!has)
                {
                    has = true;
                }
                if (explicitWidth.HasValue)
                {
                    maxX = minX + explicitWidth.Value;
                }
                if (explicitHeight.HasValue)
                {
                    maxY = minY + explicitHeight.Value;
                }
            }
            return has;
        }

        private static void Include(ref bool has, ref float minX, ref float minY, ref float maxX, ref float maxY, float x1, float y1, float x2, float y2)
        {
            if (!has)
            {
                minX = x1;
                minY = y1;
                maxX = x2;
                maxY = y2;
                has = true;
                return;
            }
            minX = Math.Min(minX, x1);
            minY = Math.Min(minY, y1);
            maxX = Math.Max(maxX, x2);
            maxY = Math.Max(maxY, y2);
        }

        #endregion

        #region Graphic

        public GraphicDef Graphic { get { return graphic; } }

        /// <summary>Name the node was built or loaded from (pool key).</summary>
        public string GraphicName { get; private set; }

        public void LoadFromGraphicID(int graphicID)
        {
            ShowGraphic(GraphicFactory.Instance.GetGraphicDefByID(graphicID));
            RaiseGraphicLoaded();
        }

        /// <summary>Loads a graphic at a size; -1 keeps the natural size.</summary>
        public void LoadFromGraphicID(int graphicID, int width, int height)
        {
            ShowGraphic(GraphicFactory.Instance.GetGraphicDefByID(graphicID));
            explicitWidth = width >= 0 ? (float?)width : null;
            explicitHeight = height >= 0 ? (float?)height : null;
            RaiseGraphicLoaded();
        }

        public void LoadFromGraphicName(string graphicName)
        {
            GraphicName = graphicName;
            ShowGraphic(GraphicFactory.Instance.GetGraphicDefByName(graphicName));
            RaiseGraphicLoaded();
        }

        public void SetGraphicDef(GraphicDef def)
        {
            ShowGraphic(def);
        }

        /// <summary>Removes the graphic and the sprite box, and stops playing.</summary>
        public void ClearSprite()
        {
            stop();
            graphic = null;
            sprite = null;
        }

        /// <summary>Engine use: the node's sprite, null when it has none.</summary>
        internal DrawableSprite Sprite { get { return sprite; } }

        public DrawableSprite GetSprite()
        {
            if (sprite == null)
            {
                sprite = new DrawableSprite();
            }
            return sprite;
        }

        /// <summary>Fires after a Load call; the stand-in loads at once.</summary>
        public event Action<Drawable> OnGraphicLoaded;

        /// <summary>Engine use: shows a graphic; a new graphic starts at sequence 0, frame 0.</summary>
        internal void ShowGraphic(GraphicDef def)
        {
            if (def != graphic)
            {
                graphic = def;
                sequence = 0;
                frame = 0;
                frameEntered = false;
            }
        }

        /// <summary>Engine use: raises OnGraphicLoaded.</summary>
        internal void RaiseGraphicLoaded()
        {
            if (OnGraphicLoaded != null)
            {
                OnGraphicLoaded(this);
            }
        }

        #endregion

        #region Animation

        public int TotalFrames
        {
            get
            {
                GraphicSequence seq = CurrentSequence();
                return seq != null ? seq.Length : 0;
            }
        }

        /// <summary>Stop on the last frame; otherwise the sequence loops.</summary>
        public bool StopAtEnd { get; set; }

        public bool UseSkeletalScaleXFakeFlip { get; set; }

        /// <summary>Called each time the sequence reaches its end (stopping or looping).</summary>
        public Action<Drawable> AnimationCompleted;

        /// <summary>Plays from a frame at 30 frames a second on the engine frame.</summary>
        public void gotoAndPlay(int frame, PlayMode mode)
        {
            this.frame = ClampFrame(frame);
            frameEntered = false;
            frameTime = 0;
            playing = true;
            if (animationKey == null)
            {
                animationKey = new object();
                EnterFrameManager.Instance.Add(animationKey, Tick);
            }
        }

        public void gotoAndStop(int frame)
        {
            this.frame = ClampFrame(frame);
            stop();
        }

        public void stop()
        {
            playing = false;
            if (animationKey != null)
            {
                EnterFrameManager.Instance.Remove(animationKey);
                animationKey = null;
            }
        }

        public int GetSequence()
        {
            return sequence;
        }

        public int NumSequences()
        {
            return graphic != null ? graphic.Sequences.Count : 0;
        }

        /// <summary>Chooses sequence and frame; stop holds that frame, otherwise playing goes on.</summary>
        public void SetSequence(int sequence, int frame = 0, bool stop = false)
        {
            this.sequence = Math.Max(0, Math.Min(sequence, NumSequences() - 1));
            this.frame = ClampFrame(frame);
            frameEntered = false;
            frameTime = 0;
            if (stop)
            {
                this.stop();
            }
        }

        /// <summary>Calls back when the playing animation reaches that frame of that sequence.</summary>
        public void SetFrameEvent(int sequence, int frame, Action<Drawable> callback, bool removeAfterFire)
        {
            RemoveFrameEvent(sequence, frame, callback);
            if (frameEvents == null)
            {
                frameEvents = new List<FrameEvent>();
            }
            frameEvents.Add(new FrameEvent { Sequence = sequence, Frame = frame, Callback = callback, RemoveAfterFire = removeAfterFire });
        }

        public void RemoveFrameEvent(int sequence, int frame, Action<Drawable> callback)
        {
            if (frameEvents != null)
            {
                frameEvents.RemoveAll(e => e.Sequence == sequence && e.Frame == frame && e.Callback == callback);
            }
        }

        public void ClearFrameEvents()
        {
            frameEvents = null;
        }

        private GraphicSequence CurrentSequence()
        {
            if (graphic == null || sequence >= graphic.Sequences.Count)
            {
                return null;
            }
            return graphic.Sequences[sequence];
        }

        private int ClampFrame(int value)
        {
            return Math.Max(0, Math.Min(value, TotalFrames - 1));
        }

        /// <summary>One engine frame of a playing animation.</summary>
        private void Tick(float seconds)
        {
            if (!playing || TotalFrames == 0)
            {
                return;
            }
            if (!frameEntered)
            {
                frameEntered = true;
                FireFrameEvents();
            }
            frameTime += seconds;
            float step = 1f / FramesPerSecond;
            while (playing && frameTime >= step)
            {
                frameTime -= step;
                if (frame + 1 < TotalFrames)
                {
                    frame++;
                    FireFrameEvents();
                }
                else if (StopAtEnd)
                {
                    stop();
                    RaiseAnimationCompleted();
                }
                else
                {
                    frame = 0;
                    FireFrameEvents();
                    RaiseAnimationCompleted();
                }
            }
        }

        private void RaiseAnimationCompleted()
        {
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this);
            }
        }

        private void FireFrameEvents()
        {
            if (frameEvents == null)
            {
                return;
            }
            int seq = sequence;
            int current = frame;
            foreach (FrameEvent e in frameEvents.ToArray())
            {
                if (e.Sequence != seq || e.Frame != current || frameEvents == null || !frameEvents.Contains(e))
                {
                    continue;
                }
                if (e.RemoveAfterFire)
                {
                    frameEvents.Remove(e);
                }
                e.Callback(this);
            }
        }

        private class FrameEvent
        {
            public int Sequence;
            public int Frame;
            public Action<Drawable> Callback;
            public bool RemoveAfterFire;
        }

        #endregion

        #region Live effects

        /// <summary>Engine use: the live effects added (kept, nothing is drawn).</summary>
        internal IReadOnlyList<LiveEffect> LiveEffects
        {
            get { return liveEffects ?? (IReadOnlyList<LiveEffect>)Array.Empty<LiveEffect>(); }
        }

        public void AddLiveEffect(LiveEffect effect)
        {
            if (liveEffects == null)
            {
                liveEffects = new List<LiveEffect>();
            }
            if (effect != null && !liveEffects.Contains(effect))
            {
                liveEffects.Add(effect);
            }
        }

        public void RemoveLiveEffect(LiveEffect effect)
        {
            if (liveEffects != null)
            {
                liveEffects.Remove(effect);
            }
        }

        #endregion

        #region Text

        /// <summary>Sets the text; the font size is the trailing number of the font name.</summary>
        public void SetText(string text, string font, string align = "left", float scale = 1f)
        {
            this.text = text ?? string.Empty;
            this.font = font;
            this.align = align;
            textScale = scale;
        }

        /// <summary>Keeps the text with the {} marks removed; the highlight colour is kept.</summary>
        public void SetTextWithHighlightFormating(string text, Color highlightColor, string font, string align)
        {
            HighlightColor = highlightColor;
            SetText((text ?? string.Empty).Replace("{", string.Empty).Replace("}", string.Empty), font, align);
        }

        /// <summary>Engine use: colour of the {} spans of the last highlighted text.</summary>
        internal Color HighlightColor { get; private set; }

        /// <summary>Engine use: alignment of the text.</summary>
        internal string TextAlign { get { return align; } }

        public string GetText()
        {
            return ReadText();
        }

        /// <summary>Engine use: the text GetText returns (a button returns its label).</summary>
        internal virtual string ReadText()
        {
            return text ?? string.Empty;
        }

        public string GetFont()
        {
            return font;
        }

        /// <summary>Width of the longest line: characters x size x 0.5 x scale.</summary>
        public float TextWidth
        {
            get
            {
                float width = 0;
                foreach (string line in TextLines())
                {
                    width = Math.Max(width, line.Length * CharWidth());
                }
                return width;
            }
        }

        /// <summary>Number of lines x font size x scale.</summary>
        public float TextHeight
        {
            get
            {
                List<string> lines = TextLines();
                return lines.Count * FontSize(font) * textScale;
            }
        }

        /// <summary>Wrap width of the text (0 = no wrapping).</summary>
        public float TextAreaWidth { get; set; }

        public float TextAreaHeight { get; set; }

        /// <summary>Nothing is drawn, so the alignment kept is all there is to re-centre.</summary>
        public void RecenterText()
        {
        }

        private float CharWidth()
        {
            return FontSize(font) * 0.5f * textScale;
        }

        private List<string> TextLines()
        {
            List<string> lines = new List<string>();
            if (string.IsNullOrEmpty(text))
            {
                return lines;
            }
            float charWidth = CharWidth();
            foreach (string paragraph in text.Replace("\r", string.Empty).Split('\n'))
            {
                if (TextAreaWidth <= 0 || charWidth <= 0 || paragraph.Length * charWidth <= TextAreaWidth)
                {
                    lines.Add(paragraph);
                    continue;
                }
                string line = string.Empty;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && candidate.Length * charWidth > TextAreaWidth)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                lines.Add(line);
            }
            return lines;
        }

        private static float FontSize(string font)
        {
            if (string.IsNullOrEmpty(font))
            {
                return DefaultFontSize;
            }
            int start = font.Length;
            while (start > 0 && char.IsDigit(font[start - 1]))
            {
                start--;
            }
            int size;
            if (start < font.Length && int.TryParse(font.Substring(start), out size) && size > 0)
            {
                return size;
            }
            return DefaultFontSize;
        }

        #endregion

        #region Mouse and masks

        public bool MouseEnabled { get; set; }
        public bool MouseChildren { get; set; }
        public Rect AdditionalMouseRect { get; set; }
        public DrawableEvents Events { get; }

        /// <summary>Engine use: mask layer this node is a mask on (0 = none).</summary>
        internal int MaskLayer { get; private set; }

        /// <summary>Engine use: mask node clipping this node (kept, nothing is clipped).</summary>
        internal Drawable MaskedBy { get; private set; }

        public void SetMask(int maskLayer)
        {
            MaskLayer = maskLayer;
        }

        public void SetMaskedBy(Drawable mask, DrawableProperties.Masked.MaskType type)
        {
            MaskedBy = mask;
        }

        #endregion

        public enum PlayMode
        {
            Forwards
        }
    }
}
