using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Effects;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen
{
    /// <summary>Fires projectiles (singleton).</summary>
    public class ProjectileManager
    {
        public static ProjectileManager Instance { get; } = new ProjectileManager();

        private readonly List<Projectile> flying = new List<Projectile>();

        /// <summary>Fires the named projectile from (x, y) on the layer at the target; onHit(target, projectile) is called once on arrival.</summary>
        public void FireProjectile(CrusadersGameController controller, IEffectSource source, string projectileName, int x, int y, Drawable layer, Target target, Action<Target, Projectile> onHit, object userData)
        {
            Projectile projectile = new Projectile(projectileName, userData);
            projectile.Fly(x, y, layer, target, onHit);
            flying.Add(projectile);
        }

        /// <summary>One game frame (none while the game is paused): the projectiles fly on, those landed are done.</summary>
        internal void Update(float timeElapsed)
        {
            foreach (Projectile projectile in flying.ToList())
            {
                projectile.Update(timeElapsed);
            }
            flying.RemoveAll(projectile => projectile.Landed);
        }
    }
}
