// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Display;

namespace UnityGameEngine.GamePad
{
    /// <summary>
    /// Radial wedge menu shown by GamepadManager: one text child per wedge, the aimed one marked
    /// with "> ". Invisible while no wheel is shown. Wedge 0 starts straight up; the wedges go
    /// clockwise, 360/n degrees each.
    /// </summary>
    public class GamepadSelectorWheel : Drawable
    {
        private const string LabelFont = "Tiamat22";
        private const float FirmPush = 0.5f;

        private readonly List<GamepadSelectorWheelDetails> wedges = new List<GamepadSelectorWheelDetails>();
        private readonly List<Drawable> labels = new List<Drawable>();
        private int aimed = -1;
        private float radius;
        private float thickness;

        public GamepadSelectorWheel()
        {
            Visible = false;
        }

        public Color WedgeColor { get; set; }

        public GamepadSelectorWheelDetails? GetSelectedWedgeDetails()
        {
            if (aimed < 0 || aimed >= wedges.Count)
            {
                return null;
            }
            return wedges[aimed];
        }

        /// <summary>Engine use: shows the wheel at the centre with these wedges, nothing aimed.</summary>
        internal void Show(Vector2 center, List<GamepadSelectorWheelDetails> newWedges, float newRadius, float newThickness)
        {
            X = center.x;
            Y = center.y;
            radius = newRadius;
            thickness = newThickness;
            aimed = -1;
            SetWedges(newWedges);
            Visible = true;
        }

        /// <summary>Engine use: replaces the wedges; the aim is kept while its index is valid.</summary>
        internal void SetWedges(List<GamepadSelectorWheelDetails> newWedges)
        {
            wedges.Clear();
            if (newWedges != null)
            {
                wedges.AddRange(newWedges);
            }
            if (aimed >= wedges.Count)
            {
                aimed = -1;
            }
            BuildLabels();
        }

        /// <summary>Engine use: a firm push (length at least 0.5) aims the wedge whose sector holds it.</summary>
        internal void Aim(Vector2 direction)
        {
            if (wedges.Count == 0 || GamepadUtils.Length(direction) < FirmPush)
            {
                return;
            }
            // Clockwise from straight up, with the stick's y up.
            double angle = Math.Atan2(direction.x, direction.y) * 180.0 / Math.PI;
            if (angle < 0)
            {
                angle += 360.0;
            }
            int index = (int)(angle / (360.0 / wedges.Count));
            if (index >= wedges.Count)
            {
                index = wedges.Count - 1;
            }
            if (index != aimed)
            {
                aimed = index;
                UpdateLabelTexts();
            }
        }

        /// <summary>Engine use: calls the aimed wedge's handler.</summary>
        internal void Confirm(GamepadButton button)
        {
            GamepadSelectorWheelDetails? details = GetSelectedWedgeDetails();
            if (details != null && details.Value.OnConfirmed != null)
            {
                details.Value.OnConfirmed(button);
            }
        }

        /// <summary>Engine use: hides the wheel and drops its wedges.</summary>
        internal void Clear()
        {
            wedges.Clear();
            aimed = -1;
            BuildLabels();
            Visible = false;
        }

        private void BuildLabels()
        {
            foreach (Drawable label in labels)
            {
                removeChild(label);
            }
            labels.Clear();

            // Labels sit in the middle of the ring, at the middle angle of their wedge.
            float labelRadius = radius - thickness / 2;
            for (int i = 0; i < wedges.Count; i++)
            {
                double angle = (i + 0.5) * 2.0 * Math.PI / wedges.Count;
                Drawable label = new Drawable();
                label.X = (float)(Math.Sin(angle) * labelRadius);
                label.Y = (float)(-Math.Cos(angle) * labelRadius);
                labels.Add(label);
                addChild(label);
            }
            UpdateLabelTexts();
        }

        private void UpdateLabelTexts()
        {
            for (int i = 0; i < labels.Count; i++)
            {
                string text = wedges[i].Text ?? string.Empty;
                labels[i].SetText(i == aimed ? "> " + text : text, LabelFont, "center");
            }
        }
    }
}
