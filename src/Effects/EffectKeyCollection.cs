using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;

namespace CrusadersGame.Effects
{
    public class EffectKeyCollection
    {
        public EffectKeyCollection(ActiveCampaignData campaign, IEffectOwner owner) { }
        public EffectKeyCollection Parent { get; set; }
        public Action<EffectKeyCollection, EffectKey> EffectKeyAdded;
        public Action<EffectKeyCollection, EffectKey> EffectKeyRemoved;
        public Action<EffectKeyCollection, EffectKey> EffectKeyAmountChanged;
        public static bool EffectInChain(string effectKey, string chainKey) { throw new NotImplementedException(); }
        public double GetEffectKeyValue(string key, string field, double baseValue, EffectKeyCombineMode mode, EffectKeyQueryParams queryParams, object extra = null) { throw new NotImplementedException(); }
        public double GetEffectChainValue(string chainKey, double startValue, EffectKeyQueryParams queryParams) { throw new NotImplementedException(); }
        public IEnumerable<EffectKey> GetEffectsByKey(string key, ParentMode mode = ParentMode.IncludeParents, EffectKeyQueryParams queryParams = null) { throw new NotImplementedException(); }
        public IEnumerable<EffectKey> GetEffectsForOutput(string output, ParentMode mode) { throw new NotImplementedException(); }
        public void AddCallback(string key, Action<EventCallbackType, string, EffectKeyCollection> callback) { throw new NotImplementedException(); }
        public void RemoveCallback(string key, Action<EventCallbackType, string, EffectKeyCollection> callback) { throw new NotImplementedException(); }
        public void FireCallbacksForAllLocalEffectKeys() { throw new NotImplementedException(); }
        public void ClearEffectKeys() { throw new NotImplementedException(); }
        public static double DistanceFromPartyValue(Monster monster, CrusadersGameController controller, PartyDistanceMode mode, double amount, Dictionary<string, object> data) { throw new NotImplementedException(); }

        public enum ParentMode
        {
            IncludeParents
        }

        public enum EventCallbackType
        {
        }

        public enum PartyDistanceMode
        {
            DistanceFromParty
        }
    }
}
