using UnityEngine;

namespace CrusadersGame.Defs
{
    public class HeroDef
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public AnimationSequencesDef AnimationFrames { get; set; }
        public int PortraitGraphic { get; set; }
        public Vector2 PortraitCenterOffset { get; set; }
    }
}
