using UnityEngine;

namespace CrusadersGame.Defs
{
    public class HeroDef
    {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public AnimationSequencesDef AnimationFrames { get; private set; }
        public int PortraitGraphic { get; private set; }
        public Vector2 PortraitCenterOffset { get; private set; }
    }
}
