using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.User;
using Server;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.OpenChest
{
    /// <summary>
    /// Opens chests at the game server and shows what they held: a hero card each, with the
    /// hero's portrait. Close or B closes it.
    /// </summary>
    public class OpenChestDialog : Dialog
    {
        private const int CardWidth = 160;
        private const int Margin = 20;

        private readonly Drawable title = new Drawable();
        private readonly DrawableButton closeButton = new DrawableButton("Button_SimpleBlue", "Close");
        private Drawable cards = new Drawable();
        private int cardCount;
        private Action onClose;

        public OpenChestDialog(Drawable parentClip) : base(parentClip)
        {
            closeButton.OnClick = () => Hide();
            addChild(title);
            addChild(cards);
            addChild(closeButton);
        }

        /// <summary>Opens the dialog without cards; onClose is called when it closes.</summary>
        internal void Show(Action onClose)
        {
            this.onClose = onClose;
            removeChild(cards);
            cards = new Drawable();
            cardCount = 0;
            addChildAt(cards, 1);
            ShowDialog();
        }

        public override void Hide(bool instant = false)
        {
            base.Hide(instant);
            if (onClose != null)
            {
                onClose();
            }
        }

        /// <summary>
        /// Opens one chest at the game server, which draws the loot from the chest's loot table and
        /// gives it to the player; the chest's count takes the server's, and each hero card drawn
        /// is shown. lootData is not used.
        /// </summary>
        public void OpenLoot(ChestTypeDef chest, object lootData, Action onDone)
        {
            title.SetText(chest.Name, "Tiamat26");
            Dictionary<string, object> response = GameServer.Instance.Call("open_chest", new Dictionary<string, object>
            {
                { "chest_type_id", chest.ID },
                { "loot_table", chest.LootTable },
            });
            if (SafeRead.Bool(response, "success"))
            {
                UserData.Instance.ChestHandler.SetCount(chest.ID, SafeRead.Int(response, "chests_left"));
                foreach (Dictionary<string, object> loot in CrusadersGameDataSet.ReadObjects(response, "loot"))
                {
                    if (SafeRead.GetString(loot, "type") == "hero")
                    {
                        AddHeroCard(SafeRead.Int(loot, "id"));
                    }
                }
            }
            Layout();
            if (onDone != null)
            {
                onDone();
            }
        }

        /// <summary>The hero's portrait on a card holder, which flashes once as it shows, with the hero's name under it.</summary>
        private void AddHeroCard(int heroID)
        {
            var holder = new CardHeroHolder();
            holder.Init(heroID);
            holder.X = Margin + cardCount * CardWidth + CardWidth / 2;
            holder.Y = 110;

            var name = new Drawable();
            name.SetText("Hero card: " + CrusadersGameDataSet.Instance.GetHeroDefByID(heroID).Name, "Tiamat16", "center");
            name.TextAreaWidth = CardWidth;
            name.X = Margin + cardCount * CardWidth;
            name.Y = 160;

            cards.addChild(holder);
            cards.addChild(name);
            holder.ShowFlash();
            cardCount++;
        }

        private void Layout()
        {
            DialogWidth = Math.Max(2, cardCount) * CardWidth + 2 * Margin;
            DialogHeight = 260;
            X = (GameSettings.ScreenWidth - DialogWidth) / 2;
            Y = (GameSettings.ScreenHeight - DialogHeight) / 2;
            title.X = (DialogWidth - title.TextWidth) / 2f;
            title.Y = Margin;
            closeButton.X = (DialogWidth - closeButton.Width) / 2f;
            closeButton.Y = DialogHeight - closeButton.Height - Margin;
        }
    }
}
