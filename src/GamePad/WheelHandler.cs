using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    /// <summary>Supplies the wedges of a selector wheel; each wedge's handler acts when it is confirmed.</summary>
    public abstract class WheelHandler
    {
        public bool Active { get; set; }
        public Color WheelWedgeTint { get; protected set; }
        public float WheelRadius { get; } = 300;
        public float WheelThickness { get; } = 120;
        /// <summary>The wedges to show; null when there are none, so no wheel opens.</summary>
        public abstract List<GamepadSelectorWheelDetails> GetWheelDetails();
        public virtual void Update(float timeElapsed) { }
    }
}
