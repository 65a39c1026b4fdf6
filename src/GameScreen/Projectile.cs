using System;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>A projectile graphic flying straight to a target on the engine frame (made by ProjectileManager).</summary>
    public class Projectile
    {
        /// <summary>Flight speed in pixels a second.</summary>
        private const float Speed = 1200f;

        private readonly Drawable graphic;
        private readonly SimpleTween flight = new SimpleTween();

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
            graphic.Rotation = (float)(Math.Atan2(dy, dx) * 180 / Math.PI);
            layer.addChild(graphic);
            graphic.gotoAndPlay(0, Drawable.PlayMode.Forwards);

            // The end point is read every frame, so a target that moves is still reached.
            flight.OnFinish = () =>
            {
                graphic.stop();
                graphic.RemoveFromParent();
                onHit(target, this);
            };
            flight.Init(progress =>
            {
                graphic.X = x + (target.X - x) * progress;
                graphic.Y = y + (target.Y - y) * progress;
                graphic.Z = graphic.Y;
            }, SimpleTween.EaseLinear, 0, 1, duration);
        }
    }
}
