/*
 * Builds a paged inventory window that lists the player's chests, red rubies and buffs, and acts
 * on the item the player picks. Show collects the entries into the inventory list, sorts them by
 * Order, passes them to InventoryPanel and lays the dialog out. The panel calls OnItemSelected
 * back when a box is confirmed. Show subscribes to BuffInventoryChanged and Hide unsubscribes, so
 * each Show needs a matching Hide. On consoles the page arrow buttons are swapped for bumper
 * prompts plus an A-button context menu, and the bumpers turn pages through OnGamepadOwnerButton.
 */
using System;
using System.Collections.Generic;
using CrusadersGame.Defs;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.UIComponents;
using CrusadersGame.User;
using UnityEngine;
using UnityGameEngine.Dialogs;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;

namespace CrusadersGame.Dialogs.Inventory
{
	public class InventoryDialog : Dialog
	{
		/// <summary>
		/// Static, so it is shared by every instance; it is set true at the end of Show and false
		/// in Hide.
		/// </summary>
		public static bool IsOpen = false;

		protected GenericDialogBackground mainBackground;

		public GameScreen.CrusadersGameController gameController;
		protected InventoryPanel panel;
        
        protected DrawableButton leftPageButton = new DrawableButton("Button_SimpleYellow", String.Empty);
        protected DrawableButton rightPageButton = new DrawableButton("Button_SimpleYellow", String.Empty);
        protected Drawable leftIcon = new Drawable("Icon_ScrollArrow");
        protected Drawable rightIcon = new Drawable("Icon_ScrollArrow");
		protected UnityGameEngine.GamePad.ConsoleButton leftBump = new UnityGameEngine.GamePad.ConsoleButton();
		protected UnityGameEngine.GamePad.ConsoleButton rightBump = new UnityGameEngine.GamePad.ConsoleButton();
		
        protected DropShadowText pageText = new DropShadowText();

        /// <summary>
        /// Only the starting size given to the background; Layout recomputes both values from the
        /// panel's fixed size.
        /// </summary>
        int CurrentWidth = 700;
        int CurrentHeight = 500;

        /// <summary>
        /// Filled by Show and kept in Order sequence; the panel is initialised from it, and
        /// OnItemSelected writes new buff counts back into it.
        /// </summary>
        List<InventoryItemData> inventory = new List<InventoryItemData>();

		public InventoryDialog(Drawable parentClip) : base(parentClip)
		{
			// OnClosed is the background's close callback, so its close control goes through Hide.
			mainBackground = new GenericDialogBackground("Inventory", CurrentWidth, CurrentHeight, OnClosed, true, true);
			panel = new InventoryPanel(this, OnItemSelected);

			int btnWidth = 30, btnHeight = 40;

			leftPageButton.MatchTextSize = false;
			leftPageButton.SetWidth(btnWidth);
			leftPageButton.SetHeight(btnHeight);
			leftPageButton.MinimumClickRegionSize = 80;
			leftPageButton.addChild(leftIcon);

            rightPageButton.MatchTextSize = false;
            rightPageButton.SetWidth(btnWidth);
            rightPageButton.SetHeight(btnHeight);
            rightPageButton.MinimumClickRegionSize = 80;
            // Mirrors the shared arrow graphic horizontally, so the right button points the
            // opposite way to the left one.
            rightIcon.ScaleX = -1;
            rightPageButton.addChild(rightIcon);

			// Centres each icon in the 30 by 40 button; for example, a 20-wide icon gets X = (30 -
			// 20) / 2 = 5.
			leftIcon.X = (btnWidth - leftIcon.Width) / 2f; leftIcon.Y = (btnHeight - leftIcon.Height) / 2f;
			rightIcon.X = (btnWidth - rightIcon.Width) / 2f; rightIcon.Y = (btnHeight - rightIcon.Height) / 2f;

			leftIcon.MouseEnabled = rightIcon.MouseEnabled = false;
			
			// The flag picks the direction; both paths then refresh the page label.
			leftPageButton.OnClick = () => TurnPageClicked(true);
            rightPageButton.OnClick = () => TurnPageClicked(false);
            
			addChild(mainBackground);
			addChild(panel);
			addChild(leftPageButton);
			addChild(rightPageButton);
			addChild(pageText);
			// On consoles the page buttons are removed again, and Layout places bumper prompts in
			// their spots instead.
			if (GameSettings.IsConsole)
			{
				removeChild(leftPageButton);
				removeChild(leftIcon);
				removeChild(rightPageButton);
				removeChild(rightIcon);
				leftBump.Init(new ConsoleButtonData(GamepadButton.LeftBump));
				rightBump.Init(new ConsoleButtonData(GamepadButton.RightBump));
				addChild(leftBump);
				addChild(rightBump);
				SetBottomContextMenu(new ConsoleButtonData[]{
		                    GetCMBData(GamepadButton.A,"$Select", "Tiamat22"),
		                },true);
				addChild (bottomContextMenu);
			}


			
		}
		
