using System;
using System.Collections.Generic;

namespace CrusadersGame.GameScreen
{
    /// <summary>
    /// Special ranged attack of a monster; subclasses are built by reflection with (CrusadersGameController).
    /// No monster of this slice uses one, so it is done as soon as it is activated.
    /// </summary>
    public abstract class MonsterSpecialAttackHandler
    {
        private readonly CrusadersGameController controller;
        private Monster monster;
        private Hero target;

        protected MonsterSpecialAttackHandler(CrusadersGameController controller)
        {
            this.controller = controller;
        }

        /// <summary>Called when the handler is done (then it goes back to its pool).</summary>
        public Action<MonsterSpecialAttackHandler> OnDone;

        /// <summary>Binds to the attacking monster and the hero hit (null when none).</summary>
        public void Setup(Monster monster, Hero target)
        {
            this.monster = monster;
            this.target = target;
        }

        /// <summary>Runs on the projectile's hit; true = done at once (OnDone has been called).</summary>
        public bool ActivateRanged(Dictionary<string, object> data, Projectile projectile)
        {
            OnDone?.Invoke(this);
            return true;
        }

        /// <summary>Stops early, without calling OnDone.</summary>
        public void Cancel()
        {
            monster = null;
            target = null;
        }
    }
}
