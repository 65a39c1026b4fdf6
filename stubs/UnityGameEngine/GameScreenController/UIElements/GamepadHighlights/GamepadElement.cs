// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace UnityGameEngine.GameScreenController.UIElements.GamepadHighlights
{
    /// <summary>
    /// Selectable gamepad wrapper drawn over a game object of type T (pooled by callers). The
    /// highlight is a child, transparent until a subclass shows it.
    /// </summary>
    public abstract class GamepadElement<T> : Drawable, IGamepadElement
    {
        protected Drawable highlight;

        protected GamepadElement()
        {
            highlight = new Drawable("GamepadHighlight");
            highlight.Alpha = 0;
            addChild(highlight);
        }

        public T ParentObject { get; private set; }

        public virtual void Init(T parentObject)
        {
            ParentObject = parentObject;
        }

        public virtual void Deinit()
        {
            ParentObject = default(T);
        }

        public abstract bool OnGamepadSelectionChanged(bool wasSelected);
        public abstract bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode);
        public abstract bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector);
    }
}