		/// <summary>
		/// Callback from the panel with the chosen item and count. Chests open a chest dialog and
		/// loot numToUse times; gems open the shop. Both then hide the inventory. Buffs are
		/// activated numToUse times and the dialog stays open.
		/// </summary>
		void OnItemSelected(InventoryItemData item, int numToUse)
		{
			if (item.Type == InventoryItemData.ItemType.Chest)
			{
				Debug.Log("Selected " + item.chestDef.Name+" from inventory");
				var openChestDialog = GameDialogs.Instance.ShowOpenChestDialog(gameController, null);
				for (var i = 0; i < numToUse; i++)
				{
					openChestDialog.OpenLoot(item.chestDef, null, null);
				}
				Hide();
			}
			else if (item.Type == InventoryItemData.ItemType.Gem)
			{
				Debug.Log("Selected gems from inventory");
				GameDialogs.Instance.ShowShopDialog(gameController.ActiveCampaignData, gameController, null);
				Hide();
			}
			else
			{
				Debug.Log("Selected " + item.buffDef.Name + " from inventory");

				// Caps the uses at what is owned; asking for 5 with Amount 3 activates 3 times.
				if (numToUse > item.Amount)
				{
					numToUse = item.Amount;
				}

				for (var i = 0; i < numToUse; i++)
				{
					gameController.UserData.BuffHandler.UserActivateBuff(gameController, item.buffDef.ID);
				}

				// The list the pages are drawn from takes the new count as well.
				int index = inventory.FindIndex(entry => entry.buffDef == item.buffDef);
				// The entry is a struct copy, so its Amount is changed on the copy and then stored
				// back at the same index. The new count is read from buffDef.InventoryAmount after
				// the activations.
				InventoryItemData owned = inventory[index];
				owned.Amount = item.buffDef.InventoryAmount;
				inventory[index] = owned;
			}
		}

		/// <summary>
		/// Removes the event handler added in Show and clears IsOpen before the base hide runs.
		/// </summary>
		public override void Hide(bool instant = false)
		{
			gameController.ActiveCampaignData.EventDispatcher.BuffInventoryChanged -= BuffInventoryChanged;
            InventoryDialog.IsOpen = false;
			base.Hide(instant);
		}

		void OnClosed()
		{
			this.Hide();
		}

		/// <summary>
		/// The label is rewritten after every turn, because the panel's active page has changed.
		/// </summary>
		void TurnPageClicked(bool left)
		{
			if (left)
			{
				panel.TurnPageLeft();
			}
			else
			{
                panel.TurnPageRight();
            }

            UpdatePageText();
		}

		public void UpdatePageText()
		{
			// For example, ActivePage 2 and PageCount 5 give "Page 2/5".
			pageText.SetText("Page " + panel.ActivePage + "/" + panel.PageCount, "Tiamat20");
		}

