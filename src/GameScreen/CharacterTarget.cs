using CrusadersGame.GameScreen.Formations.Character;

namespace CrusadersGame.GameScreen
{
    /// <summary>A hero's figure as the target of a projectile; the hit damages the hero standing in its slot.</summary>
    public class CharacterTarget : Target
    {
        public CharacterTarget(FormationCharacter character)
        {
            TargetCharacter = character;
            X = character.ParentSlot.SlotPosition.x;
            Y = character.ParentSlot.SlotPosition.y;
        }

        public FormationCharacter TargetCharacter { get; private set; }

        public void Damage(double amount, int numHits, Monster source)
        {
            FormationSlot slot = TargetCharacter.ParentSlot;
            if (slot.ContainsTargetableHero)
            {
                slot.DamageHero(amount, false, source, Hero.HeroDamageType.Ranged);
            }
        }
    }
}
