using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.GameScreen.Distractions;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen.Background;
using CrusadersGame.GameScreen.VisualEffects;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>The live area: its level and quest, and what it puts on the field.</summary>
    public class Area
    {
        /// <summary>Area level `level` of the campaign; its quest is done already when the campaign passed it.</summary>
        public Area(CrusadersGameController controller, int level)
        {
            GameController = controller;
            ActiveCampaignData campaign = controller.ActiveCampaignData;
            Def = campaign.Def.Areas[(level - 1) % campaign.Def.Areas.Count];
            AreaLevel = new AreaLevel(level, level <= campaign.HighestAreaCompleted ? 0 : Def.QuestKills);
            EffectKeys = new EffectKeyCollection(campaign, null) { Parent = campaign.EffectKeys };
            Drawable layer = controller.GameScreen.CharacterLayer;
            Distractions = Def.Distractions.Select(data => new Distraction(campaign, data, layer)).ToList();
            controller.GooberManager.ShowGoobers(Def, layer);
            Active = true;
        }

        internal AreaDef Def { get; private set; }
        internal List<Distraction> Distractions { get; private set; }

        public ObjectPool<DamageText> damageTextPool;
        public CrusadersGameController GameController { get; private set; }
        public EffectKeyCollection EffectKeys { get; private set; }
        public bool Active { get; private set; }
        public AreaLevel AreaLevel { get; private set; }
        public float ScrollSpeed { get { throw new NotImplementedException(); } }
        public double AreaSizeSpeedScale { get { throw new NotImplementedException(); } }
        public ScrollingBackground ScrollingBackground { get; private set; }
        public IEnumerable<Monster> ActiveMonsters { get { throw new NotImplementedException(); } }
        public Drawable GetMonsterLayer() { throw new NotImplementedException(); }
        public void AddBloodSplatter(int x, int y) { throw new NotImplementedException(); }
        public void AddAdditionalMonsterEffects(Monster monster, AdditionalMonsterEffects effects) { throw new NotImplementedException(); }
        public void RemoveAdditionalMonsterEffects(Monster monster, AdditionalMonsterEffects effects) { throw new NotImplementedException(); }
        public FormationSlot GetAttackTarget(AttackDef.AttackTarget target) { throw new NotImplementedException(); }
        public FormationSlot GetAttackTarget(AttackDef.AttackTarget target, IEnumerable<FormationSlot> exclude) { throw new NotImplementedException(); }
        public void AreaFailed() { throw new NotImplementedException(); }
        public void DeactivateMonster(Monster monster) { throw new NotImplementedException(); }
        public void HealAllMonstersPercent(double percent) { throw new NotImplementedException(); }
        public IEnumerable<Monster> GetMonstersInRange(float x, float y, float range) { throw new NotImplementedException(); }
        public Monster ActivateMonster(MonsterDef def, MonsterGenerator generator, int x, int y, bool flag) { throw new NotImplementedException(); }
        public void GotoPrevArea(bool fromUser)
        {
            GameController.SetActiveAreaByID(AreaLevel.Level - 1, fromUser);
        }

        /// <summary>The area ends: what it put on the field goes.</summary>
        internal void Deactivate()
        {
            Active = false;
            EffectKeys.Parent = null;
            Distractions.ForEach(distraction => distraction.Remove());
        }
    }
}