		public void Show(GameScreen.CrusadersGameController gameController)
		{
			// Stored first because Hide, OnItemSelected and the item tooltips read this
			// controller; the list is cleared so repeated Show calls do not stack entries.
			this.gameController = gameController;
			inventory.Clear();
			UserChestHandler chestHandler = gameController.UserData.ChestHandler;
			// Holds the largest chest ID seen, so rubies and buffs get Orders above every chest.
			int maxIndex = 0;

			//Add non-pack chests that we own
			foreach (KeyValuePair<int, int> kvp in chestHandler.NonPackChestCounts)
			{
				ChestTypeDef chestTypeDef = CrusadersGameDataSet.Instance.GetChestTypeDefByID(kvp.Key);
				InventoryItemData item = new InventoryItemData(InventoryItemData.ItemType.Chest, chestTypeDef, kvp.Value);
				maxIndex = Math.Max(maxIndex, chestTypeDef.ID);
				inventory.Add(item);
			}

			//Add red gems
			if (UserData.Instance.RedRubies > 0)
			{
				// The gem's Order is exactly maxIndex + 1; for example, chest IDs 3 and 7 give
				// chest Orders 3 and 7, so the gem gets 8.
				InventoryItemData item = new InventoryItemData(InventoryItemData.ItemType.Gem, null, UserData.Instance.RedRubies, maxIndex + 1);
				inventory.Add(item);
			}
			//Add buffs
			List<BuffDef> currBuffs = gameController.UserData.BuffHandler.BuffsForInventory;
			// Each buff's Order is maxIndex + 2 plus its ID; with maxIndex 7, a buff with ID 4
			// gets 13, so it sorts after the gem.
			foreach (var buffDef in currBuffs)
			{
				//add some buffer to the orders created by the buffKit ID
				InventoryItemData item = new InventoryItemData(InventoryItemData.ItemType.Buff, buffDef, buffDef.InventoryAmount, maxIndex + 1 + 1);
				inventory.Add(item);
			}

			// Each Show adds one subscription and each Hide removes one.
			gameController.ActiveCampaignData.EventDispatcher.BuffInventoryChanged += BuffInventoryChanged;

			//sort the inventory by the order attached to each inventory item data
			inventory.Sort((InventoryItemData a, InventoryItemData b) =>
			{
				// Sorts ascending by Order; List.Sort is not stable, so entries with equal Orders
				// may land in either order.
				return a.Order.CompareTo(b.Order);
			}
			);

			// The panel is initialised before UpdatePageText, since the label reads the panel's
			// page counts.
			panel.Init(inventory);
			UpdatePageText();
            InventoryDialog.IsOpen = true;

            Layout();
            ShowDialog ();
		}

		/// <summary>
		/// Runs only for buffs flagged WaitForInventoryDecrement, for which InventoryItem skips its
		/// own local decrement. It finds the first matching buff entry and asks the panel for its
		/// box. If that box exists, a count of zero refreshes its page, and any other count only
		/// updates the counter text. When the panel returns no box, nothing is redrawn.
		/// </summary>
		void BuffInventoryChanged(ActiveCampaignData e, BuffDef buffDef)
		{
			if (buffDef.WaitForInventoryDecrement)
			{
				foreach (InventoryItemData item in inventory)
				{
					if (item.Type == InventoryItemData.ItemType.Buff &&
						item.buffDef == buffDef)
					{
						var invItem = panel.GetItemFromData(item);

						if (invItem != null)
						{
							if (buffDef.InventoryAmount == 0)
							{
								panel.RefreshPage(invItem.BoxID);
							}
							else
							{
								invItem.UpdateCounterText(buffDef.InventoryAmount);
							}
						}

						break;
					}
				}
			}
		}

