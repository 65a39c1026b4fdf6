// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityGameEngine.Display
{
    /// <summary>
    /// Scrolling list, plain: every item gets its drawable from DisplayItemSource, placed one after
    /// the other (down, or right when Horz) with the spacing between; Clear hands them back
    /// through DisplayItemReturn. Mask is the visible area; the content moves by the scroll.
    /// </summary>
    public class ScrollWindow<T> : Drawable
    {
        /// <summary>Pixels scrolled by ScrollByGamepad at full stick.</summary>
        private const float GamepadScrollSpeed = 20f;

        private readonly List<Item> items = new List<Item>();
        private readonly Drawable content = new Drawable();
        private readonly Drawable scrollBar;
        private readonly int spacing;
        private float viewWidth;
        private float viewHeight;
        private float scrollPosition;

        /// <summary>List with its scroll art (kept) and the spacing between items; the bool is kept.</summary>
        public ScrollWindow(string scrollButtonGraphic, string scrollBGGraphic, string scrollBarGraphic, bool flag, int spacing)
        {
            this.spacing = spacing;
            Flag = flag;
            ScrollButtonGraphic = scrollButtonGraphic;
            Mask = new Drawable();
            ScrollPane = new ScrollPane(content);
            scrollBar = new Drawable(scrollBGGraphic);
            scrollBar.addChild(new Drawable(scrollBarGraphic));
            content.SetMaskedBy(Mask, DrawableProperties.Masked.MaskType.Mask);
            addChild(Mask);
            addChild(content);
            addChild(scrollBar);
            Enabled = true;
        }

        public Func<T, Drawable> DisplayItemSource;
        public Action<Drawable> DisplayItemReturn;

        /// <summary>Accepts input.</summary>
        public bool Enabled { get; set; }

        /// <summary>Horizontal list.</summary>
        public bool Horz { get; set; }

        /// <summary>Engine use: the constructor's bool (meaning unknown).</summary>
        internal bool Flag { get; }

        /// <summary>Engine use: art name of the scroll buttons.</summary>
        internal string ScrollButtonGraphic { get; }

        public Drawable Mask { get; }
        public ScrollPane ScrollPane { get; }

        public void RemoveScrollBar()
        {
            removeChild(scrollBar);
        }

        /// <summary>Removes all items, handing their drawables back; the scroll goes to the start.</summary>
        public void Clear()
        {
            foreach (Item item in items)
            {
                if (item.Drawable != null)
                {
                    content.removeChild(item.Drawable);
                    if (DisplayItemReturn != null)
                    {
                        DisplayItemReturn(item.Drawable);
                    }
                }
            }
            items.Clear();
            scrollPosition = 0;
            Arrange();
        }

        public void AddItem(T item, int width, int height)
        {
            items.Add(new Item { Value = item, Width = width, Height = height });
            Arrange();
        }

        /// <summary>Sets the visible area and lays the items out.</summary>
        public void Layout(int width, int height)
        {
            viewWidth = width;
            viewHeight = height;
            Mask.SetExplicitSize(width, height);
            SetExplicitSize(width, height);
            if (scrollBar.Parent == this)
            {
                scrollBar.X = width - scrollBar.Width;
                scrollBar.Y = 0;
            }
            Arrange();
        }

        /// <summary>Scroll position 0..1 (0 when nothing can scroll).</summary>
        public float GetScrollPercent()
        {
            float max = MaxScroll();
            return max > 0 ? scrollPosition / max : 0f;
        }

        public void ScrollPixelAmount(int pixels)
        {
            ScrollTo(scrollPosition + pixels);
        }

        /// <summary>Scrolls by a stick amount: positive (up) goes back towards the start.</summary>
        public void ScrollByGamepad(float amount)
        {
            ScrollTo(scrollPosition - amount * GamepadScrollSpeed);
        }

        private float MaxScroll()
        {
            float view = Horz ? viewWidth : viewHeight;
            return Math.Max(0f, ScrollPane.ScrollSize - view);
        }

        private void ScrollTo(float position)
        {
            scrollPosition = Math.Max(0f, Math.Min(position, MaxScroll()));
            PlaceContent();
        }

        /// <summary>Builds missing item drawables and places every item.</summary>
        private void Arrange()
        {
            float position = 0;
            for (int i = 0; i < items.Count; i++)
            {
                Item item = items[i];
                if (item.Drawable == null && DisplayItemSource != null)
                {
                    item.Drawable = DisplayItemSource(item.Value);
                    if (item.Drawable != null)
                    {
                        content.addChild(item.Drawable);
                    }
                }
                if (item.Drawable != null)
                {
                    item.Drawable.X = Horz ? position : 0;
                    item.Drawable.Y = Horz ? 0 : position;
                }
                position += (Horz ? item.Width : item.Height) + (i < items.Count - 1 ? spacing : 0);
            }
            ScrollPane.ScrollSize = position;
            ScrollPane.ViewSize = Horz ? viewWidth : viewHeight;
            ScrollTo(scrollPosition);
        }

        private void PlaceContent()
        {
            content.X = Horz ? -scrollPosition : 0;
            content.Y = Horz ? 0 : -scrollPosition;
        }

        private class Item
        {
            public T Value;
            public int Width;
            public int Height;
            public Drawable Drawable;
        }
    }
}
