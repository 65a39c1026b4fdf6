/*
 * Shows one inventory slot: a tinted box button with an icon, a highlight overlay and a count
 * label, bound to an InventoryItemData by Init and emptied by Clear. Mouse enter or down shows a
 * buff tooltip and starts noClickTimer, which blocks the click when it fires; mouse exit or a
 * global mouse up hides the tooltip. A click either confirms one use at once or opens a quantity
 * picker, and ItemSelectConfirmed then reports to the dialog and updates or clears the slot.
 * Gamepad A, the bumpers and the stick drive the same show, hide and click paths.
 */
using System;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.UIComponents;
using UnityGameEngine.Dialogs;
using UnityEngine;
using UnityGameEngine.Core;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.Inventory
{
	public class InventoryItem : Drawable, IGamepadElement
	{
		/// <summary>
		/// These sizes are also read by InventoryDialog.Layout to size the dialog.
		/// </summary>
		public static readonly int IconSize = 57;
		public static readonly int ItemWidth = 64;
		public static readonly int ItemHeight = 64;
		public static readonly int ItemSpacing = 16;

		//This must have the same number of elements as the number of rarity types in Rarity
		static Color[] colors = 
		{
			new Color(0.3f, 0.3f, 0.3f, 1f),
			new Color(0.65f, 0.65f, 0.65f, 1f),
			new Color(0f, 0.624f, 0f, 1f),
			new Color(0.059f, 0.431f, 0.729f, 1f),
			new Color(0.624f, 0f, 1f, 1f),
			new Color(1f, 0.86f, 0f, 1f),
		};

		/// <summary>
		/// BoxID is the index assigned at creation; it is passed back through OnDepleted and used
		/// by the dialog's RefreshPage.
		/// </summary>
		DrawableButton itemBox = new DrawableButton("UI_Inventory_ItemBox", String.Empty);
		public int BoxID { get; internal set; }

		UniformScaledGraphic icon = new UniformScaledGraphic(IconSize, IconSize);
		OutlineText counter = new OutlineText();

		Drawable highlight = new Drawable();

		/// <summary>
		/// The slot's own struct copy; Amount changes made here do not reach the dialog's list.
		/// </summary>
		InventoryItemData currData;

		public bool IsSet
		{
			get;
			internal set;
		}

		public InventoryItemData CurrData
		{
			get
			{
				return currData;
			}
		}

		ToolTipData toolTipData;
		InventoryDialog parentDialog;

		Action<InventoryItemData, int> OnClicked;
		Action<int> OnDepleted;

		/// <summary>
		/// A new slot starts empty, with its box disabled and the default Trash tint.
		/// </summary>
		public InventoryItem(InventoryDialog parentDialog, int ID, Action<int> depleteCallback, Action<InventoryItemData, int> clickCallback)
		{
			this.parentDialog = parentDialog;
			this.OnClicked = clickCallback;
			this.OnDepleted = depleteCallback;
			itemBox.SetWidth(ItemWidth);
			itemBox.SetHeight(ItemHeight);
			this.BoxID = ID;
			this.IsSet = false;
			itemBox.Enabled = false;
			SetBoxColor();
			icon.MouseEnabled = false;
			counter.MouseEnabled = false;


			itemBox.OnClick = OnClick;
			// Both mouse down and mouse enter open the tooltip and re-arm the click window; mouse
			// exit hides it.
			itemBox.background.Events.MouseDown+=ShowToolTipAndWaitForMouseUp;
			itemBox.background.Events.MouseEnter+=ShowToolTipAndWaitForMouseUp;
			itemBox.background.Events.MouseExit+=HideToolTipAndStopMouseUpExit;
			highlight.GetSprite().SetAsBox(IconSize,IconSize,Color.white,Color.white);
			highlight.MouseEnabled = false;
			highlight.Additive=true;
			highlight.Alpha=0;

			addChild(itemBox);
			addChild(icon);
			addChild(highlight);
			addChild(counter);
		}
		void HideToolTipAndStopMouseUpExit(Drawable e)
		{
			// Passes a dummy vector, because the mouse-up handler takes a Vector2.
			HideToolTipAndStopMouseUp(emptyVector);
		}
		private void ShowToolTipAndWaitForMouseUp(Drawable e)
		{
			// Each press or enter makes clicking possible again until the timer calls
			// PreventClick.
			canClick=true;
			noClickTimer.Start(1f,PreventClick);
			ShowToolTip(e);
			// This subscription is removed again in HideToolTipAndStopMouseUp.
			MouseUpdater.Instance.MouseUp+=HideToolTipAndStopMouseUp;
		}
		void PreventClick()
		{
			canClick=false;
		}
		void HideToolTipAndStopMouseUp(Vector2 e)
		{
			HideToolTip(this.itemBox.background);
			MouseUpdater.Instance.MouseUp-=HideToolTipAndStopMouseUp;
		}

		/// <summary>
		/// The highlight appears for any filled slot, but a tooltip is shown only for buffs.
		/// </summary>
		void ShowToolTip(Drawable e)
		{
			if (!IsSet)
			{
				return;
			}
			highlight.Alpha = 0.05f;

			if (currData.Type != InventoryItemData.ItemType.Buff)
			{
				return;
			}

			this.toolTipData.BuildFrom(currData.buffDef, false, false);


			GameDialogs.Instance.ShowColoredToolTip(this.toolTipData, ScreenX, ScreenY, 
			                                        position: ColoredGameToolTip.Position.Above);
		}

		void HideToolTip(Drawable e)
		{
			if (!IsSet)
			{
				return;
			}

			//hide the item's actual tooltip
			highlight.Alpha = 0;

			// Chests return here, while gems still call HideColoredToolTip.
			if (currData.Type == InventoryItemData.ItemType.Chest)
			{
				return;
			}

			GameDialogs.Instance.HideColoredToolTip();
		}
		private static readonly Vector2 emptyVector = new Vector2();

		private bool canClick = true;
		private SimpleTimer noClickTimer = new SimpleTimer();

		private void OnClick()
		{
			if (!IsSet)
			{
				return;
			}
			if(!canClick)
			{
				return ;
			}
			// Buffs without use counts are used once straight away. Other items open the picker at
			// the box centre, converted to global coordinates, and the picker later calls
			// ItemSelectConfirmed.
			if (currData.Type == InventoryItemData.ItemType.Buff && currData.buffDef != null && !currData.buffDef.HasUseCounts)
			{
				ItemSelectConfirmed(1);
			}
			else
			{
				var boxCenter = LocalToGlobal(new VectorD(itemBox.X + (itemBox.Width / 2f), itemBox.Y + (itemBox.Height / 2f)));
				GameDialogs.Instance.ShowInventoryItemSelectDialog(currData, (int) boxCenter.x, (int) boxCenter.y, ItemSelectConfirmed);
			}

		}

		/// <summary>
		/// The dialog callback runs first, then the local count is updated. Buffs flagged
		/// WaitForInventoryDecrement leave the counter to the dialog's BuffInventoryChanged.
		/// Otherwise, Amount 5 with 2 used shows "x3"; using all 5 clears the slot and calls
		/// OnDepleted with BoxID.
		/// </summary>
		void ItemSelectConfirmed(int numToUse)
		{
			if (OnClicked != null)
			{
				OnClicked(currData, numToUse);
			}

			if (currData.Type == InventoryItemData.ItemType.Buff)
			{
				bool waitOnInvChanged = currData.buffDef != null && currData.buffDef.WaitForInventoryDecrement;
				if (!waitOnInvChanged)
				{
					if (currData.Amount - numToUse > 0)
					{
                        currData.Amount -= numToUse;
		                UpdateCounterText(currData.Amount);
					}
					else
					{
						Clear();
						
						if (OnDepleted != null)
						{
							OnDepleted(this.BoxID);
						}
					}
				}
			}
		}

		public void UpdateCounterText(int amt)
		{
			counter.SetText("x" + amt, "Tiamat14");
		}

		public void Init(InventoryItemData data)
		{
			// Created on the first Init, because parentDialog.gameController is only set once the
			// dialog's Show has run.
			if (toolTipData == null)
			{
				toolTipData = new ToolTipData(parentDialog.gameController);
			}

			this.currData = data;

            // Re-adds the icon and counter, because Clear removes them.
            addChild(icon);
            addChild(counter);
      		
			itemBox.Enabled = true;
			icon.SetGraphicByID(data.GraphicID, 1);
			UpdateCounterText(data.Amount);

			this.IsSet = true;

			// Non-buff items get the Common tint; buffs use their rarity, which indexes colors.
			SetBoxColor(data.Type != InventoryItemData.ItemType.Buff ? Rarity.Common : data.buffDef.RarityValue);

			Layout();
		}

		void SetBoxColor(Rarity rarity = Rarity.Trash)
		{
			itemBox.Tint = colors[(int)rarity];
		}
        
		public void Clear()
		{
			if (IsSet)
			{
                removeChild(icon);
                removeChild(counter);
                
                itemBox.Enabled = false;
                SetBoxColor();
				this.IsSet = false;
			}
        }

        void Layout()
		{
			// Centres the icon by its maximum size, and puts the counter in the bottom-right
			// corner, inset 4 and 3.
			icon.X = (itemBox.Width - icon.MaxWidth) / 2f;
			icon.Y = (itemBox.Width - icon.MaxWidth) / 2f;

			highlight.X=icon.X;
			highlight.Y=icon.Y;

			counter.X = (itemBox.Width - counter.TextWidth) - 4;
			counter.Y = (itemBox.Height - counter.TextHeight) - 3;
		}

		#region IGamepadElement implementation
		public bool OnGamepadSelectionChanged (bool wasSelected)
		{
			return false;
		}
		
		/// <summary>
		/// A on press hides the tooltip, clicks, and returns true; B and the bumpers hide the
		/// tooltip on press and show it on release.
		/// </summary>
		public bool OnGamepadButton (GamepadButton button, GamepadButtonMode mode)
		{
			switch(button)
			{
			case GamepadButton.A:
				if(mode==GamepadButtonMode.Down)
				{
					HideToolTip(this);
					OnClick ();
					return true;//prevent the parent's handler from being triggered
				}
				break;
			case GamepadButton.B:
			case GamepadButton.LeftBump:
			case GamepadButton.RightBump:
				if(mode==GamepadButtonMode.Down)
				{
					HideToolTip(this);
				}
				else if(mode==GamepadButtonMode.Up)
				{
					ConsoleShowToolTip(this);
				}
				break;
			}
			
			return false;
		}
		
		public bool OnGamepadAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
		{
			
			// Moving the stick hides the tooltip, and releasing it shows the tooltip for the
			// current slot.
			if(mode==GamepadAxisMode.Release)
			{
				ConsoleShowToolTip(this);
				
			}
			else if(mode==GamepadAxisMode.Press)
			{
				HideToolTip(this);
			}
			return false;
			
		}
		
		/// <summary>
		/// Works like ShowToolTip, but anchors the tooltip at the slot's horizontal centre.
		/// </summary>
		void ConsoleShowToolTip(Drawable e)
		{
			if (!IsSet)
			{
				return;
			}
			highlight.Alpha = 0.05f;

			if (currData.Type != InventoryItemData.ItemType.Buff)
			{
				return;
			}

			this.toolTipData.BuildFrom(currData.buffDef, false, false);
			
			
			GameDialogs.Instance.ShowColoredToolTip(this.toolTipData, (int)(ScreenX + Width/2f), ScreenY, 
			                                        position: ColoredGameToolTip.Position.Above);
		}
		#endregion



	}
}
