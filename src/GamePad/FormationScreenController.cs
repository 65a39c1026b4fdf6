/*
 * Runs Formation mode. It builds one pooled GamepadFormationSlot element for each formation slot
 * that is empty or holds a hero of type None, places it at the slot's base position on the
 * character layer and keeps it in slotElements. GenerateElements first returns the old elements to
 * the pool, so every call rebuilds the list from the current formation. Init and Clear switch the
 * active flag that gates updating the formation wheel, and Clear also releases the elements. The
 * hero lookups search only the elements that currently exist.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityGameEngine;
using UnityGameEngine.Display;
using CrusadersGame.GameScreen;
using CrusadersGame.User;
using CrusadersGame.Defs;
using UnityGameEngine.Utilities;
using UnityGameEngine.GamePad;

namespace CrusadersGame.GamePad
{
    public class FormationScreenController : ConsoleScreenController
    {
        /// <summary>
        /// Slot elements are taken from this pool and handed back by ClearElements instead of being
        /// discarded.
        /// </summary>
        ObjectPool<GamepadFormationSlot> slotPool = new ObjectPool<GamepadFormationSlot>();
        List<IGamepadElement> slotElements = new List<IGamepadElement>();
        Drawable characterLayer;
        bool active;

        FormationSelectionWheelHandler wheelHandler;
        public override ConsoleCrusadersGameScreen.ScreenMode Mode
        {
            get { return ConsoleCrusadersGameScreen.ScreenMode.Formation; }
        }
        public override WheelHandler WheelHandler
        {
            get { return wheelHandler; }
        }

        public override IEnumerable<IGamepadElement> ActiveElements
        {
            get { return slotElements; }
        }


        public FormationScreenController(CrusadersGameController controller, Drawable characterLayer)
        {
            this.controller = controller;
            this.characterLayer = characterLayer;
            wheelHandler = new FormationSelectionWheelHandler(controller);
        }

        public override IEnumerable<IGamepadElement> GenerateElements()
        {
            ClearElements();
            foreach (FormationSlot slot in controller.Formation.Slots)
            {
                // A slot gets an element only if it has no hero or its hero's type is
                // HeroType.None.
                if (slot.HasHero == false || slot.GetHero().Type == HeroType.None)
                {
                    GamepadFormationSlot gpSlot = slotPool.GetNextObject();
                    gpSlot.Init(slot);
                    this.characterLayer.addChild(gpSlot);
                    gpSlot.X = slot.SlotBasePosition.x;
                    gpSlot.Y = slot.SlotBasePosition.y;
                    slotElements.Add(gpSlot);
                }
            }

            // The same list instance is returned on every call, so a caller holding it sees it
            // change when elements are regenerated or cleared.
            return slotElements;
        }

        private void ClearElements()
        {
            foreach (GamepadFormationSlot gpSlot in slotElements)
            {
                // Each element is deinitialised, detached from the character layer and pooled
                // before the list is emptied.
                gpSlot.Deinit();
                gpSlot.RemoveFromParent();
                slotPool.ReturnObject(gpSlot);
            }
            slotElements.Clear();
        }

        public override void Init()
        {
            active = true;
        }
        public override void Clear()
        {
            active = false;
            ClearElements();
        }
        public override void Update(float timeElapsed)
        {
            // After Clear, Update does nothing until Init runs again.
            if (active == false) return;

            if (wheelHandler.Active)
            {
                wheelHandler.Update(timeElapsed);
            }
        }

        /// <summary>
        /// Returns the first element whose slot holds this hero, or null. The cast holds because
        /// only GamepadFormationSlot objects are added.
        /// </summary>
        public GamepadFormationSlot GetHeroGamepadSlot(Hero hero)
        {
            foreach(var element in slotElements)
            {
                if(hero == ((GamepadFormationSlot) element).ParentObject.GetHero())
                {
                    return (GamepadFormationSlot) element;
                }
            }

            return null;
        }

        /// <summary>
        /// Every matching element is selected in turn, so with several matches the last one stays
        /// selected.
        /// </summary>
        public void SelectHero(Hero hero)
        {
            foreach (var element in slotElements)
            {
                if (hero == ((GamepadFormationSlot)element).ParentObject.GetHero())
                {
                   GamepadManager.Instance.SelectElement(element);
                }
            }
        }

        public bool HeroInFormation(Hero hero)
        {
            foreach (var element in slotElements)
            {
                if (hero == ((GamepadFormationSlot)element).ParentObject.GetHero())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
