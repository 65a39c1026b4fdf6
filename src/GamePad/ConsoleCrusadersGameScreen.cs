/*
 * Drives the main game screen from a gamepad. As the gamepad element owner, it routes input in a
 * fixed priority order: an open selector wheel first, then a hero being dragged, then a picked-up
 * hero card, and last the per-mode mappings. SwitchMode moves between Cards (the bottom card
 * panel), Formation and Attack. It swaps the active ConsoleScreenController, restores the last
 * selected formation slot, closes any open wheel and updates the bottom bar and slot highlights.
 * Init must run after construction so that the game-start event builds the formation elements and
 * enters Cards mode. Holding the right stick left or right starts a one-second timer, advanced in
 * Update, that changes the area.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityGameEngine;
using UnityGameEngine.Utilities;
using UnityGameEngine.Display;
using UnityGameEngine.GamePad;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.UIComponents.BottomBar;
using CrusadersGame.Defs;
using CrusadersGame.Dialogs;

namespace CrusadersGame.GamePad
{

	public class ConsoleCrusadersGameScreen : CrusadersGameScreen, IGamepadElementOwner
    {
        /// <summary>
        /// The slot whose hero is being moved. While it is non-null, the owner button handler acts
        /// only on Y and returns false for every other button.
        /// </summary>
        private FormationSlot currentDragSlot;
        /// <summary>
        /// A formation slot with no real slot def, reinitialised with SlotID -1 by
        /// SetUnsetDragHero. It is used as the drag source when a hero from the card panel is
        /// dropped into the formation. It is created once in Init.
        /// </summary>
        private FormationSlot bottomBarSlot;

        public enum ScreenMode { None, Formation, Attack, Cards }
        /// <summary>
        /// Starts at None, the enum default, until the first SwitchMode sets it.
        /// </summary>
        private ScreenMode activeMode;
        public FormationSlot CurrentDragSlot { get { return currentDragSlot; } }
        public ScreenMode ActiveMode { get { return activeMode; } }

        public enum WheelType { None, Formation, Menu, Ultimate }
        /// <summary>
        /// Any value other than None makes both owner handlers send all input to wheel handling and
        /// consume it.
        /// </summary>
        WheelType activeWheel;

        public ConsoleCrusadersGameScreen(Game parentGame, UnityGameEngine.GameScreenController.ScreenController screenController) : base(parentGame, screenController)
        {
            menuWheelHandler = new MenuWheelHandler(gameController);
            // The formation controller gets characterLayer so that the slot elements it generates
            // are added to that layer.
            formationScreen = new FormationScreenController(gameController, characterLayer);
            attackScreen = new AttackScreenController(gameController);

            gamepadManager = GamepadManager.Instance;
            // The Start button opens the main menu dialog only when that dialog is not already
            // open.
            gamepadManager.StartButtonDefaultBehaviour = () =>
            {
                if (MainMenuDialog.IsOpen == false)
                {
                    GameDialogs.Instance.ShowMainMenuDialog(gameController);
                }
            };
        }

        ConsoleScreenController activeScreenController;
        public ConsoleScreenController ConsoleScreenController { get { return activeScreenController; } }

        FormationScreenController formationScreen;
        AttackScreenController attackScreen;
        MenuWheelHandler menuWheelHandler;
        GamepadManager gamepadManager;

        bool inited;
        /// <summary>
        /// Init can be called more than once: the inited flag keeps the game-start handler from
        /// being subscribed twice, and bottomBarSlot is only built the first time.
        /// </summary>
        public void Init()
        {
            if (inited == false)
            {
                this.gameController.UserData.EventDispatcher.GameStarted += GameStartEvent;
                inited = true;
            }

            if (bottomBarSlot == null)
            {
                bottomBarSlot = new FormationSlot(gameController.Formation, false);
            }   
        }

        void GameStartEvent(CrusadersGame.User.UserData userData)
        {
            // Slot elements must exist before the mode switch, because the switch into Cards looks
            // up the card hero's formation slot to highlight it.
            formationScreen.GenerateElements();
			SwitchMode(ScreenMode.Cards, true);
        }

        /// <summary>
        /// -1 means no formation slot has been remembered yet, so the restore step further down is
        /// skipped.
        /// </summary>
        int lastSelectedSlotID = -1;
        void SwitchMode(ScreenMode newMode, bool refresh = true)
        {
            if (newMode == ScreenMode.None)
            {
                SwitchMode(ScreenMode.Cards, true);
            }

            //remember the last selected slot
            if (activeMode == ScreenMode.Formation)
            {
                if (gamepadManager.HasSelectedElement())
                {
                    GamepadFormationSlot slot = gamepadManager.SelectedElement as GamepadFormationSlot;
                    if (slot != null)
                    {
                        lastSelectedSlotID = slot.ParentObject.SlotID;
                    }
                }
            }

            if(ActiveMode == ScreenMode.Cards)
            {
                // When leaving Cards, remove the selection highlight from the formation slot of
                // the hero shown in the card panel. The slot is re-highlighted at the end if the
                // new mode is Cards again.
                GamepadFormationSlot selectedHeroSlot = formationScreen.GetHeroGamepadSlot(uiController.BottomBar.CardPanel.Hero);
                if(selectedHeroSlot != null)
                {
                    selectedHeroSlot.OnGamepadSelectionChanged(false);
                }
            }
            if(ActiveMode == ScreenMode.Attack)
            {
                // When leaving Attack, the attack controller is told to clear before the
                // controller reference is swapped.
                activeScreenController.Clear();
            }

            activeMode = newMode;
            activeScreenController = formationScreen;

            // Only Formation uses the formation controller. Both Attack and Cards run the attack
            // controller.
            if (newMode == ScreenMode.Formation)
            {
                activeScreenController = formationScreen;
            }
            else
            {
                activeScreenController = attackScreen;
            }
            activeScreenController.Init();


            // refresh is false only in the call from GetAllGamepadElements, which is itself
            // producing the element list for the manager.
            if (refresh)
            {
                gamepadManager.RefreshOwner();   
            }

            //find last selected element
            IGamepadElement elementToPick = null;
            // After a refresh, reselect the formation slot with the remembered SlotID. If several
            // elements match, the last one in the list wins.
            if (activeMode == ScreenMode.Formation && lastSelectedSlotID != -1)
            {
                foreach (var element in formationScreen.ActiveElements)
                {
                    GamepadFormationSlot slot = element as GamepadFormationSlot;
                    if (slot != null)
                    {
                        if (slot.ParentObject.SlotID == lastSelectedSlotID)
                        {
                            elementToPick = slot;
                        }
                    }
                }
            }

            if (elementToPick != null)
            {
                gamepadManager.SelectElement(elementToPick);
            }

            // A mode change always closes the open selector wheel, whichever kind it is.
            if (gamepadManager.IsSelectorWheelActive)
            {
                RemoveWheel(activeWheel);
            }


            if (GameSettings.IsConsole)
            {
                uiController.BottomBar.ModeChanged(activeMode);
            }
			
			// If we're switching to card level up mode, then active slot in the top nav is bottom nav mutated into different card panel
			uiController.BottomBar.CardPanel.CardDisplay.ChangeMode( newMode == ConsoleCrusadersGameScreen.ScreenMode.Cards );

			if (ActiveMode == ScreenMode.Cards) {
				// Highlights the new hero's slot after the card display has changed mode,
				// mirroring the unhighlight step done before the switch.
				GamepadFormationSlot selectedHeroSlot = formationScreen.GetHeroGamepadSlot(uiController.BottomBar.CardPanel.Hero);
				if (selectedHeroSlot != null)
					selectedHeroSlot.OnGamepadSelectionChanged(true);
			}
        }


        /// <summary>
        /// Passing null clears the drag. Otherwise the slot's drag clip is added to UILayer and
        /// placed 20 units above the slot's global target position: a slot target of (300, 200)
        /// puts the clip at (300, 180). The changed event is fired in both cases, including with
        /// null.
        /// </summary>
        public void SetDragHero(FormationSlot slot)
        {
            Debug.Log("Setting the drag hero to slot " + slot);
            this.currentDragSlot = slot;
            if (currentDragSlot != null && currentDragSlot.DragClip != null)
            {
                CurrentDragSlot.ConsoleDragInitiated();
                UILayer.addChild(currentDragSlot.DragClip);
                VectorD slotPos = slot.GetTargetLocationGlobal();
                currentDragSlot.DragClip.X = (float)slotPos.x;
                currentDragSlot.DragClip.Y = (float)slotPos.y - 20;
            }

            gameController.ActiveCampaignData.EventDispatcher.FireConsoleDragHeroChanged(slot);
        }

        public void SetDragFormationSlot(FormationSlot slot)
        {
            // Moves an active drag over another slot and repositions the clip 20 units above it.
            // It does nothing when no drag is active.
            if (currentDragSlot != null)
            {
                CurrentDragSlot.ConsoleMoveDrag(slot);
                VectorD slotPos = slot.GetTargetLocationGlobal();
                currentDragSlot.DragClip.X = (float)slotPos.x;
                currentDragSlot.DragClip.Y = (float)slotPos.y - 20;
            }
        }

        public void StopDragHero()
        {
            // Ends the drag in order: the slot is told first, its clip is detached, the drag is
            // cleared through SetDragHero(null), which fires the changed event, and then the
            // screen returns to Cards.
            CurrentDragSlot.ConsoleStopDragging();
            if (currentDragSlot != null && currentDragSlot.DragClip != null)
            {
                currentDragSlot.DragClip.RemoveFromParent();
            }
            SetDragHero(null);
			SwitchMode( ScreenMode.Cards, true );
        }

        public void SetUnsetDragHero( Hero hero, FormationSlot slot ) {
            // bottomBarSlot is reinitialised on every call with a fresh def and SlotID -1. A null
            // hero only resets it. A hero starts a drag from it and moves that drag straight over
            // the target slot.
            FormationSlotDef def = new FormationSlotDef( null );
            def.SlotID = -1;
            this.bottomBarSlot.InitFormation( def );
            bottomBarSlot.Init( hero );
            
            if ( hero != null ) {
                SetDragHero( this.bottomBarSlot );
                SetDragFormationSlot( slot );
            }
        }


        public override void Update(float timeElapsed)
        {
            // The active controller updates before the base screen, and the area-change timer is
            // advanced afterwards.
            if (activeScreenController != null)
            {
                activeScreenController.Update(timeElapsed);
            }
            base.Update(timeElapsed);

            if (isWaitingForAreaChange)
            {
                // Time is summed over frames while the stick is held. At 60 frames per second,
                // about 60 frames pass before the 1.0-second threshold triggers ChangeArea.
                areaChangeSecsHeld += timeElapsed;
                if (areaChangeSecsHeld >= secondsBeforeAreaChange)
                {
                    ChangeArea();
                }
            }
        }

        #region IGamepadElementOwner
        public IGamepadElement[] GetAllGamepadElements()
        {
            // On the first query, before any mode has been set, the screen enters Cards without a
            // refresh so that the manager is not re-queried from inside its own query.
            if (activeScreenController == null)
            {
                SwitchMode(ScreenMode.Cards, false);
            }
            
            if (activeMode == ScreenMode.Cards)
            {
                return uiController.BottomBar.CardPanel.CardDisplay.GetAllGamepadElements();
            }
            else
            {
                // Outside Cards, the elements are regenerated on every query. For Formation this
                // rebuilds the whole slot element list.
                return this.activeScreenController.GenerateElements().ToArray();
            }
        }
        public IGamepadElement GetDefaultGamepadElement()
        {
            // Formation and Attack provide no default element, so the manager gets null for them.
            if (activeMode == ScreenMode.Cards)
            {
                return uiController.BottomBar.CardPanel.CardDisplay.GetDefaultGamepadElement();
            }
            else
            {
                return null;
            }           
        }
        public bool OnGamepadOwnerButton(GamepadButton button, GamepadButtonMode mode)
        {
            // While a wheel is open, every button is consumed even when the wheel handler ignores
            // it.
            if(activeWheel != WheelType.None)
            {
                WheelButtonHandling(button, mode);
                return true;
            }

            if (CurrentDragSlot != null)
            {
                // During a hero drag, Y drops the hero through OnDragged at the point (20,
                // ScreenHeight), the left end of the bottom edge, and then ends the drag.
                if(button == GamepadButton.Y)
                {
                    Vector2 pos = new Vector2(20, GameSettings.ScreenHeight);
                    if(currentDragSlot.OnDragged != null)
                    {
                        currentDragSlot.OnDragged(currentDragSlot, pos, true);
                    }
                    this.StopDragHero();
                    SwitchMode(ScreenMode.Cards, true);
                        
                    return true;
                }
                else
                {
                    return false;
                }               
            }


			// While a card is picked up, every button is consumed. Only B pressed down drops the
			// card and restores the selection that was saved when it was picked up.
			if(cardPickedUp == true)
			{
				if (mode == GamepadButtonMode.Down && button == GamepadButton.B) {
					if (cardPickedUp == true) {
						uiController.BottomBar.CardPanel.CardDisplay.Drag( false );
                        cardPickedUp = false;
						GamepadManager.Instance.SelectElement( rememberedElement );
					}
				}
				return true;
			}

            if (mode == GamepadButtonMode.Down)
            {
                switch (button)
                {
                    case GamepadButton.LeftBump:
                        break;
                    case GamepadButton.RightBump:
                        break;
                    case GamepadButton.DPadUp:
                    case GamepadButton.DPadDown:
                        // D-pad up raises the level-up amount by one step, and down lowers it by
                        // one step.
                        UIController.BottomBar.ConsoleCycleLevelUpAmount((button == GamepadButton.DPadDown) ? -1 : 1);
                        break;
                    case GamepadButton.DPadLeft:
                    case GamepadButton.DPadRight:
                        DPadDialogHotkey(button);
                        break;
                    case GamepadButton.A:
                        // This casts the selected element to ConsoleHeroCard, so in Cards mode the
                        // selection must be a hero card. A benched hero above level 0 is picked up
                        // as a card. A hero in the formation switches to Formation and starts a
                        // drag from its own slot. A benched level-0 hero falls through and is not
                        // handled.
                        if (activeMode == ScreenMode.Cards)
                        {
                            Hero hero = ((ConsoleHeroCard)GamepadManager.Instance.SelectedElement).Hero;
                            if (hero.Benched && hero.Level > 0)
                            {
                                uiController.BottomBar.CardPanel.CardDisplay.Drag(true);
                                cardPickedUp = true;
                                rememberedElement = GamepadManager.Instance.SelectedElement;
                                return true;
                            }
                            if (!hero.Benched)
                            {
                                SwitchMode(ScreenMode.Formation, true);
                                formationScreen.SelectHero(hero);
                                SetDragHero(hero.Slot);
                                return true;
                            }
                        }
                        break;
                    case GamepadButton.Y:
                        gameController.GooberManager.ActivateAllActiveGoobers();
                        break;
                    case GamepadButton.X:
                        int levelUpAmount = uiController.BottomBar.LevelUpAmount;
                        if(activeMode == ScreenMode.Attack)
                        {
                            // In Attack, amounts below 1 are raised to 1 before buying click
                            // levels: an amount of 0 buys 1 level. In other modes, X levels up the
                            // card shown in the card panel.
                            levelUpAmount = System.Math.Max(1, levelUpAmount);
                            gameController.ActiveCampaignData.BuyClickLevels(levelUpAmount);
                        }
                        else
                        {
                            uiController.BottomBar.CardPanel.CardDisplay.LevelUp();
                        }
                        break;
                }
            }
            else if (mode == GamepadButtonMode.Hold)
            {
                switch (button)
                {
                    case GamepadButton.LeftBump:
                        // The game stays paused while the ultimate wheel is open. It resumes when
                        // LeftBump is released or a wedge is confirmed.
                        if (ActivateWheel(attackScreen.WheelHandler, WheelType.Ultimate))
                        {
                            this.gameController.Pause();
                        }
                        break;
                    case GamepadButton.LeftTrigger:
                        
                        ActivateWheel(formationScreen.WheelHandler, WheelType.Formation);
                        break;
                    case GamepadButton.RightTrigger:
                        ActivateWheel(menuWheelHandler, WheelType.Menu);
                        break;
                }
            }
            // Button-down cases that only break, such as Y, D-pad and X, also return false here.
            return false;
        }

        private void DPadDialogHotkey(GamepadButton button)
        {
            // A hotkey of 0 or less is replaced by a default dialog ID, 10 for left or 5 for
            // right, and saved back to the user options before the menu wheel handler tries to
            // open that dialog.
            bool left = button == GamepadButton.DPadLeft;
            if (left && CrusadersGame.User.UserOptions.LeftDPadHotkey <= 0)
            {
                CrusadersGame.User.UserOptions.LeftDPadHotkey = 10;
            }
            if(!left && CrusadersGame.User.UserOptions.RightDPadHotkey <= 0)
            {
                CrusadersGame.User.UserOptions.RightDPadHotkey = 5;
            }

            int dialogID = left ? CrusadersGame.User.UserOptions.LeftDPadHotkey : CrusadersGame.User.UserOptions.RightDPadHotkey;

            menuWheelHandler.TryOpenDialog(dialogID);
        }



        public bool OnGamepadOwnerAxis(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            // While a wheel is open, axis input only moves the wheel selection. Calling with a
            // zero vector cancels any pending area change and resets its timer.
            if (activeWheel != WheelType.None)
            {
                WheelAxisHandling(axis, mode, vector);
                CheckContinueAreaChange(Vector2.zero);
                return true;
            }

			// While a card is picked up, any left-stick input turns the pick-up into a formation
			// drag. The switch to Formation restores the last selected slot, that slot becomes the
			// drop target, and the selection is put back afterwards. The cast requires the
			// selection to be a formation slot. Other axes are consumed and ignored.
			if(cardPickedUp == true) {
				if ( axis == GamepadAxis.LeftStick ) {
                    cardPickedUp = false;
					Hero hero = uiController.BottomBar.CardPanel.Hero;
					uiController.BottomBar.CardPanel.CardDisplay.Drag( false );
					SwitchMode( ScreenMode.Formation, true );
					rememberedElement = GamepadManager.Instance.SelectedElement;
					FormationSlot slot = ( ( GamepadFormationSlot ) GamepadManager.Instance.SelectedElement ).ParentObject;
					SetUnsetDragHero( hero, slot );
					GamepadManager.Instance.SelectElement( rememberedElement );
				}
				return true;
			}
				
            switch (axis)
            {
                case GamepadAxis.RightStick:
                    if (mode == GamepadAxisMode.Sustain)
                    {
                        // During an area transition, a pending change is cancelled. Otherwise a
                        // new hold starts a change unless one already happened during this hold,
                        // and a continued hold re-checks its direction.
                        if (gameController.Transistioning)
                        {
                            CheckContinueAreaChange(Vector2.zero);
                        }
                        else
                        {
                            if (isWaitingForAreaChange == false && !areaChangedWhileHeld)
                            {
                                StartAreaChange(vector);
                            }
                            else
                            {
                                CheckContinueAreaChange(vector);
                            }
                        }                       
                    }
                    else if (mode == GamepadAxisMode.Release)
                    {
                        // Releasing the stick re-arms area changes and cancels anything pending.
                        areaChangedWhileHeld = false;
                        CheckContinueAreaChange(Vector2.zero);
                    }
                    break;
                case GamepadAxis.LeftStick:
                    if (currentDragSlot == null)
                    {
                        AxisDirection dominantDirection = vector.GetDirectionFromVector();
                        if (mode == GamepadAxisMode.Start)
                        {
                            // Pushing down outside Cards moves the selection. If the manager
                            // leaves the selection unchanged, which happens at the bottom edge,
                            // the screen drops to Cards.
                            if (dominantDirection == AxisDirection.Down && activeMode != ScreenMode.Cards)
                            {
                                IGamepadElement oldSelectedElement = GamepadManager.Instance.SelectedElement;
                                GamepadManager.Instance.Moved(vector);
                                if (oldSelectedElement == GamepadManager.Instance.SelectedElement)
                                {
                                    SwitchMode(ScreenMode.Cards, true);
                                }
                               
                                return true;
                            }

                            // Only a hard up push moves from Cards to Attack. A softer up push
                            // reaches the card-shift code below with direction 0.
                            if (vector.GetHardDirectionFromVector() == AxisDirection.Up && activeMode == ScreenMode.Cards)
                            {
                                SwitchMode(ScreenMode.Attack);
                                return true;
                            }

                            if (activeMode == ScreenMode.Cards)
                            {
                                GamepadFormationSlot selectedHeroSlot = formationScreen.GetHeroGamepadSlot(uiController.BottomBar.CardPanel.Hero);
                                if (selectedHeroSlot != null)
                                {
                                    selectedHeroSlot.OnGamepadSelectionChanged(false);
                                }

                                // Left gives -1 and right gives 1. Any other dominant direction
                                // gives 0, which passes 0 to ShiftCard.
                                int direction = 0;
                                if (dominantDirection == AxisDirection.Left)
                                {
                                    direction = -1;
                                } else if (dominantDirection == AxisDirection.Right)
                                {
                                    direction = 1;
                                }

                                var cardPanel = uiController.BottomBar.CardPanel;
                                // The shifted card becomes the selection and the bottom bar's
                                // hero, and the formation highlight follows it from the old hero
                                // to the new one.
                                var heroCard = cardPanel.CardDisplay.ShiftCard(direction);
                                GamepadManager.Instance.SelectElement(heroCard);
                                UIController.BottomBar.HeroSelected(heroCard.Hero);

                                cardPanel.CardDisplay.ChangeMode(true);
							
                                GamepadFormationSlot nextHeroSlot = formationScreen.GetHeroGamepadSlot(heroCard.Hero);
                                if (nextHeroSlot != null)
                                {
                                    nextHeroSlot.OnGamepadSelectionChanged(true);
                                }
                                return true;
                            }
                        }
                    }
                    break;
            }
            
            return false;
        }

        private enum AreaDirection
        {
            NEXT,
            PREV,
            NONE,
        }

		bool cardPickedUp = false;
		IGamepadElement rememberedElement;

        private float areaChangeSecsHeld = 0;
        private AreaDirection waitingToGo = AreaDirection.NONE;
        private float secondsBeforeAreaChange = 1.0f;
        /// <summary>
        /// This is the fraction of the hold time reached, for example 0.5 after half a second.
        /// After ChangeArea it keeps its last value until a release or a new direction resets the
        /// timer.
        /// </summary>
        public float AreaChangeProgress { get{ return areaChangeSecsHeld / secondsBeforeAreaChange; } }
        /// <summary>
        /// Returns false only when a move to the previous area is pending. NEXT and NONE both give
        /// true.
        /// </summary>
        public bool AreaChangeDirection { get{ if (waitingToGo == AreaDirection.NONE) return true; else return (waitingToGo == AreaDirection.NEXT); } }

        bool isWaitingForAreaChange;
        // Set by an area change and cleared when the stick is released, so one hold changes the area once.
        bool areaChangedWhileHeld;
        private void StartAreaChange(Vector2 vector)
        {
            // This logs the remaining quest count on every rightward push.
            if (vector.x > 0)
            {
                Debug.LogWarning("Quest remaining " + gameController.Area.AreaLevel.QuestRemaining);
            }

            // Left is only allowed above area level 1, and right only once no quests remain. A
            // refused push clears the direction and timer. An allowed push leaves the timer as it
            // is, relying on earlier resets.
            if ((vector.x < 0) && gameController.Area.AreaLevel.Level > 1)
            {
                waitingToGo = AreaDirection.PREV;
            }
            else if ((vector.x > 0) && gameController.Area.AreaLevel.QuestRemaining <= 0)
            {
                waitingToGo = AreaDirection.NEXT;
            }
            else
            {
                waitingToGo = AreaDirection.NONE;
                areaChangeSecsHeld = 0;
            }

            if (waitingToGo != AreaDirection.NONE)
            {
                isWaitingForAreaChange = true;
            }
        }

        private void CheckContinueAreaChange(Vector2 vector)
        {
            // A pending change continues only while the stick keeps pointing its way: PREV needs x
            // < 0 and NEXT needs x > 0. A centred stick cancels it. A push the other way restarts
            // toward that side with the timer at 0, so a pending PREV with x = 0.7 becomes NEXT if
            // no quests remain.
            if (((waitingToGo == AreaDirection.PREV) && vector.x >= 0) ||
                ((waitingToGo == AreaDirection.NEXT) && vector.x <= 0))
            {
                isWaitingForAreaChange = false;

                if (vector.x == 0)
                {
                    waitingToGo = AreaDirection.NONE;
                    areaChangeSecsHeld = 0;
                }
                else
                {
                    StartAreaChange(vector);
                    areaChangeSecsHeld = 0;
                }
            }
        }

        private void ChangeArea()
        {
            isWaitingForAreaChange = false;
            // areaChangedWhileHeld blocks another StartAreaChange until the right stick is
            // released. waitingToGo is left set, so that release resets the timer.
            areaChangedWhileHeld = true;

            switch (waitingToGo)
            {
                case AreaDirection.NEXT:
                    // NEXT turns auto-progress on and jumps to the highest available area, not
                    // just the next one. PREV turns it off and steps back a single area.
                    CrusadersGame.User.UserOptions.AutoProgressManualToggle(true);
                    gameController.SetActiveAreaByID(gameController.ActiveCampaignData.HighestAvailableAreaLevel, true);
                    break;

                case AreaDirection.PREV:
                    CrusadersGame.User.UserOptions.AutoProgressManualToggle(false);
                    gameController.Area.GotoPrevArea(true);
                    break;
            }
        }
        #endregion

        #region Wheels
        /// <summary>
        /// Each wheel closes when its open trigger or bumper is released, or when a selection is
        /// confirmed. RemoveWheel is passed the wheel's own type, so its handler is the one marked
        /// inactive.
        /// </summary>
        private bool WheelButtonHandling(GamepadButton button, GamepadButtonMode mode)
        {
            switch (activeWheel)
            {
                case WheelType.Menu:
                    if(mode == GamepadButtonMode.Up)
                    {
                        switch (button)
                        {
                            case GamepadButton.RightTrigger:
                                RemoveWheel(WheelType.Menu);
                                return true;
                        }
                    }
                    else if (mode == GamepadButtonMode.Down)
                    {
                        switch (button)
                        {
                            case GamepadButton.A:
                                gamepadManager.WheelSelectionConfirmed(button);
                                RemoveWheel(WheelType.Menu);
                                return true;
                            case GamepadButton.DPadLeft:
                            case GamepadButton.DPadRight:
                                // With the menu wheel open, a left or right D-pad press binds the
                                // highlighted wedge's dialog ID to that D-pad side. An ID already
                                // bound to either side is left alone, and after a new binding the
                                // wheel details are refreshed.
                                GamepadSelectorWheelDetails? detailsNullable  = gamepadManager.SelectorWheel.GetSelectedWedgeDetails();
                                if(detailsNullable != null)
                                {
                                    GamepadSelectorWheelDetails details = detailsNullable.Value;
                                    int dialogID = details.ID;
                                    if(CrusadersGame.User.UserOptions.LeftDPadHotkey == dialogID || 
                                        CrusadersGame.User.UserOptions.RightDPadHotkey == dialogID)
                                    {
                                        return true;
                                    }

                                    if (button == GamepadButton.DPadLeft)
                                    {
                                        CrusadersGame.User.UserOptions.LeftDPadHotkey = dialogID;
                                    } else
                                    {
                                        CrusadersGame.User.UserOptions.RightDPadHotkey = dialogID;
                                    }
                                    gamepadManager.RefreshSelectorWheel(menuWheelHandler.GetWheelDetails());
                                }
                                
                                return true;
                        }
                    }
                    break;
                case WheelType.Formation:
                    if(mode == GamepadButtonMode.Up)
                    {
                        switch(button)
                        {
                            case GamepadButton.LeftTrigger:
                                RemoveWheel(WheelType.Formation);
                                return true;
                        }
                    }
                    else if (mode == GamepadButtonMode.Down)
                    {
                        switch (button)
                        {
                            // The formation wheel accepts both A and Y, and the pressed button is
                            // passed on with the confirmation.
                            case GamepadButton.A:
                            case GamepadButton.Y:
                                gamepadManager.WheelSelectionConfirmed(button);
                                RemoveWheel(WheelType.Formation);
                                return true;

                        }
                    }
                    break;
                case WheelType.Ultimate:
                    if(mode == GamepadButtonMode.Up)
                    {
                        switch (button)
                        {
                            case GamepadButton.LeftBump:
                                RemoveWheel(WheelType.Ultimate);
                                // Resuming here and after a confirmed wedge pairs with the pause
                                // taken when the ultimate wheel opened.
                                gameController.Resume();
                                return true;
                        }
                    }
                    else if (mode == GamepadButtonMode.Down)
                    {
                        switch (button)
                        {
                            case GamepadButton.A:
                                gamepadManager.WheelSelectionConfirmed(button);
                                RemoveWheel(WheelType.Ultimate);
                                gameController.Resume();
                                return true;
                        }
                    }
                    break;
            }
            return false; 
        }

        private bool ActivateWheel(WheelHandler wheel, WheelType type)
        {
            // Null details mean the wheel is not shown and false is returned, so the caller's
            // pause for the ultimate wheel is skipped. Otherwise the wheel is centred on the
            // screen using the handler's tint, radius and thickness.
            List<GamepadSelectorWheelDetails> wheelDetails = wheel.GetWheelDetails();
            if(wheelDetails != null)
            {
                Vector2 center = GamepadUtils.GetScreenCenter(GameSettings.ScreenWidth, GameSettings.ScreenHeight);
                gamepadManager.SelectorWheel.WedgeColor = wheel.WheelWedgeTint;
                gamepadManager.AddSelectorWheel(center, wheelDetails, wheel.WheelRadius, wheel.WheelThickness);
                wheel.Active = true;
                activeWheel = type;
                return true;
            }
            return false;
        }

        private void RemoveWheel(WheelType type)
        {
            // The formation and ultimate wheels belong to the formation and attack controllers,
            // whatever the mode that opened them. The menu wheel belongs to the screen.
            WheelHandler wheelHandler = type == WheelType.Formation ? formationScreen.WheelHandler : type == WheelType.Ultimate ? attackScreen.WheelHandler : menuWheelHandler;
            wheelHandler.Active = false;
            // The selector wheel is always removed and activeWheel is set back to None, whatever
            // type is passed.
            gamepadManager.RemoveSelectorWheel();
            activeWheel = WheelType.None;
        }

        private bool WheelAxisHandling(GamepadAxis axis, GamepadAxisMode mode, Vector2 vector)
        {
            switch (axis)
            {
                // Only the left stick changes the wheel selection. Every other axis is left
                // unhandled here.
                case GamepadAxis.LeftStick:
                    if (gamepadManager.IsSelectorWheelActive)
                    {
                        gamepadManager.WheelSelectionChanged(vector);
                        return true;
                    }
                    break;
            }
            return false;
        }
        #endregion
    }
}
