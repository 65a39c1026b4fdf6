using System;
using CrusadersGame.GameScreen.Formations.Character;

namespace CrusadersGame.GameScreen
{
    public class CharacterTarget : Target
    {
        public CharacterTarget(FormationCharacter character) { }
        public FormationCharacter TargetCharacter { get; private set; }
        public void Damage(double amount, int numHits, Monster source) { throw new NotImplementedException(); }
    }
}
