// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Display;

namespace UnityGameEngine.Dialogs
{
    /// <summary>Tracks the open dialogs and shows a plain message box.</summary>
    public class DialogManager
    {
        private static DialogManager instance;

        private readonly List<Dialog> openDialogs = new List<Dialog>();

        private DialogManager()
        {
        }

        public static DialogManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DialogManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Opens a message box with the text and two buttons that close it, on the parent clip of
        /// the top-most open dialog. With no dialog open it only logs a warning.
        /// </summary>
        public void ShowMessageBox(string text, string okText, string closeText)
        {
            if (openDialogs.Count == 0)
            {
                Debug.LogWarning("No dialog is open to show the message box on: " + text);
                return;
            }
            Drawable parentClip = openDialogs[openDialogs.Count - 1].ParentClip;
            MessageBox box = new MessageBox(parentClip, text, okText, closeText);
            box.ShowDialog();
        }

        /// <summary>Engine use: a dialog opened (it becomes the top-most).</summary>
        internal void Opened(Dialog dialog)
        {
            openDialogs.Remove(dialog);
            openDialogs.Add(dialog);
        }

        /// <summary>Engine use: a dialog closed.</summary>
        internal void Closed(Dialog dialog)
        {
            openDialogs.Remove(dialog);
        }

        /// <summary>The plain engine message box: a text and two buttons that close it.</summary>
        private class MessageBox : Dialog
        {
            private const int BoxWidth = 400;
            private const int BoxHeight = 200;
            private const string Font = "Tiamat18";

            public MessageBox(Drawable parentClip, string text, string okText, string closeText) : base(parentClip)
            {
                DialogWidth = BoxWidth;
                DialogHeight = BoxHeight;

                Drawable message = new Drawable();
                message.TextAreaWidth = BoxWidth - 40;
                message.SetText(text ?? string.Empty, Font, "center");
                message.X = 20;
                message.Y = 20;
                addChild(message);

                DrawableButton okButton = MakeButton(okText);
                okButton.X = BoxWidth / 4 - 50;
                addChild(okButton);

                DrawableButton closeButton = MakeButton(closeText);
                closeButton.X = 3 * BoxWidth / 4 - 50;
                addChild(closeButton);
            }

            private DrawableButton MakeButton(string label)
            {
                DrawableButton button = new DrawableButton("Button_SimpleBlue", label ?? string.Empty);
                button.SetButtonText(label ?? string.Empty, Font);
                button.SetDimensions(100, 35);
                button.Y = BoxHeight - 55;
                button.OnClick = () => Hide();
                return button;
            }
        }
    }
}
