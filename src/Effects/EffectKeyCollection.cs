using System;
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Effects
{
    /// <summary>
    /// The effect keys of one owner. Queries see the keys of the Parent too (a monster sees its
    /// area's, a hero the campaign's), and a change to a collection is told to the collections
    /// under it as well.
    /// </summary>
    public class EffectKeyCollection
    {
        private readonly List<EffectKey> keys = new List<EffectKey>();
        private readonly List<EffectKeyCollection> children = new List<EffectKeyCollection>();
        private readonly Dictionary<string, List<Action<EventCallbackType, string, EffectKeyCollection>>> callbacks =
            new Dictionary<string, List<Action<EventCallbackType, string, EffectKeyCollection>>>();
        private EffectKeyCollection parent;

        public EffectKeyCollection(ActiveCampaignData campaign, IEffectOwner owner)
        {
            Owner = owner;
        }

        public EffectKeyCollection Parent
        {
            get { return parent; }
            set
            {
                if (parent != null)
                {
                    parent.children.Remove(this);
                }
                parent = value;
                if (parent != null)
                {
                    parent.children.Add(this);
                }
            }
        }

        public Action<EffectKeyCollection, EffectKey> EffectKeyAdded;
        public Action<EffectKeyCollection, EffectKey> EffectKeyRemoved;
        public Action<EffectKeyCollection, EffectKey> EffectKeyAmountChanged;

        internal IEffectOwner Owner { get; private set; }

        /// <summary>The effects applied on this owner (for their time stacking).</summary>
        internal List<Effect> AppliedEffects { get; } = new List<Effect>();

        /// <summary>True when the key is the chain's own or its definition names the chain.</summary>
        public static bool EffectInChain(string effectKey, string chainKey)
        {
            return effectKey == chainKey || EffectKeyDef.Get(effectKey).Chains.Contains(chainKey);
        }

        /// <summary>
        /// The base combined with a field (null: the amount) of every key of that name: Additive sums
        /// them onto the base, Multiplicative takes each as a percent (base x (1 + amount / 100)).
        /// </summary>
        public double GetEffectKeyValue(string key, string field, double baseValue, EffectKeyCombineMode mode, EffectKeyQueryParams queryParams, object extra = null)
        {
            double value = baseValue;
            foreach (EffectKey effectKey in GetEffectsByKey(key, ParentMode.IncludeParents, queryParams))
            {
                double amount = effectKey.GetComputedAmount(field, queryParams, extra);
                value = mode == EffectKeyCombineMode.Additive ? value + amount : value * (1 + amount / 100);
            }
            return value;
        }

        /// <summary>The start value run through every key of the chain: each adds its amount or changes the value by it in percent.</summary>
        public double GetEffectChainValue(string chainKey, double startValue, EffectKeyQueryParams queryParams)
        {
            double value = startValue;
            foreach (EffectKey key in AllKeys().Where(key => EffectInChain(key.ParentEffectKeyHandler.Def.Key, chainKey) && Passes(key, queryParams)))
            {
                double amount = key.GetDefaultComputedAmount();
                value = key.ParentEffectKeyHandler.Def.AddsToChain ? value + amount : value * (1 + amount / 100);
            }
            return value;
        }

        public IEnumerable<EffectKey> GetEffectsByKey(string key, ParentMode mode = ParentMode.IncludeParents, EffectKeyQueryParams queryParams = null)
        {
            return AllKeys().Where(effectKey => effectKey.ParentEffectKeyHandler.Def.Key == key && Passes(effectKey, queryParams)).ToList();
        }

        /// <summary>The keys whose data names the output.</summary>
        public IEnumerable<EffectKey> GetEffectsForOutput(string output, ParentMode mode)
        {
            return AllKeys().Where(effectKey => SafeRead.GetString(effectKey.Data, "output") == output).ToList();
        }

        /// <summary>Calls back when keys of that name, or of its chain, come, go or change amount.</summary>
        public void AddCallback(string key, Action<EventCallbackType, string, EffectKeyCollection> callback)
        {
            List<Action<EventCallbackType, string, EffectKeyCollection>> list;
            if (!callbacks.TryGetValue(key, out list))
            {
                list = new List<Action<EventCallbackType, string, EffectKeyCollection>>();
                callbacks.Add(key, list);
            }
            list.Add(callback);
        }

        public void RemoveCallback(string key, Action<EventCallbackType, string, EffectKeyCollection> callback)
        {
            List<Action<EventCallbackType, string, EffectKeyCollection>> list;
            if (callbacks.TryGetValue(key, out list))
            {
                list.Remove(callback);
            }
        }

        /// <summary>Calls the callbacks as if this collection's own keys had just come.</summary>
        public void FireCallbacksForAllLocalEffectKeys()
        {
            foreach (EffectKey key in keys.ToList())
            {
                FireCallbacks(EventCallbackType.Added, key);
            }
        }

        public void ClearEffectKeys()
        {
            foreach (EffectKey key in keys.ToList())
            {
                RemoveKey(key);
            }
            AppliedEffects.Clear();
        }

        /// <summary>The amount changed by the monster's distance in front of the party: amount + distance x the data's slope.</summary>
        public static double DistanceFromPartyValue(Monster monster, CrusadersGameController controller, PartyDistanceMode mode, double amount, Dictionary<string, object> data)
        {
            double distance = Math.Max(0, monster.X - controller.Formation.FormationBounds.xMax);
            return amount + distance * SafeRead.Double(data, "slope");
        }

        internal void AddKey(EffectKey key)
        {
            keys.Add(key);
            key.Collection = this;
            Tell(EventCallbackType.Added, key);
        }

        internal void RemoveKey(EffectKey key)
        {
            if (keys.Remove(key))
            {
                key.Collection = null;
                Tell(EventCallbackType.Removed, key);
            }
        }

        internal void TellAmountChanged(EffectKey key)
        {
            Tell(EventCallbackType.AmountChanged, key);
        }

        /// <summary>This collection's delegates and callbacks, then those of the collections under it.</summary>
        private void Tell(EventCallbackType type, EffectKey key)
        {
            Action<EffectKeyCollection, EffectKey> handler = type == EventCallbackType.Added ? EffectKeyAdded
                : type == EventCallbackType.Removed ? EffectKeyRemoved : EffectKeyAmountChanged;
            if (handler != null)
            {
                handler(this, key);
            }
            FireCallbacks(type, key);
            foreach (EffectKeyCollection child in children.ToList())
            {
                child.Tell(type, key);
            }
        }

        private void FireCallbacks(EventCallbackType type, EffectKey key)
        {
            string name = key.ParentEffectKeyHandler.Def.Key;
            foreach (var pair in callbacks.ToList())
            {
                if (EffectInChain(name, pair.Key))
                {
                    foreach (var callback in pair.Value.ToList())
                    {
                        callback(type, name, this);
                    }
                }
            }
        }

        private IEnumerable<EffectKey> AllKeys()
        {
            return parent == null ? keys : keys.Concat(parent.AllKeys());
        }

        private static bool Passes(EffectKey key, EffectKeyQueryParams queryParams)
        {
            return queryParams == null || queryParams.Filter == null || queryParams.Filter(key);
        }

        public enum ParentMode
        {
            IncludeParents
        }

        public enum EventCallbackType
        {
            Added,
            Removed,
            AmountChanged
        }

        public enum PartyDistanceMode
        {
            DistanceFromParty
        }
    }
}
