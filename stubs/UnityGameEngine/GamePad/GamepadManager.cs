// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Core;
using UnityGameEngine.Display;

namespace UnityGameEngine.GamePad
{
    /// <summary>
    /// Input router: one owner at a time (the top of an owner stack: the screen at the bottom,
    /// open dialogs above it), the owner's elements, the selected element, spatial navigation and
    /// the selector wheel. A button or stick event goes first to the selected element, then, if
    /// that returns false, to the owner (to the owner alone while the wheel is shown); a push of the
    /// left stick that neither takes moves the selection. The host feeds it through PressButton,
    /// ReleaseButton, MoveStick and ReleaseStick; hold and sustain run on EnterFrameManager frames.
    /// </summary>
    public class GamepadManager
    {
        /// <summary>For the host: how long a button is held before its Hold event.</summary>
        public const float HoldSeconds = 0.5f;

        private static GamepadManager instance;

        private readonly List<IGamepadElementOwner> owners = new List<IGamepadElementOwner>();
        private readonly List<IGamepadElement> elements = new List<IGamepadElement>();
        private readonly Dictionary<GamepadButton, HeldButton> heldButtons = new Dictionary<GamepadButton, HeldButton>();
        private readonly Dictionary<GamepadAxis, PushedStick> pushedSticks = new Dictionary<GamepadAxis, PushedStick>();
        private bool inFrames;

        private GamepadManager()
        {
            SelectorWheel = new GamepadSelectorWheel();
        }

