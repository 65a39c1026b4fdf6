using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using Server;
using UnityGameEngine.Utilities;

namespace CrusadersGame.User
{
    /// <summary>The player's account state, as the game server keeps it.</summary>
    public class UserData
    {
        /// <summary>The account from the server's details; the campaign is a new one of the first campaign of the data.</summary>
        private UserData(Dictionary<string, object> details, CrusadersGameDataSet data)
        {
            EventDispatcher = new UserEventDispatcher();
            ActiveCampaignData = new ActiveCampaignData(data.CampaignDefines[0], data);
            RedRubies = SafeRead.Int(details, "red_rubies");
            NewsletterEmail = SafeRead.GetString(details, "newsletter_email");
        }

        /// <summary>Asks the game server for the player's state and makes it the Instance.</summary>
        internal static UserData Load(CrusadersGameDataSet data)
        {
            Dictionary<string, object> response = GameServer.Instance.Call("get_user_details", null);
            Instance = new UserData(SafeRead.DictStrObj(response, "details"), data);
            return Instance;
        }

        public static UserData Instance { get; private set; }
        public UserEventDispatcher EventDispatcher { get; private set; }
        public ActiveCampaignData ActiveCampaignData { get; private set; }
        public UserObjectiveHandler ObjectiveHandler { get; private set; }
        public UserResetUpgradeHandler ResetUpgradeHandler { get; private set; }
        public UserResetCurrencyHandler ResetCurrencyHandler { get; private set; }
        public UserChestHandler ChestHandler { get; private set; }
        public UserBuffHandler BuffHandler { get; private set; }
        public int RedRubies { get; private set; }
        public void SetLastNewsSeen(int newsId) { throw new NotImplementedException(); }
        public bool SignedUpForNewsLetter { get { return NewsletterEmail != null; } }
        public string NewsletterEmail { get; private set; }
        public void SubmitNewsletterEmail(string email, Action<Dictionary<string, object>> onResponse) { throw new NotImplementedException(); }
        public void UnsubscribeNewsletter(Action<Dictionary<string, object>> onResponse) { throw new NotImplementedException(); }
    }
}
