using System;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen
{
    /// <summary>A projectile graphic flying straight to a target on the game's frames, so it waits while the game is paused (made and moved by ProjectileManager).</summary>
    public class Projectile
    {
        /// <summary>Flight speed in pixels a second.</summary>
        private const float Speed = 1200f;

        private readonly Drawable graphic;
        private Action<float> flight;

        internal Projectile(string graphicName, object userData)
        {
            graphic = new Drawable(graphicName);
            UserData = userData;
        }

        /// <summary>Data given by the caller at fire time (a monster gives its attack id as int?).</summary>
        public object UserData { get; private set; }

        /// <summary>Graphic of the impact (0 = the default one).</summary>
        public int ImpactGraphicID { get; set; }

        /// <summary>Flies from (x, y) on the layer to the target's position, then removes the graphic and calls onHit once.</summary>
        internal void Fly(int x, int y, Drawable layer, Target target, Action<Target, Projectile> onHit)
        {
            float dx = target.X - x;
            float dy = target.Y - y;
            float duration = (float)Math.Sqrt(dx * dx + dy * dy) / Speed;
            float elapsed = 0;
            graphic.Rotation = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
            layer.addChild(graphic);
            graphic.gotoAndPlay(0, Drawable.PlayMode.Forwards);
            graphic.X = x;
            graphic.Y = graphic.Z = y;

            // The end point is read every frame, so a target that moves is still reached.
            flight = seconds =>
            {
                elapsed += seconds;
                float progress = elapsed < duration ? elapsed / duration : 1;
                graphic.X = x + (target.X - x) * progress;
                graphic.Y = y + (target.Y - y) * progress;
                graphic.Z = graphic.Y;
                if (progress == 1)
                {
                    Landed = true;
                    graphic.stop();
                    graphic.RemoveFromParent();
                    onHit(target, this);
                }
            };
        }

        internal bool Landed { get; private set; }

        /// <summary>Flies on for the seconds of a game frame; on arrival it lands.</summary>
        internal void Update(float seconds)
        {
            flight(seconds);
        }
    }
}
