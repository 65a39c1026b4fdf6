using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>Extra art layer of a monster (pooled): shows a graphic that follows its owner's position each frame.</summary>
    public class MonsterAdditionalGraphicLayer : Drawable
    {
        private readonly SimpleTimer followTimer = new SimpleTimer();
        private Monster owner;

        /// <summary>Shows the graphic at the owner's position; the owner adds this layer to the display.</summary>
        public void Init(GraphicDef def, Monster owner)
        {
            this.owner = owner;
            SetGraphicDef(def);
            gotoAndPlay(0, PlayMode.Forwards);
            Follow();
            // A repeating timer of 0 seconds runs once per engine frame.
            followTimer.Start(0, Follow, true);
        }

        /// <summary>Clears the graphic and takes the layer off the display, for the pool.</summary>
        public void Clear()
        {
            followTimer.Stop();
            owner = null;
            ClearSprite();
            RemoveFromParent();
        }

        private void Follow()
        {
            X = owner.X;
            Y = owner.Y;
        }
    }
}