		public void Layout()
		{
			// For example, a title box of 60 and a panel of 400 by 300 give titleHeight 30 + 24 =
			// 54, width 400 + 48 = 448, and height 54 + 30 + 300 + 64 + 16 = 464.
			int titleHeight = (int)(mainBackground.TitleBoxHeight / 2f + InventoryItem.ItemSpacing * 1.5f);
			CurrentWidth = panel.FixedWidth + 3 * InventoryItem.ItemSpacing;
			CurrentHeight = titleHeight + ((int)mainBackground.TitleBoxHeight) / 2 + panel.FixedHeight + InventoryItem.ItemHeight + InventoryItem.ItemSpacing;

			DialogWidth = CurrentWidth;
			DialogHeight = CurrentHeight;

			panel.Layout();
			// Centres the panel horizontally: (448 - 400) / 2 = 24.
			panel.X = (CurrentWidth - panel.FixedWidth)/2;
			panel.Y = titleHeight;
 			
			mainBackground.Layout(CurrentWidth, CurrentHeight);

			// The page row runs from the panel's bottom edge to the background's bottom edge; the
			// buttons and label are centred vertically in it.
			float pageRowY = titleHeight + panel.FixedHeight;
			float pageRowHeight = mainBackground.BackgroundHeight - pageRowY;

			float pageTextOffset = 100f;

			leftPageButton.Y = pageRowY + (pageRowHeight - leftPageButton.Height)/ 2f;
			rightPageButton.Y = pageRowY + (pageRowHeight - rightPageButton.Height) / 2f;
			pageText.Y = pageRowY + (pageRowHeight - pageText.TextHeight) / 2f;

            // The buttons sit 100 units left and right of the dialog's centre, with the label
            // centred between them.
            leftPageButton.X = (CurrentWidth - leftPageButton.Width) / 2f - pageTextOffset;
            rightPageButton.X = (CurrentWidth - rightPageButton.Width) / 2f + pageTextOffset;
            pageText.X = (CurrentWidth - pageText.TextWidth) / 2f;
			
			if(GameSettings.IsConsole)
			{
				// Each bumper prompt is centred over its page button's position; the right bump
				// reuses the left bump's Y.
				leftBump.X = leftPageButton.X + (leftPageButton.Width - leftBump.Width)/2f;
				leftBump.Y = leftPageButton.Y + (leftPageButton.Height - leftBump.Height)/2f;

				rightBump.X = rightPageButton.X + (rightPageButton.Width - rightBump.Width)/2f;
				rightBump.Y = leftBump.Y;
				
				// The context menu spans the dialog width, is 60 tall, and sits just below the
				// background.
				bottomContextMenu.Layout(DialogWidth, 60);
				bottomContextMenu.X = mainBackground.X;
				bottomContextMenu.Y = mainBackground.Y + DialogHeight;
			}
		}
		public override UnityGameEngine.GamePad.IGamepadElement[] GetAllGamepadElements()
		{
			return panel.GetAllGamepadElements();
		}
		public override UnityGameEngine.GamePad.IGamepadElement GetDefaultGamepadElement()
		{
			return panel.GetDefaultGamepadElement();
		}
		public override bool OnGamepadOwnerButton(UnityGameEngine.GamePad.GamepadButton button, UnityGameEngine.GamePad.GamepadButtonMode mode)
		{
			// On a press, B is forwarded to the selected element and then falls through to the
			// base handler. The bumpers are forwarded too, so a selected InventoryItem hides its
			// tooltip; they then turn the page and the press is consumed.
			if(mode==GamepadButtonMode.Down)
			{
				switch(button)
				{
				case GamepadButton.B:
					GamepadManager.Instance.SelectedElement.OnGamepadButton(button,mode);
					break;
				case GamepadButton.LeftBump:
				case GamepadButton.RightBump:
					GamepadManager.Instance.SelectedElement.OnGamepadButton(button,mode);
					TurnPageClicked( button==GamepadButton.LeftBump );
					return true;
				
				}
			}

			return base.OnGamepadOwnerButton(button,mode);
		}
		public override bool OnGamepadOwnerAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
		{
			return base.OnGamepadOwnerAxis (axis, mode, vector);
		}
		protected override void ChangeFocusEvent(IGamepadElementOwner newOwner)
		{
			base.ChangeFocusEvent(newOwner);
			// The bumper prompts are enabled only while this dialog owns gamepad focus.
			bool isThisDialog = object.ReferenceEquals(this,newOwner);
			rightBump.Enabled =
				leftBump.Enabled = (isThisDialog);
		}
	}

	/// <summary>
	/// A value type, so copies taken from the list or from CurrData change independently; that is
	/// why OnItemSelected writes its copy back.
	/// </summary>
	public struct InventoryItemData
	{
		public enum ItemType { Chest, Buff, Gem };
		
		public ItemType Type;

		public ChestTypeDef chestDef;
		public BuffDef buffDef;

		public int Amount;
		public int GraphicID;
		
		public int Order;

		/// <summary>
		/// def is cast according to type: ChestTypeDef for Chest, BuffDef for Buff, and ignored for
		/// Gem. Chests and buffs get Order = orderStart + their ID, while Gem gets orderStart
		/// alone.
		/// </summary>
		public InventoryItemData(ItemType type, object def, int amount, int orderStart = 0)
		{
			this.Type = type;
			chestDef = null;
			buffDef = null;
			Amount = amount;
			GraphicID = 1; //default to the first icon
			Order = 0;

			switch (type)
			{
			case ItemType.Chest:
				chestDef = (ChestTypeDef)def;
				GraphicID = chestDef.InventoryGraphicID;
				Order = orderStart + chestDef.ID;
				break;
			case ItemType.Gem:
				GraphicID = 707;
				Order = orderStart;
				break;
			case ItemType.Buff:
				buffDef = (BuffDef)def;
				GraphicID = buffDef.InventoryGraphic;
				Order = orderStart + buffDef.ID;
				break;
			}
		}

		/// <summary>
		/// The "???" fallback is reached only when Type holds a value outside the three enum
		/// members.
		/// </summary>
		public string Name
		{
			get
			{
				switch (Type)
				{
				case ItemType.Gem:
					return "Gem";
				case ItemType.Chest:
					return chestDef.Name;
				case ItemType.Buff:
					return buffDef.Name;
				}

				return "???";
			}
		}

	}
}
