// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Text;
using UnityEngine;
using UnityGameEngine.Dialogs;
using UnityGameEngine.GamePad;

namespace UnityGameEngine.Display
{
    /// <summary>
    /// For the host: the visible display tree as indented text, and finding a button to click.
    /// </summary>
    public static class DisplayTree
    {
        /// <summary>
        /// One line per visible node that shows something: text in quotes, a button as [label]
        /// (plus " (disabled)"), a dialog as "Dialog: ClassName", an icon as &lt;its graphic&gt;, a
        /// tinted graphic or text with its colour, a bar (a node of textured quads) with its width,
        /// greyed text with " (greyed)", a pad element otherwise showing nothing as its ToString
        /// (its class name by default); the pad's selected element gets "> ". Nodes that are hidden (Visible false or Alpha 0) are skipped with their
        /// subtree; nodes that show nothing print no line and leave their children at the same
        /// indent.
        /// </summary>
        public static string Write(Drawable root)
        {
            StringBuilder sb = new StringBuilder();
            object selected = GamepadManager.Instance != null ? GamepadManager.Instance.SelectedElement : null;
            WriteNode(sb, root, 0, selected);
            return sb.ToString();
        }

        /// <summary>
        /// The first visible, enabled button (depth first, in child order) whose label contains
        /// labelPart, ignoring case; null when none.
        /// </summary>
        public static DrawableButton FindButton(Drawable root, string labelPart)
        {
            if (!IsShown(root))
            {
                return null;
            }
            DrawableButton button = root as DrawableButton;
            if (button != null && button.Enabled && button.Label.IndexOf(labelPart, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return button;
            }
            foreach (Drawable child in root.Children)
            {
                DrawableButton found = FindButton(child, labelPart);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static bool IsShown(Drawable node)
        {
            return node.Visible && node.Alpha > 0;
        }

        private static void WriteNode(StringBuilder sb, Drawable node, int depth, object selected)
        {
            if (!IsShown(node))
            {
                return;
            }
            bool isSelected = selected != null && ReferenceEquals(node, selected);
            string line = Describe(node);
            float barWidth = 0;
            bool bar = line == null && IsBar(node, out barWidth);
            if (bar)
            {
                line = "[bar " + Math.Round(barWidth) + "px]";
            }
            if (line == null && (isSelected || node is IGamepadElement))
            {
                line = node.ToString();
                if (line == node.GetType().FullName)
                {
                    line = node.GetType().Name;
                }
            }

            int childDepth = depth;
            if (line != null)
            {
                sb.Append(' ', depth * 2);
                if (isSelected)
                {
                    sb.Append("> ");
                }
                sb.Append(line).Append('\n');
                childDepth = depth + 1;
            }

            DrawableButton button = node as DrawableButton;
            UniformScaledGraphic icon = node as UniformScaledGraphic;
            Drawable skipped = button != null ? button.LabelNode : icon != null ? icon.Contents : null;
            foreach (Drawable child in node.Children)
            {
                if (child != skipped && !bar)
                {
                    WriteNode(sb, child, childDepth, selected);
                }
            }
        }

        /// <summary>A node whose shown children are all textured quads and nothing else is a bar: their widths add up.</summary>
        private static bool IsBar(Drawable node, out float width)
        {
            width = 0;
            bool any = false;
            foreach (Drawable child in node.Children)
            {
                if (!IsShown(child))
                {
                    continue;
                }
                DrawableSprite sprite = child.Sprite;
                if (sprite == null || !sprite.IsQuad || child.Children.Count > 0 || child.GetText().Length > 0)
                {
                    return false;
                }
                width += sprite.BoxWidth * Math.Abs(child.ScaleX);
                any = true;
            }
            return any;
        }

        /// <summary>What a node shows, or null when it shows nothing.</summary>
        private static string Describe(Drawable node)
        {
            if (node is Dialog)
            {
                return "Dialog: " + node.GetType().Name;
            }
            DrawableButton button = node as DrawableButton;
            if (button != null)
            {
                return "[" + button.Label + "]" + (button.Enabled ? string.Empty : " (disabled)");
            }
            string line = null;
            string text = node.GetText();
            if (text.Length > 0)
            {
                line = "\"" + text.Replace("\r", string.Empty).Replace("\n", "\\n") + "\"" + (node.Greyscale ? " (greyed)" : string.Empty);
            }
            UniformScaledGraphic icon = node as UniformScaledGraphic;
            if (icon != null && icon.Contents.Graphic != null)
            {
                line = GraphicText(icon.Contents);
            }
            if ((node.Graphic != null || line != null) && node.Tint != Color.white)
            {
                line = (line ?? GraphicText(node)) + " (" + ColourText(node.Tint) + ")";
            }
            return line;
        }

        /// <summary>An icon as &lt;its graphic's name&gt;, or &lt;#its id&gt;.</summary>
        private static string GraphicText(Drawable node)
        {
            return "<" + (node.Graphic.Name ?? "#" + node.Graphic.ID) + ">";
        }

        private static string ColourText(Color colour)
        {
            if (colour == Color.green) return "green";
            if (colour == Color.red) return "red";
            if (colour == Color.yellow) return "yellow";
            if (colour == Color.blue) return "blue";
            if (colour == Color.gray) return "gray";
            if (colour == Color.black) return "black";
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##}", colour.r, colour.g, colour.b);
        }
    }
}
