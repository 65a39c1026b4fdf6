/*
 * Sorts hero defs by seat and then by id, and groups them into per-seat lists. Only the lowest-id
 * hero of each seat is created with InSeat set. Lookups scan every seat.
 */
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.Defs;

namespace CrusadersGame.GameScreen
{
    /// <summary>The heroes of a campaign, grouped by seat; the first hero of each seat is the one fielded.</summary>
    public class HeroHandler
    {
        public HeroHandler(ActiveCampaignData campaign, IEnumerable<HeroDef> defs)
        {
            HeroesBySeatID = new Dictionary<int, List<Hero>>();
            foreach (HeroDef def in defs.OrderBy(def => def.SeatID).ThenBy(def => def.ID))
            {
                List<Hero> seat;
                if (!HeroesBySeatID.TryGetValue(def.SeatID, out seat))
                {
                    seat = new List<Hero>();
                    HeroesBySeatID.Add(def.SeatID, seat);
                }
                // seat.Count is read before Add, so only a seat's first hero is seated. For
                // example, defs 5 and 3 in seat 2 sort as 3, 5, and hero 3 gets InSeat.
                seat.Add(new Hero(def, campaign) { InSeat = seat.Count == 0 });
            }
        }

        public Dictionary<int, List<Hero>> HeroesBySeatID { get; private set; }

        internal IEnumerable<Hero> Heroes { get { return HeroesBySeatID.Values.SelectMany(seat => seat); } }

        internal Hero GetHero(int heroID)
        {
            // This is a linear scan over all seats, and an unknown id gives null.
            return Heroes.FirstOrDefault(hero => hero.Def.ID == heroID);
        }
    }
}
