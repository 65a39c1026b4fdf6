// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace UnityGameEngine.Dialogs
{
    public class Dialog : Drawable, IGamepadElementOwner
    {
        public Dialog(Drawable parentClip) { }
        protected DialogTransitioner dt;
        protected ConsoleContextMenu bottomContextMenu;
        public bool ClickBackgroundToClose { get; set; }
        public int DialogWidth { get; set; }
        public int DialogHeight { get; set; }
        public void ShowDialog() { throw new NotImplementedException(); }
        public virtual void Hide(bool instant = false) { throw new NotImplementedException(); }
        protected void SetBottomContextMenu(ConsoleButtonData[] items, bool flagA = false, bool flagB = false) { throw new NotImplementedException(); }
        protected ConsoleButtonData GetCMBData(GamepadButton button, string text, string font = null) { throw new NotImplementedException(); }
        public virtual IGamepadElement[] GetAllGamepadElements() { throw new NotImplementedException(); }
        public virtual IGamepadElement GetDefaultGamepadElement() { throw new NotImplementedException(); }
        public virtual bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode) { throw new NotImplementedException(); }
        public virtual bool OnGamepadOwnerAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector) { throw new NotImplementedException(); }
        protected virtual void ChangeFocusEvent(IGamepadElementOwner newOwner) { throw new NotImplementedException(); }
    }
}
