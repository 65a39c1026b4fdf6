using System.Collections.Generic;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen.Distractions
{
    /// <summary>A bonus object on the field: a click gives its gold and takes it off.</summary>
    public class Distraction
    {
        private readonly ActiveCampaignData campaign;
        private readonly double gold;

        /// <summary>From the area's data: its graphic, its gold, and where it stands on the layer.</summary>
        public Distraction(ActiveCampaignData campaign, Dictionary<string, object> data, Drawable layer)
        {
            this.campaign = campaign;
            gold = SafeRead.Double(data, "gold");
            Graphic = new UniformScaledGraphic(SafeRead.GetString(data, "graphic"));
            Graphic.X = (float)SafeRead.Double(data, "x");
            Graphic.Y = (float)SafeRead.Double(data, "y");
            layer.addChild(Graphic);
            Active = true;
        }

        public bool Active { get; private set; }
        public Drawable Graphic { get; private set; }

        public void SimulateClick()
        {
            if (!Active)
            {
                return;
            }
            Remove();
            campaign.AddGold(gold);
        }

        internal void Remove()
        {
            Active = false;
            Graphic.RemoveFromParent();
        }
    }
}
