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
            ResetCurrencyHandler = new UserResetCurrencyHandler(details, data);
            ResetUpgradeHandler = new UserResetUpgradeHandler(details, data, this);
            ObjectiveHandler = new UserObjectiveHandler(ActiveCampaignData, ResetUpgradeHandler, data);
            EventDispatcher.GameStarted += userData => ObjectiveHandler.ReapplyEffects(userData.ActiveCampaignData.GameController);
            ChestHandler = new UserChestHandler(SafeRead.DictStrObj(details, "chests"));
            BuffHandler = new UserBuffHandler(SafeRead.DictStrObj(details, "buffs"), data);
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
        /// <summary>The player's premium gems, as the game server last told them.</summary>
        public int RedRubies { get; internal set; }
        /// <summary>Keeps the newest news seen in the player's state at the game server.</summary>
        public void SetLastNewsSeen(int newsId)
        {
            GameServer.Instance.Call("set_last_news_seen", new Dictionary<string, object> { { "news_id", newsId } });
        }

        public bool SignedUpForNewsLetter { get { return NewsletterEmail != null; } }
        public string NewsletterEmail { get; private set; }
        /// <summary>Signs the player up for the newsletter (or changes the address) at the game server; the server's answer goes to onResponse.</summary>
        public void SubmitNewsletterEmail(string email, Action<Dictionary<string, object>> onResponse)
        {
            Dictionary<string, object> response = GameServer.Instance.Call("submit_newsletter_email", new Dictionary<string, object> { { "email", email } });
            if (SafeRead.Bool(response, "success"))
            {
                NewsletterEmail = email;
            }
            onResponse(response);
        }

        /// <summary>Takes the player off the newsletter at the game server; the server's answer goes to onResponse.</summary>
        public void UnsubscribeNewsletter(Action<Dictionary<string, object>> onResponse)
        {
            Dictionary<string, object> response = GameServer.Instance.Call("unsubscribe_newsletter", null);
            if (SafeRead.Bool(response, "success"))
            {
                NewsletterEmail = null;
            }
            onResponse(response);
        }
    }
}
