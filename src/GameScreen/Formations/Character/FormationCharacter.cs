using System;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;

namespace CrusadersGame.GameScreen.Formations.Character
{
    public class FormationCharacter
    {
        public FormationSlot ParentSlot { get; private set; }
        public FormationCharacterAnimation ActiveAnimation { get; private set; }
        public void StartAttackAnimation<T>(AnimationSequencesDef sequences, HeroAttackInstance attack, MonsterTargetSource targets, double baseDamage, Action<bool> onFinished) where T : FormationCharacterAnimation { throw new NotImplementedException(); }
        public T GetAnimation<T>(bool create) where T : FormationCharacterAnimation { throw new NotImplementedException(); }
        public void SetAnimation(FormationCharacterAnimation animation) { throw new NotImplementedException(); }
    }
}
