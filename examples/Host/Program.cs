/*
 * Runs the game from typed commands. Main starts it once and then reads standard input line by
 * line. Each line is split into words and handed to Run, which drives frames, the pad, buttons and
 * text fields, or prints the display tree. Game time only moves through Tick, which turns seconds
 * into whole fixed frames, so pad taps and holds are measured in frames too. A command that throws
 * prints the exception's type and message, and the loop goes on with the next line.
 */
using System;
using System.Globalization;
using CrusadersGame;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

// The host's part (what Unity would do): starts the game, then runs its frames and its pad from
// typed commands, one a line, until the end of input.
internal static class Program
{
    /// <summary>
    /// The fixed step every game frame gets; for example, "tick 1" runs 30 frames of 1/30 s each.
    /// </summary>
    private const float FrameSeconds = 1f / 30f;

    /// <summary>
    /// Set once by Main before any command runs; Run and Tick both read it.
    /// </summary>
    private static GameStart game;

    private static void Main()
    {
        game = GameStart.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so several spaces between words are fine, and a blank or
            // all-space line gives no words and is skipped.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // A missing word (IndexOutOfRangeException), a number that won't parse
            // (FormatException) or an unknown enum name (ArgumentException) is caught here, so one
            // bad line does not end the session.
            try
            {
                Run(words, line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    private static void Run(string[] words, string line)
    {
        GamepadManager pad = GamepadManager.Instance;
        switch (words[0])
        {
            case "tick":
                Tick(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "pad":
                // The enum name matches in any case. With no third word the button is tapped:
                // pressed, one frame, released. With "hold" it is pressed and left down. With "up"
                // it is only released.
                GamepadButton button = Enum.Parse<GamepadButton>(words[1], true);
                string how = words.Length > 2 ? words[2] : "";
                if (how != "up")
                {
                    pad.PressButton(button);
                    // A hold runs frames for one frame longer than GamepadManager.HoldSeconds
                    // before any later "pad ... up" can release the button.
                    Tick(how == "hold" ? GamepadManager.HoldSeconds + FrameSeconds : FrameSeconds);
                }
                if (how != "hold")
                {
                    pad.ReleaseButton(button);
                }
                break;
            case "stick":
                GamepadAxis axis = Enum.Parse<GamepadAxis>(words[1], true);
                // The word "release" takes the place of the x value; otherwise words 2 and 3 are x
                // and y, parsed with the invariant culture so "0.5" reads the same in every
                // locale.
                if (words[2] == "release")
                {
                    pad.ReleaseStick(axis);
                }
                else
                {
                    pad.MoveStick(axis, new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                }
                break;
            case "click":
                // The label is the rest of the trimmed line after the command word, so labels with
                // spaces work: "click Buy Now" searches for "Buy Now".
                string text = line.Substring(words[0].Length).Trim();
                DrawableButton found = DisplayTree.FindButton(game.Screen, text);
                if (found == null)
                {
                    Console.WriteLine("no enabled button shows: " + text);
                }
                else if (found.OnClick != null)
                {
                    found.OnClick();
                }
                break;
            case "type":
                DrawableTextField field = DrawableTextField.Focused;
                if (field == null)
                {
                    Console.WriteLine("no text field has focus");
                }
                else
                {
                    // Appends the rest of the line to the field's current text and passes the
                    // field's own font back, so typing never changes the font.
                    field.SetText(field.GetText() + line.Substring(words[0].Length).Trim(), field.GetFont());
                }
                break;
            case "show":
                Console.Write(DisplayTree.Write(game.Screen));
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    private static void Tick(float seconds)
    {
        // Seconds are rounded to whole frames: 0.05 s is 1.5 frames and rounds to 2 (to even), and
        // 0.01 s is 0.3 frames, which rounds to 0, so nothing runs.
        for (int frame = 0; frame < Math.Round(seconds / FrameSeconds); frame++)
        {
            game.Frame(FrameSeconds);
        }
    }
}
