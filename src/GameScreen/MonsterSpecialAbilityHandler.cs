using System.Collections.Generic;

namespace CrusadersGame.GameScreen
{
    /// <summary>
    /// Special ability of a monster; subclasses are built by reflection with (CrusadersGameController).
    /// No monster of this slice uses one, so activating it only marks it active.
    /// </summary>
    public abstract class MonsterSpecialAbilityHandler
    {
        private readonly CrusadersGameController controller;
        private Monster monster;
        private bool active;

        protected MonsterSpecialAbilityHandler(CrusadersGameController controller)
        {
            this.controller = controller;
        }

        public void Setup(Monster monster)
        {
            this.monster = monster;
        }

        /// <summary>Starts the ability with its JSON data.</summary>
        public void Activate(Dictionary<string, object> data)
        {
            active = true;
        }

        public void Deactivate()
        {
            active = false;
            monster = null;
        }
    }
}
