using System;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacterAnimationStrixUltimate : FormationCharacterAnimation
    {
        public void Start(CrusadersGameController controller, Action<bool> onFinished) { throw new NotImplementedException(); }
    }
}
