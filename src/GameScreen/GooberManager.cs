using System.Collections.Generic;
using CrusadersGame.Defs;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GameScreen
{
    /// <summary>The goobers the live area put on the field; activating one gives its gold and takes it off.</summary>
    public class GooberManager
    {
        private readonly CrusadersGameController controller;
        private readonly Dictionary<Drawable, double> activeGoobers = new Dictionary<Drawable, double>();

        public GooberManager(CrusadersGameController controller)
        {
            this.controller = controller;
        }

        public void ActivateAllActiveGoobers()
        {
            foreach (var goober in new List<KeyValuePair<Drawable, double>>(activeGoobers))
            {
                activeGoobers.Remove(goober.Key);
                goober.Key.RemoveFromParent();
                controller.ActiveCampaignData.AddGold(goober.Value);
            }
        }

        /// <summary>Takes the goobers of the area that ended off, and puts those of the new one on the layer.</summary>
        internal void ShowGoobers(AreaDef area, Drawable layer)
        {
            foreach (Drawable goober in activeGoobers.Keys)
            {
                goober.RemoveFromParent();
            }
            activeGoobers.Clear();
            foreach (var data in area.Goobers)
            {
                var goober = new UniformScaledGraphic(SafeRead.GetString(data, "graphic"));
                goober.X = (float)SafeRead.Double(data, "x");
                goober.Y = (float)SafeRead.Double(data, "y");
                layer.addChild(goober);
                activeGoobers.Add(goober, SafeRead.Double(data, "gold"));
            }
        }
    }
}
