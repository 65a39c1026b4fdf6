using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    public abstract class WheelHandler
    {
        public bool Active { get; set; }
        public Color WheelWedgeTint { get; set; }
        public float WheelRadius { get; set; }
        public float WheelThickness { get; set; }
        public abstract List<GamepadSelectorWheelDetails> GetWheelDetails();
        public virtual void Update(float timeElapsed) { throw new NotImplementedException(); }
    }
}
