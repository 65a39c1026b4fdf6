// Stand-in of the engine (Unity and the maker's engine layer): not the real engine; it draws nothing.
using System;
using UnityEngine;

namespace UnityGameEngine.Utilities
{
    public class Path
    {
        public bool Complete { get; set; }
        public bool HasPath { get; set; }
        public float PercentAlongPath { get; set; }
        public Action OnComplete;
        public void Clear() { throw new NotImplementedException(); }
        public void AddNode(Vector2 node) { throw new NotImplementedException(); }
        public Vector2 Move(float distance) { throw new NotImplementedException(); }
        public void MovePath(Vector2 offset) { throw new NotImplementedException(); }
        public Vector2 GetPositionIn(float distance) { throw new NotImplementedException(); }
    }
}
