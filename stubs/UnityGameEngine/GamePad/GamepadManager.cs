// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameEngine.GamePad
{
    public class GamepadManager
    {
        public static GamepadManager Instance { get; set; }
        public Action StartButtonDefaultBehaviour { get; set; }
        public IGamepadElement SelectedElement { get; set; }
        public bool HasSelectedElement() { throw new NotImplementedException(); }
        public void SelectElement(IGamepadElement element) { throw new NotImplementedException(); }
        public void RefreshOwner(SelectionType type = SelectionType.Default) { throw new NotImplementedException(); }
        public void Moved(Vector2 direction) { throw new NotImplementedException(); }
        public void AddElement(IGamepadElement element) { throw new NotImplementedException(); }
        public void RemoveElement(IGamepadElement element) { throw new NotImplementedException(); }
        public GamepadSelectorWheel SelectorWheel { get; set; }
        public bool IsSelectorWheelActive { get; set; }
        public void AddSelectorWheel(Vector2 center, List<GamepadSelectorWheelDetails> wedges, float radius, float thickness) { throw new NotImplementedException(); }
        public void RefreshSelectorWheel(List<GamepadSelectorWheelDetails> wedges) { throw new NotImplementedException(); }
        public void RemoveSelectorWheel() { throw new NotImplementedException(); }
        public void WheelSelectionChanged(Vector2 direction) { throw new NotImplementedException(); }
        public void WheelSelectionConfirmed(GamepadButton button) { throw new NotImplementedException(); }

        public enum SelectionType
        {
            Default
        }
    }
}