        public static GamepadManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GamepadManager();
                }
                return instance;
            }
        }

        /// <summary>Engine use: raised after every owner change, with the new owner (open dialogs listen).</summary>
        internal event Action<IGamepadElementOwner> OwnerChanged;

        public Action StartButtonDefaultBehaviour { get; set; }

        public IGamepadElement SelectedElement { get; private set; }

        public GamepadSelectorWheel SelectorWheel { get; private set; }

        public bool IsSelectorWheelActive { get; private set; }

        /// <summary>The owner on top of the stack, or null.</summary>
        private IGamepadElementOwner Owner
        {
            get { return owners.Count > 0 ? owners[owners.Count - 1] : null; }
        }

        public bool HasSelectedElement()
        {
            return SelectedElement != null;
        }

        /// <summary>Deselects the old element and selects the new one (null selects nothing).</summary>
        public void SelectElement(IGamepadElement element)
        {
            IGamepadElement old = SelectedElement;
            if (old != null)
            {
                old.OnGamepadSelectionChanged(false);
            }
            SelectedElement = element;
            if (element != null)
            {
                element.OnGamepadSelectionChanged(true);
            }
        }

        /// <summary>
        /// Re-reads the owner's elements. The selection stays if it is still listed; otherwise the
        /// owner's default element, else the first element, else nothing is selected.
        /// </summary>
        public void RefreshOwner(SelectionType type = SelectionType.Default)
        {
            IGamepadElementOwner owner = Owner;
            elements.Clear();
            if (owner == null)
            {
                SelectElement(null);
                return;
            }

            IGamepadElement[] all = owner.GetAllGamepadElements();
            if (all != null)
            {
                foreach (IGamepadElement element in all)
                {
                    if (element != null && !elements.Contains(element))
                    {
                        elements.Add(element);
                    }
                }
            }

            if (SelectedElement != null && elements.Contains(SelectedElement))
            {
                return;
            }

            IGamepadElement pick = owner.GetDefaultGamepadElement();
            if (pick == null && elements.Count > 0)
            {
                pick = elements[0];
            }
            SelectElement(pick);
        }

        /// <summary>
        /// Selects the nearest element lying in the stick's direction (y up) from the selected one,
        /// favouring small angles; unchanged when there is none. With nothing selected, selects the
        /// owner's default element or the first one.
        /// </summary>
        public void Moved(Vector2 direction)
        {
            if (SelectedElement == null)
            {
                IGamepadElement pick = Owner != null ? Owner.GetDefaultGamepadElement() : null;
                if (pick == null && elements.Count > 0)
                {
                    pick = elements[0];
                }
                if (pick != null)
                {
                    SelectElement(pick);
                }
                return;
            }

            Drawable from = SelectedElement as Drawable;
            float length = GamepadUtils.Length(direction);
            if (from == null || length == 0)
            {
                return;
            }

            // Screen y grows down, the stick's y grows up.
            float dirX = direction.x / length;
            float dirY = -direction.y / length;
            float fromX = CenterX(from);
            float fromY = CenterY(from);

            IGamepadElement best = null;
            float bestScore = float.MaxValue;
            foreach (IGamepadElement element in elements)
            {
                Drawable to = element as Drawable;
                if (to == null || element == SelectedElement)
                {
                    continue;
                }
                float dx = CenterX(to) - fromX;
                float dy = CenterY(to) - fromY;
                float along = dx * dirX + dy * dirY;
                float across = Math.Abs(dx * dirY - dy * dirX);
                // Only elements within about 63 degrees of the direction count.
                if (along <= 0 || across > along * 2)
                {
                    continue;
                }
                float score = along + across * 2;
                if (score < bestScore)
                {
                    bestScore = score;
                    best = element;
                }
            }

            if (best != null)
            {
                SelectElement(best);
            }
        }

        public void AddElement(IGamepadElement element)
        {
            if (element != null && !elements.Contains(element))
            {
                elements.Add(element);
            }
        }

        public void RemoveElement(IGamepadElement element)
        {
            elements.Remove(element);
        }

        /// <summary>Shows the selector wheel with its wedges, nothing aimed yet.</summary>
        public void AddSelectorWheel(Vector2 center, List<GamepadSelectorWheelDetails> wedges, float radius, float thickness)
        {
            SelectorWheel.Show(center, wedges, radius, thickness);
            IsSelectorWheelActive = true;
        }

        public void RefreshSelectorWheel(List<GamepadSelectorWheelDetails> wedges)
        {
            SelectorWheel.SetWedges(wedges);
        }

        public void RemoveSelectorWheel()
        {
            SelectorWheel.Clear();
            IsSelectorWheelActive = false;
        }

        /// <summary>A firm push (length at least 0.5) aims the wedge in its direction.</summary>
        public void WheelSelectionChanged(Vector2 direction)
        {
            if (IsSelectorWheelActive)
            {
                SelectorWheel.Aim(direction);
            }
        }

        /// <summary>Calls the aimed wedge's handler with the button.</summary>
        public void WheelSelectionConfirmed(GamepadButton button)
        {
            if (IsSelectorWheelActive)
            {
                SelectorWheel.Confirm(button);
            }
        }

        /// <summary>For the host: makes the owner (a new game's main screen) the only owner.</summary>
        public void SetOwner(IGamepadElementOwner owner)
        {
            IGamepadElementOwner before = Owner;
            owners.Clear();
            owners.Add(owner);
            OwnerMayHaveChanged(before);
        }

        /// <summary>For the host: presses a button (Down).</summary>
        public void PressButton(GamepadButton button)
        {
            if (heldButtons.ContainsKey(button))
            {
                return;
            }
            heldButtons[button] = new HeldButton();
            UpdateFrames();
            RouteButton(button, GamepadButtonMode.Down);
        }

        /// <summary>For the host: releases a button (Pressed when it was a tap, then Up).</summary>
        public void ReleaseButton(GamepadButton button)
        {
            HeldButton held;
            if (!heldButtons.TryGetValue(button, out held))
            {
                return;
            }
            heldButtons.Remove(button);
            UpdateFrames();
            if (!held.HoldFired)
            {
                RouteButton(button, GamepadButtonMode.Pressed);
            }
            RouteButton(button, GamepadButtonMode.Up);
        }

        /// <summary>
        /// For the host: pushes a stick (y up). A push from rest or a change of main direction
        /// gives Start, Press and Down; every frame while pushed gives Sustain. A zero vector
        /// releases the stick.
        /// </summary>
        public void MoveStick(GamepadAxis axis, Vector2 vector)
        {
            if (vector.x == 0 && vector.y == 0)
            {
                ReleaseStick(axis);
                return;
            }

            AxisDirection direction = vector.GetDirectionFromVector();
            PushedStick stick;
            bool fresh = !pushedSticks.TryGetValue(axis, out stick) || stick.Direction != direction;
            pushedSticks[axis] = new PushedStick { Vector = vector, Direction = direction };
            UpdateFrames();
            if (fresh)
            {
                bool handled = RouteAxis(axis, GamepadAxisMode.Start, vector);
                handled |= RouteAxis(axis, GamepadAxisMode.Press, vector);
                handled |= RouteAxis(axis, GamepadAxisMode.Down, vector);
                // A push of the left stick that nobody took moves the selection that way.
                if (!handled && axis == GamepadAxis.LeftStick && !IsSelectorWheelActive)
                {
                    Moved(vector);
                }
            }
        }

        /// <summary>For the host: lets a stick go back to rest (Release with a zero vector).</summary>
        public void ReleaseStick(GamepadAxis axis)
        {
            if (!pushedSticks.Remove(axis))
            {
                return;
            }
            UpdateFrames();
            RouteAxis(axis, GamepadAxisMode.Release, Vector2.zero);
        }

        /// <summary>Engine use: a dialog takes the pad (goes on top of the owner stack).</summary>
        internal void PushOwner(IGamepadElementOwner owner)
        {
            IGamepadElementOwner before = Owner;
            owners.Remove(owner);
            owners.Add(owner);
            OwnerMayHaveChanged(before);
        }

        /// <summary>Engine use: a dialog gives the pad back to the owner before it.</summary>
        internal void PopOwner(IGamepadElementOwner owner)
        {
            IGamepadElementOwner before = Owner;
            owners.Remove(owner);
            OwnerMayHaveChanged(before);
        }

        private void OwnerMayHaveChanged(IGamepadElementOwner before)
        {
            IGamepadElementOwner now = Owner;
            if (now == before)
            {
                return;
            }
            RefreshOwner();
            if (OwnerChanged != null)
            {
                OwnerChanged(now);
            }
        }

        /// <summary>While the selector wheel is shown, the owner alone gets the input.</summary>
        private void RouteButton(GamepadButton button, GamepadButtonMode mode)
        {
            bool handled = false;
            if (SelectedElement != null && !IsSelectorWheelActive)
            {
                handled = SelectedElement.OnGamepadButton(button, mode);
            }
            if (!handled && Owner != null)
            {
                handled = Owner.OnGamepadOwnerButton(button, mode);
            }
            if (!handled && button == GamepadButton.Start && mode == GamepadButtonMode.Down && StartButtonDefaultBehaviour != null)
            {
                StartButtonDefaultBehaviour();
            }
        }

        /// <summary>True when the element or the owner took it.</summary>
        private bool RouteAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            bool handled = false;
            if (SelectedElement != null && !IsSelectorWheelActive)
            {
                handled = SelectedElement.OnGamepadAxis(axis, mode, vector);
            }
            if (!handled && Owner != null)
            {
                handled = Owner.OnGamepadOwnerAxis(axis, mode, vector);
            }
            return handled;
        }

        /// <summary>Registers the frame callback while a button is held or a stick pushed.</summary>
        private void UpdateFrames()
        {
            bool needed = heldButtons.Count > 0 || pushedSticks.Count > 0;
            if (needed && !inFrames)
            {
                EnterFrameManager.Instance.Add(this, OnFrame);
                inFrames = true;
            }
            else if (!needed && inFrames)
            {
                EnterFrameManager.Instance.Remove(this);
                inFrames = false;
            }
        }

        private void OnFrame(float seconds)
        {
            foreach (GamepadButton button in new List<GamepadButton>(heldButtons.Keys))
            {
                HeldButton held;
                if (!heldButtons.TryGetValue(button, out held) || held.HoldFired)
                {
                    continue;
                }
                held.Seconds += seconds;
                // A small margin keeps float sums such as 15 x 1/30 from missing the mark.
                if (held.Seconds >= HoldSeconds - 0.0001f)
                {
                    held.HoldFired = true;
                    RouteButton(button, GamepadButtonMode.Hold);
                }
            }

            foreach (GamepadAxis axis in new List<GamepadAxis>(pushedSticks.Keys))
            {
                PushedStick stick;
                if (pushedSticks.TryGetValue(axis, out stick))
                {
                    RouteAxis(axis, GamepadAxisMode.Sustain, stick.Vector);
                }
            }
        }

        private static float CenterX(Drawable drawable)
        {
            return drawable.ScreenX + drawable.Width / 2;
        }

        private static float CenterY(Drawable drawable)
        {
            return drawable.ScreenY + drawable.Height / 2;
        }

        public enum SelectionType
        {
            Default
        }

        private class HeldButton
        {
            public float Seconds;
            public bool HoldFired;
        }

        private struct PushedStick
        {
            public Vector2 Vector;
            public AxisDirection Direction;
        }
    }
}
