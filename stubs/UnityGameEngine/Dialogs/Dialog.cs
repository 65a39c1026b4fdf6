// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace UnityGameEngine.Dialogs
{
    /// <summary>
    /// Modal dialog over a parent clip. ShowDialog adds it on the parent clip and makes it the
    /// pad owner; Hide removes it and gives the pad back to the owner before it. No transition is
    /// played.
    /// </summary>
    public class Dialog : Drawable, IGamepadElementOwner
    {
        private readonly Drawable parentClip;
        private bool open;

        public Dialog(Drawable parentClip)
        {
            this.parentClip = parentClip;
        }

        protected DialogTransitioner dt;
        protected ConsoleContextMenu bottomContextMenu;
        public bool ClickBackgroundToClose { get; set; }
        public int DialogWidth { get; set; }
        public int DialogHeight { get; set; }

        /// <summary>Engine use: the clip the dialog opens on.</summary>
        internal Drawable ParentClip
        {
            get { return parentClip; }
        }

        /// <summary>Adds the dialog on its parent clip (at its resting place) and gives it the pad.</summary>
        public void ShowDialog()
        {
            if (dt != null)
            {
                dt.Place(this);
            }
            if (parentClip != null)
            {
                parentClip.addChild(this);
            }
            else
            {
                Debug.LogWarning("Dialog " + GetType().Name + " has no parent clip to open on.");
            }

            GamepadManager manager = GamepadManager.Instance;
            if (!open)
            {
                open = true;
                manager.OwnerChanged += OnOwnerChanged;
            }
            DialogManager.Instance.Opened(this);
            manager.PushOwner(this);
        }

        /// <summary>Removes the dialog and gives the pad back to the owner before it.</summary>
        public virtual void Hide(bool instant = false)
        {
            if (!open)
            {
                return;
            }
            open = false;
            RemoveFromParent();
            DialogManager.Instance.Closed(this);
            GamepadManager manager = GamepadManager.Instance;
            manager.OwnerChanged -= OnOwnerChanged;
            manager.PopOwner(this);
        }

        /// <summary>Builds the console prompt bar (one ConsoleButton per item) and adds it.</summary>
        protected void SetBottomContextMenu(ConsoleButtonData[] items, bool flagA = false, bool flagB = false)
        {
            if (bottomContextMenu != null)
            {
                bottomContextMenu.RemoveFromParent();
            }
            bottomContextMenu = new ConsoleContextMenu();
            bottomContextMenu.SetItems(items);
            addChild(bottomContextMenu);
        }

        protected ConsoleButtonData GetCMBData(GamepadButton button, string text, string font = null)
        {
            return new ConsoleButtonData(button, text, font);
        }

        /// <summary>The selectable elements of the dialog's visible display tree.</summary>
        public virtual IGamepadElement[] GetAllGamepadElements()
        {
            List<IGamepadElement> found = new List<IGamepadElement>();
            CollectElements(this, found);
            return found.ToArray();
        }

        /// <summary>The first selectable element, or null.</summary>
        public virtual IGamepadElement GetDefaultGamepadElement()
        {
            IGamepadElement[] all = GetAllGamepadElements();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>B (Down) closes the dialog.</summary>
        public virtual bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
        {
            if (button == GamepadButton.B && mode == GamepadButtonMode.Down)
            {
                Hide();
                return true;
            }
            return false;
        }

        /// <summary>The left stick (Down) moves the selection.</summary>
        public virtual bool OnGamepadOwnerAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            if (axis == GamepadAxis.LeftStick && mode == GamepadAxisMode.Down)
            {
                GamepadManager.Instance.Moved(vector);
                return true;
            }
            return false;
        }

        /// <summary>The pad moved to another owner (or to this dialog).</summary>
        protected virtual void ChangeFocusEvent(IGamepadElementOwner newOwner)
        {
        }

        private void OnOwnerChanged(IGamepadElementOwner newOwner)
        {
            ChangeFocusEvent(newOwner);
        }

        private static void CollectElements(Drawable node, List<IGamepadElement> found)
        {
            foreach (Drawable child in node.Children)
            {
                if (!child.Visible)
                {
                    continue;
                }
                IGamepadElement element = child as IGamepadElement;
                if (element != null)
                {
                    found.Add(element);
                }
                CollectElements(child, found);
            }
        }
    }
}
