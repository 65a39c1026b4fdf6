// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace UnityGameEngine.GameScreenController.UIElements.GamepadHighlights
{
    public abstract class GamepadElement<T> : Drawable, IGamepadElement
    {
        protected Drawable highlight;
        public T ParentObject { get; set; }
        public virtual void Init(T parentObject) { throw new NotImplementedException(); }
        public virtual void Deinit() { throw new NotImplementedException(); }
        public abstract bool OnGamepadSelectionChanged(bool wasSelected);
        public abstract bool OnGamepadButton(GamepadButton button, GamepadButtonMode mode);
        public abstract bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector);
    }
}
