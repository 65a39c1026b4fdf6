using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    public abstract class WheelHandler
    {
        public bool Active { get; set; }
        public Color WheelWedgeTint { get; protected set; }
        public float WheelRadius { get; protected set; }
        public float WheelThickness { get; protected set; }
        public abstract List<GamepadSelectorWheelDetails> GetWheelDetails();
        public virtual void Update(float timeElapsed) { }
    }
}
