// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using UnityGameEngine.Display;

namespace UnityGameEngine.GamePad
{
    /// <summary>On-screen pad-button prompt, shown as text such as "(A) Buy".</summary>
    public class ConsoleButton : Drawable
    {
        internal const string DefaultFont = "Tiamat18";

        private bool enabled = true;

        public void Init(ConsoleButtonData data)
        {
            string prompt = "(" + data.Button + ")";
            string label = data.Text;
            if (label != null && label.StartsWith("$"))
            {
                // A leading $ marks a text to localise; the stand-in shows it as it is.
                label = label.Substring(1);
            }
            if (!string.IsNullOrEmpty(label))
            {
                prompt += " " + label;
            }
            SetText(prompt, data.Font ?? DefaultFont);
            Enabled = data.Enabled;
        }

        /// <summary>Greyed when false.</summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                Greyscale = !value;
            }
        }
    }
}
