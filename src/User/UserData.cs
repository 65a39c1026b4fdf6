using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;

namespace CrusadersGame.User
{
    public class UserData
    {
        public static UserData Instance { get; internal set; }
        public UserEventDispatcher EventDispatcher { get; private set; }
        public ActiveCampaignData ActiveCampaignData { get; private set; }
        public UserObjectiveHandler ObjectiveHandler { get; private set; }
        public UserResetUpgradeHandler ResetUpgradeHandler { get; private set; }
        public UserResetCurrencyHandler ResetCurrencyHandler { get; private set; }
        public UserChestHandler ChestHandler { get; private set; }
        public UserBuffHandler BuffHandler { get; private set; }
        public int RedRubies { get; private set; }
        public void SetLastNewsSeen(int newsId) { throw new NotImplementedException(); }
        public bool SignedUpForNewsLetter { get; private set; }
        public string NewsletterEmail { get; private set; }
        public void SubmitNewsletterEmail(string email, Action<Dictionary<string, object>> onResponse) { throw new NotImplementedException(); }
        public void UnsubscribeNewsletter(Action<Dictionary<string, object>> onResponse) { throw new NotImplementedException(); }
    }
}
