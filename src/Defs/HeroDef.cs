using System.Collections.Generic;
using UnityEngine;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Defs
{
    public class HeroDef
    {
        public HeroDef(Dictionary<string, object> data)
        {
            ID = SafeRead.Int(data, "id");
            SeatID = SafeRead.Int(data, "seat_id");
            Name = SafeRead.GetString(data, "name");
            PortraitGraphic = SafeRead.Int(data, "portrait_graphic");
            PortraitCenterOffset = new Vector2(PortraitSize / 2f, PortraitSize / 2f);
            Graphic = SafeRead.Int(data, "graphic");
            BaseCost = SafeRead.Double(data, "base_cost");
            CostGrowth = SafeRead.Double(data, "cost_growth");
            Health = SafeRead.Double(data, "health");
            BaseDPS = SafeRead.Double(data, "base_dps");
            AttackData = SafeRead.DictStrObj(data, "attack");
            UltimateData = SafeRead.DictStrObj(data, "ultimate");
            var frames = SafeRead.DictStrObj(data, "animation_frames");
            AnimationFrames = frames == null ? null : new AnimationSequencesDef(frames);
            Upgrades = new List<UpgradeDef>();
            foreach (var upgrade in CrusadersGameDataSet.ReadObjects(data, "upgrades"))
            {
                Upgrades.Add(new UpgradeDef(upgrade));
            }
            Upgrades.Sort((a, b) => a.RequiredLevel.CompareTo(b.RequiredLevel));
        }

        public int ID { get; private set; }
        public string Name { get; private set; }
        public AnimationSequencesDef AnimationFrames { get; private set; }
        public int PortraitGraphic { get; private set; }

        /// <summary>The point of the portrait graphic that goes on a card's centre: the portrait's middle.</summary>
        public Vector2 PortraitCenterOffset { get; private set; }

        /// <summary>Width and height of a portrait graphic, in px.</summary>
        private const int PortraitSize = 100;

        /// <summary>Seat the hero belongs to (one hero of each seat can be fielded).</summary>
        internal int SeatID { get; private set; }
        /// <summary>Figure graphic.</summary>
        internal int Graphic { get; private set; }
        /// <summary>Gold to recruit the hero (level 0 to 1); each later level costs CostGrowth times the one before.</summary>
        internal double BaseCost { get; private set; }
        internal double CostGrowth { get; private set; }
        /// <summary>The hero's health in the formation.</summary>
        internal double Health { get; private set; }
        /// <summary>Damage a second at level 1.</summary>
        internal double BaseDPS { get; private set; }
        /// <summary>The hero's attack and ultimate attack: each hero builds its own AttackDef from them.</summary>
        internal Dictionary<string, object> AttackData { get; private set; }
        internal Dictionary<string, object> UltimateData { get; private set; }
        /// <summary>Upgrades, ascending by required level.</summary>
        internal List<UpgradeDef> Upgrades { get; private set; }
    }
}
