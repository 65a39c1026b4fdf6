using CrusadersGame.User;

namespace CrusadersGame.GameScreen
{
    public class Projectile
    {
        public object UserData { get; private set; }
        public int ImpactGraphicID { get; set; }
    }
}
