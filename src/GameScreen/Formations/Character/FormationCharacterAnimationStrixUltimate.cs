using System;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    /// <summary>Strix's ultimate (STRIX_ULT): a show with no hit of its own; it plays its time, then finishes.</summary>
    public class FormationCharacterAnimationStrixUltimate : FormationCharacterAnimation
    {
        private const float ShowSeconds = 1f;

        public void Start(CrusadersGameController controller, Action<bool> onFinished)
        {
            Begin(onFinished);
            Wait(ShowSeconds, () => Finish(true));
        }
    }
}
