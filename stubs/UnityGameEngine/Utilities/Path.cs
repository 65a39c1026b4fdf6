// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameEngine.Utilities
{
    /// <summary>Polyline mover advanced by distance. A path with fewer than two nodes counts as complete.</summary>
    public class Path
    {
        private readonly List<Vector2> nodes = new List<Vector2>();
        private float travelled;
        private bool completeReported;

        /// <summary>End reached (or nothing to travel).</summary>
        public bool Complete { get { return nodes.Count < 2 || travelled >= Length; } }

        /// <summary>Has nodes.</summary>
        public bool HasPath { get { return nodes.Count > 0; } }

        /// <summary>Fraction (0..1) of the length travelled; setting it jumps there.</summary>
        public float PercentAlongPath
        {
            get
            {
                float length = Length;
                return length > 0 ? travelled / length : 1f;
            }
            set
            {
                travelled = Math.Max(0f, Math.Min(1f, value)) * Length;
                CheckComplete();
            }
        }

        /// <summary>Called once each time the end is reached (by Move or by setting PercentAlongPath).</summary>
        public Action OnComplete;

        /// <summary>Removes all nodes and starts again at the beginning.</summary>
        public void Clear()
        {
            nodes.Clear();
            travelled = 0;
            completeReported = false;
        }

        /// <summary>Appends a node.</summary>
        public void AddNode(Vector2 node)
        {
            nodes.Add(node);
            completeReported = false;
        }

        /// <summary>Advances by distance and returns the new position.</summary>
        public Vector2 Move(float distance)
        {
            travelled = Math.Max(0f, Math.Min(Length, travelled + distance));
            Vector2 position = PositionAt(travelled);
            CheckComplete();
            return position;
        }

        /// <summary>Shifts every node by the offset.</summary>
        public void MovePath(Vector2 offset)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                nodes[i] = nodes[i] + offset;
            }
        }

        /// <summary>Position the distance ahead, without moving.</summary>
        public Vector2 GetPositionIn(float distance)
        {
            return PositionAt(Math.Max(0f, Math.Min(Length, travelled + distance)));
        }

        private float Length
        {
            get
            {
                float length = 0;
                for (int i = 1; i < nodes.Count; i++)
                {
                    length += Distance(nodes[i - 1], nodes[i]);
                }
                return length;
            }
        }

        private Vector2 PositionAt(float distance)
        {
            if (nodes.Count == 0)
            {
                return Vector2.zero;
            }
            for (int i = 1; i < nodes.Count; i++)
            {
                float segment = Distance(nodes[i - 1], nodes[i]);
                if (distance <= segment && segment > 0)
                {
                    float f = distance / segment;
                    Vector2 a = nodes[i - 1];
                    Vector2 b = nodes[i];
                    return new Vector2(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f);
                }
                distance -= segment;
            }
            return nodes[nodes.Count - 1];
        }

        private void CheckComplete()
        {
            if (nodes.Count >= 2 && travelled >= Length && !completeReported)
            {
                completeReported = true;
                OnComplete?.Invoke();
            }
        }

        private static float Distance(Vector2 a, Vector2 b)
        {
            float dx = b.x - a.x;
            float dy = b.y - a.y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
