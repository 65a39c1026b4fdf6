using System;
using CrusadersGame.Effects;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen
{
    /// <summary>Fires projectiles (singleton).</summary>
    public class ProjectileManager
    {
        public static ProjectileManager Instance { get; } = new ProjectileManager();

        /// <summary>Fires the named projectile from (x, y) on the layer at the target; onHit(target, projectile) is called once on arrival.</summary>
        public void FireProjectile(CrusadersGameController controller, IEffectSource source, string projectileName, int x, int y, Drawable layer, Target target, Action<Target, Projectile> onHit, object userData)
        {
            Projectile projectile = new Projectile(projectileName, userData);
            projectile.Fly(x, y, layer, target, onHit);
        }
    }
}
