/*
 * Keeps one pad element over each monster that can be hit and each active distraction in the
 * controller's area, while the console screen is in Attack mode. GenerateElements adds elements
 * for newcomers and releases those no longer wanted, keeping existing elements so the selection
 * survives. Update moves monster elements with their monsters and asks the GamepadManager to
 * refresh the owner when the set no longer matches. The elements come from two pools and go back
 * to them on release. The shared elements list is what ActiveElements exposes.
 */
using System.Collections.Generic;
using System.Linq;
using CrusadersGame.GameScreen;
using CrusadersGame.GameScreen.Distractions;
using UnityGameEngine.GamePad;
using UnityGameEngine.GameScreenController.UIElements.GamepadHighlights;
using UnityGameEngine.Utilities;

namespace CrusadersGame.GamePad
{
    /// <summary>Attack mode: the live area's monsters and distractions are what the pad selects; its wheel is the ultimate wheel.</summary>
    public class AttackScreenController : ConsoleScreenController
    {
        private readonly ObjectPool<GamepadDistraction> distractionPool = new ObjectPool<GamepadDistraction>();
        private readonly ObjectPool<GamepadMonster> monsterPool = new ObjectPool<GamepadMonster>();
        /// <summary>
        /// The elements currently on the character layer; every element here is a GamepadMonster or
        /// a GamepadDistraction, as Wanted and Release assume.
        /// </summary>
        private readonly List<IGamepadElement> elements = new List<IGamepadElement>();
        private readonly UltimateWheelHandler wheelHandler;

        public AttackScreenController(CrusadersGameController controller)
        {
            this.controller = controller;
            wheelHandler = new UltimateWheelHandler(controller);
        }

        public override ConsoleCrusadersGameScreen.ScreenMode Mode { get { return ConsoleCrusadersGameScreen.ScreenMode.Attack; } }
        public override WheelHandler WheelHandler { get { return wheelHandler; } }
        public override IEnumerable<IGamepadElement> ActiveElements { get { return elements; } }

        public override void Init()
        {
        }

        public override void Clear()
        {
            // ToList copies the list, because Release removes each element from it.
            foreach (IGamepadElement element in elements.ToList())
            {
                Release(element);
            }
        }

        /// <summary>
        /// In attack mode the monsters' elements follow them, and the pad reads the elements again
        /// once a monster or a distraction came or left.
        /// </summary>
        public override void Update(float timeElapsed)
        {
            var screen = (ConsoleCrusadersGameScreen)controller.GameScreen;
            if (screen.ActiveMode != ConsoleCrusadersGameScreen.ScreenMode.Attack)
            {
                return;
            }
            // Only monster elements follow their monsters. Distraction elements keep the position
            // they were given when added.
            foreach (GamepadMonster element in elements.OfType<GamepadMonster>())
            {
                element.X = element.ParentObject.X;
                element.Y = element.ParentObject.Y;
            }
            // A refresh is asked for when an element is no longer wanted or the counts differ. For
            // example, 3 monsters and 1 distraction give 4 against 4 elements, so nothing happens.
            // A fifth monster makes 5 against 4, which asks for a refresh.
            if (elements.Any(element => !Wanted(element)) || TargetableMonsters().Count() + ActiveDistractions().Count() != elements.Count)
            {
                GamepadManager.Instance.RefreshOwner();
            }
        }

        /// <summary>
        /// A pad element over each monster that can be hit and each active distraction of the live
        /// area; the elements of those still there stay, so the selection stays.
        /// </summary>
        public override IEnumerable<IGamepadElement> GenerateElements()
        {
            // Unwanted elements are released first, so a monster that is gone does not keep a
            // stale element.
            foreach (IGamepadElement element in elements.Where(element => !Wanted(element)).ToList())
            {
                Release(element);
            }
            // Only monsters without an element get a new one; ToList takes the list before Add
            // changes elements.
            foreach (Monster monster in TargetableMonsters().Where(monster => !elements.OfType<GamepadMonster>().Any(element => element.ParentObject == monster)).ToList())
            {
                Add(monsterPool.GetNextObject(), monster, monster.X, monster.Y);
            }
            foreach (Distraction distraction in ActiveDistractions().Where(distraction => !elements.OfType<GamepadDistraction>().Any(element => element.ParentObject == distraction)).ToList())
            {
                Add(distractionPool.GetNextObject(), distraction, distraction.Graphic.X, distraction.Graphic.Y);
            }
            // A copy is returned, so later releases do not change what the caller holds.
            return elements.ToList();
        }

        private IEnumerable<Monster> TargetableMonsters()
        {
            // A monster is targetable only when it is alive, attackable and not transitioning.
            return controller.Area.ActiveMonsters.Where(monster => monster.IsAlive && monster.Attackable && !monster.Transitioning);
        }

        private IEnumerable<Distraction> ActiveDistractions()
        {
            return controller.Area.Distractions.Where(distraction => distraction.Active);
        }

        private bool Wanted(IGamepadElement element)
        {
            GamepadMonster monster = element as GamepadMonster;
            // Anything that is not a monster element is cast to GamepadDistraction and is wanted
            // while its distraction is Active.
            return monster != null ? TargetableMonsters().Contains(monster.ParentObject) : ((GamepadDistraction)element).ParentObject.Active;
        }

        private void Add<T>(GamepadElement<T> element, T parent, float x, float y)
        {
            // Init binds the pooled element to its monster or distraction before it is placed and
            // shown.
            element.Init(parent);
            element.X = x;
            element.Y = y;
            controller.GameScreen.CharacterLayer.addChild(element);
            elements.Add(element);
        }

        /// <summary>Deselected first while it still has its monster or distraction, whose look it changes back.</summary>
        private void Release(IGamepadElement element)
        {
            // Deselection comes before Deinit, while the element still has its parent.
            if (GamepadManager.Instance.SelectedElement == element)
            {
                GamepadManager.Instance.SelectElement(null);
            }
            elements.Remove(element);
            GamepadMonster monster = element as GamepadMonster;
            if (monster != null)
            {
                monster.Deinit();
                monster.RemoveFromParent();
                monsterPool.ReturnObject(monster);
                // A monster element goes back to the monster pool and stops here; everything else
                // is a distraction element.
                return;
            }
            GamepadDistraction distraction = (GamepadDistraction)element;
            distraction.Deinit();
            distraction.RemoveFromParent();
            distractionPool.ReturnObject(distraction);
        }
    }
}
