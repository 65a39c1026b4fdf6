using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CrusadersGame.Defs;
using CrusadersGame.Effects;
using CrusadersGame.GameScreen;
using Server;
using UnityGameEngine.Utilities;

namespace CrusadersGame.User
{
    /// <summary>The buffs the player owns (each BuffDef keeps its count) and their use at the game server.</summary>
    public class UserBuffHandler
    {
        private readonly List<BuffDef> buffs;

        /// <summary>From the server's counts by buff id.</summary>
        internal UserBuffHandler(Dictionary<string, object> counts, CrusadersGameDataSet data)
        {
            buffs = data.BuffDefines;
            foreach (BuffDef buff in buffs)
            {
                buff.InventoryAmount = SafeRead.Int(counts, buff.ID.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>The buffs the player has any of, in the data's order.</summary>
        public List<BuffDef> BuffsForInventory
        {
            get { return buffs.Where(buff => buff.InventoryAmount > 0).ToList(); }
        }

        /// <summary>
        /// Uses one at the game server. When the server takes it, the count drops, the buff's effect
        /// goes on the campaign for its time and BuffInventoryChanged fires.
        /// </summary>
        public void UserActivateBuff(CrusadersGameController controller, int buffId)
        {
            Dictionary<string, object> response = GameServer.Instance.Call("use_buff", new Dictionary<string, object> { { "buff_id", buffId } });
            if (!SafeRead.Bool(response, "success"))
            {
                return;
            }
            BuffDef buff = buffs.First(def => def.ID == buffId);
            buff.InventoryAmount = SafeRead.Int(response, "count");
            var effect = new Effect(controller, new SimpleEffectSource(buff.Name), buff.Effect, controller.ActiveCampaignData);
            effect.RemoveOnFinish();
            effect.CheckRequirementsAndApply();
            controller.ActiveCampaignData.EventDispatcher.FireBuffInventoryChanged(controller.ActiveCampaignData, buff);
        }
    }
}
