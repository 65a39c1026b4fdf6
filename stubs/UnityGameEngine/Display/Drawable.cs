// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;
using UnityGameEngine.Display.LiveEffects;
using UnityGameEngine.Utilities;

namespace UnityGameEngine.Display
{
    public class Drawable
    {
        public Drawable() { }
        public Drawable(string graphicName) { }
        protected Drawable parent;
        public Drawable Parent { get; set; }

        /// <summary>Engine use: the children in depth order.</summary>
        internal System.Collections.Generic.IReadOnlyList<Drawable> Children { get { throw new NotImplementedException(); } }
        public bool HasParent { get; set; }
        public void addChild(Drawable child) { throw new NotImplementedException(); }
        public void addChildAt(Drawable child, int index) { throw new NotImplementedException(); }
        public void removeChild(Drawable child) { throw new NotImplementedException(); }
        public int getChildIndex(Drawable child) { throw new NotImplementedException(); }
        public void RemoveFromParent() { throw new NotImplementedException(); }
        public void SetGameObjectName(string name) { throw new NotImplementedException(); }
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Alpha { get; set; }
        public float rotation { get; set; }
        public float Rotation { get; set; }
        public bool Visible { get; set; }
        public Color Tint { get; set; }
        public bool Greyscale { get; set; }
        public bool Additive { get; set; }
        public Rect NineRect { get; set; }
        public static Rect DefaultNineRect { get; set; }
        public static Rect CenterNineRect { get; set; }
        public int ScreenX { get; set; }
        public int ScreenY { get; set; }
        public Rect GetBounds() { throw new NotImplementedException(); }
        public Rect LocalRectToGlobal(Rect rect, RectCoordsInput input, RectCoordsOutput output) { throw new NotImplementedException(); }
        public VectorD GlobalToLocal(VectorD point) { throw new NotImplementedException(); }
        public VectorD LocalToGlobal(VectorD point) { throw new NotImplementedException(); }
        public virtual void ResolutionChanged(int width, int height) { throw new NotImplementedException(); }
        public GraphicDef Graphic { get; set; }
        public string GraphicName { get; set; }
        public void LoadFromGraphicID(int graphicID) { throw new NotImplementedException(); }
        public void LoadFromGraphicID(int graphicID, int width, int height) { throw new NotImplementedException(); }
        public void LoadFromGraphicName(string graphicName) { throw new NotImplementedException(); }
        public void SetGraphicDef(GraphicDef def) { throw new NotImplementedException(); }
        public void ClearSprite() { throw new NotImplementedException(); }
        public DrawableSprite GetSprite() { throw new NotImplementedException(); }
        public event Action<Drawable> OnGraphicLoaded;
        public int TotalFrames { get; set; }
        public bool StopAtEnd { get; set; }
        public bool UseSkeletalScaleXFakeFlip { get; set; }
        public Action<Drawable> AnimationCompleted;
        public void gotoAndPlay(int frame, PlayMode mode) { throw new NotImplementedException(); }
        public void gotoAndStop(int frame) { throw new NotImplementedException(); }
        public void stop() { throw new NotImplementedException(); }
        public int GetSequence() { throw new NotImplementedException(); }
        public int NumSequences() { throw new NotImplementedException(); }
        public void SetSequence(int sequence, int frame = 0, bool stop = false) { throw new NotImplementedException(); }
        public void SetFrameEvent(int sequence, int frame, Action<Drawable> callback, bool removeAfterFire) { throw new NotImplementedException(); }
        public void RemoveFrameEvent(int sequence, int frame, Action<Drawable> callback) { throw new NotImplementedException(); }
        public void ClearFrameEvents() { throw new NotImplementedException(); }
        public void AddLiveEffect(LiveEffect effect) { throw new NotImplementedException(); }
        public void RemoveLiveEffect(LiveEffect effect) { throw new NotImplementedException(); }
        public void SetText(string text, string font, string align = "left", float scale = 1f) { throw new NotImplementedException(); }
        public void SetTextWithHighlightFormating(string text, Color highlightColor, string font, string align) { throw new NotImplementedException(); }
        public string GetText() { throw new NotImplementedException(); }
        public string GetFont() { throw new NotImplementedException(); }
        public float TextWidth { get; set; }
        public float TextHeight { get; set; }
        public float TextAreaWidth { get; set; }
        public float TextAreaHeight { get; set; }
        public void RecenterText() { throw new NotImplementedException(); }
        public bool MouseEnabled { get; set; }
        public bool MouseChildren { get; set; }
        public Rect AdditionalMouseRect { get; set; }
        public DrawableEvents Events { get; set; }
        public void SetMask(int maskLayer) { throw new NotImplementedException(); }
        public void SetMaskedBy(Drawable mask, DrawableProperties.Masked.MaskType type) { throw new NotImplementedException(); }

        public enum PlayMode
        {
            Forwards
        }
    }
}
