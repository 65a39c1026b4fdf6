using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Effects
{
    /// <summary>
    /// A live effect of a definition, for a source, on an owner (campaign, hero or monster): applied,
    /// its keys are in the owner's collection; a timed one that is to be removed on finish takes
    /// them away when its time is up.
    /// </summary>
    public class Effect
    {
        private readonly IEffectOwner target;
        private readonly List<EffectKey> keys;
        private readonly SimpleTimer timer = new SimpleTimer();
        private double time;
        private EffectKeyDef.TimeStackType timeStack;
        private bool removeOnFinish;
        private bool applied;

        public Effect(CrusadersGameController controller, IEffectSource source, EffectDef def, IEffectOwner owner)
        {
            target = owner;
            Source = source;
            Def = def;
            keys = def.EffectKeyParams.Select(key => new EffectKey(key, source, this)).ToList();
            EffectBonuses = new EffectKeyCollection(controller == null ? null : controller.ActiveCampaignData, null);
            RequiresActiveOwner = true;
            time = def.Time;
            timeStack = def.TimeStack;
        }

        public Hero Owner { get; set; }
        public IEffectSource Source { get; private set; }
        public EffectDef Def { get; private set; }
        public EffectKey BaseEffectKey { get { return keys[0]; } }
        public EffectKeyCollection EffectBonuses { get; private set; }
        public bool RequiresActiveOwner { get; set; }

        /// <summary>The name shown as the effect's owner.</summary>
        internal string OwnerName { get; private set; }

        public void OverrideOwnerName(string name)
        {
            OwnerName = name;
        }

        public void RemoveOnFinish()
        {
            removeOnFinish = true;
        }

        /// <summary>
        /// Puts the keys in the owner's collection and starts the effect's time. When a timed one of
        /// the same definition runs on the owner and the time stack says so, that one's time is
        /// started again (Refresh) or lengthened (Add) instead.
        /// </summary>
        public void CheckRequirementsAndApply()
        {
            if (applied || target == null)
            {
                return;
            }
            EffectKeyCollection collection = target.EffectKeys;
            if (time > 0 && timeStack != EffectKeyDef.TimeStackType.None)
            {
                Effect running = collection.AppliedEffects.FirstOrDefault(effect => effect.timer.Active && effect.Def.ID == Def.ID
                    && effect.BaseEffectKey.ParentEffectKeyHandler.Def == BaseEffectKey.ParentEffectKeyHandler.Def);
                if (running != null)
                {
                    running.StartTime(timeStack == EffectKeyDef.TimeStackType.Refresh ? time : running.timer.TimeLeft + time);
                    return;
                }
            }
            applied = true;
            collection.AppliedEffects.Add(this);
            foreach (EffectKey key in keys)
            {
                collection.AddKey(key);
            }
            if (time > 0)
            {
                StartTime(time);
            }
        }

        public void UnApply()
        {
            if (!applied)
            {
                return;
            }
            applied = false;
            timer.Stop();
            EffectKeyCollection collection = target.EffectKeys;
            collection.AppliedEffects.Remove(this);
            foreach (EffectKey key in keys)
            {
                collection.RemoveKey(key);
            }
        }

        /// <summary>The seconds the effect lasts; an applied one starts them now.</summary>
        public void SetEffectTime(double seconds)
        {
            time = seconds;
            if (applied)
            {
                StartTime(seconds);
            }
        }

        public void SetEffectTimeStack(EffectKeyDef.TimeStackType stackType)
        {
            timeStack = stackType;
        }

        public void UpdateSource(IEffectSource source)
        {
            Source = source;
            keys.ForEach(key => key.Source = source);
        }

        private void StartTime(double seconds)
        {
            timer.Start((float)seconds, () =>
            {
                if (removeOnFinish)
                {
                    UnApply();
                }
            });
        }
    }
}
