using System;
using CrusadersGame.Effects;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen
{
    public class ProjectileManager
    {
        public static ProjectileManager Instance { get; } = new ProjectileManager();
        public void FireProjectile(CrusadersGameController controller, IEffectSource source, string projectileName, int x, int y, Drawable layer, Target target, Action<Target, Projectile> onHit, object userData) { throw new NotImplementedException(); }
    }
}
