using System;
using System.Collections.Generic;
using CrusadersGame.GameScreen;

namespace CrusadersGame.User
{
    public class UserData
    {
        public static UserData Instance { get; set; }
        public UserEventDispatcher EventDispatcher { get; set; }
        public ActiveCampaignData ActiveCampaignData { get; set; }
        public UserObjectiveHandler ObjectiveHandler { get; set; }
        public UserResetUpgradeHandler ResetUpgradeHandler { get; set; }
        public UserResetCurrencyHandler ResetCurrencyHandler { get; set; }
        public UserChestHandler ChestHandler { get; set; }
        public UserBuffHandler BuffHandler { get; set; }
        public int RedRubies { get; set; }
        public void SetLastNewsSeen(int newsId) { throw new NotImplementedException(); }
        public bool SignedUpForNewsLetter { get; set; }
        public string NewsletterEmail { get; set; }
        public void SubmitNewsletterEmail(string email, Action<Dictionary<string, object>> onResponse) { throw new NotImplementedException(); }
        public void UnsubscribeNewsletter(Action<Dictionary<string, object>> onResponse) { throw new NotImplementedException(); }
    }
}
