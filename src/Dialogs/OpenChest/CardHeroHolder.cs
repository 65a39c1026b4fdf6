/*
 * Shows a hero portrait cropped to a circle on a holder background, centred on its own origin, and
 * can play a short glow flash. Init looks up the hero and loads its portrait, or reuses the
 * portrait already loaded. Each finished load of the portrait or the background lays the parts out
 * and calls the stored completion action. ShowFlash, FlashFade and FlashDone chain through the
 * tween's OnFinish: the glow fades in, fades out, and is removed.
 */
using System;
using CrusadersGame.Defs;
using CrusadersGame.GameUtils;
using UnityEngine;
using UnityGameEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Utilities;

namespace CrusadersGame.Dialogs.OpenChest
{
    public class CardHeroHolder : Drawable
    {
        private const int HeroMaskLayer = 6;

        HeroDef heroDef;

        private Drawable background = new Drawable("UI_HeroHolder");
        private Drawable mask = new Drawable();
        private Drawable hero = new Drawable();
        private Drawable textField = new Drawable();

        private Action doneLoading;

        Drawable glowHolder = new Drawable();

        Drawable glow = new Drawable("GlowBox_Corner");

        private SimpleTween glowAlphaTween = new SimpleTween();

        public CardHeroHolder()
        {
            MouseChildren = false;

            addChild(background);
            addChild(mask);
            addChild(hero);
            glowHolder.addChild(glow);
            mask.SetGameObjectName("HeroMask");
            mask.SetMask(HeroMaskLayer);
            hero.SetMaskedBy(mask, DrawableProperties.Masked.MaskType.Mask);
            hero.OnGraphicLoaded += DrawableDoneLoading;
            background.OnGraphicLoaded += DrawableDoneLoading;
            // The mask is a drawn circle, so the hero portrait shows only inside it.
            CircleDrawer.DrawCircle(mask, 27, 27, 360);
        }

        public float BackgroundWidth { get { return background.Width; } }

        /// <summary>
        /// Runs after the portrait or the background finishes loading, and directly from Init when
        /// the portrait is reused, so the completion action runs once per such event. The argument
        /// is not read.
        /// </summary>
        private void DrawableDoneLoading(Drawable d)
        {
            Layout(-1, -1);
            if (doneLoading != null)
            {
                doneLoading();
            }
        }

        public void Init(int heroID, Action doneLoading = null)
        {
            this.doneLoading = doneLoading;
            if (textField.Parent != null)
            {
                textField.Parent.removeChild(textField);
            }

            heroDef = CrusadersGameDataSet.Instance.GetHeroDefByID(heroID);
            //Check to see if hero is alredy loaded
            if (hero.Graphic != null && hero.Graphic.ID == heroDef.PortraitGraphic)
            {
                DrawableDoneLoading(null);
            }
            else {
                hero.LoadFromGraphicID(heroDef.PortraitGraphic);
            }
            textField.Rotation = 0;
        }

        /// <summary>
        /// Centres the background on the origin and sets the click area to match it: a 100 by 120
        /// background sits at (-50, -60) and the mask centre is (0, 0). The hero is drawn at half
        /// scale and shifted by half its PortraitCenterOffset, so an offset of (80, 60) puts it at
        /// (-40, -30) and that point of the portrait lands on the mask centre.
        /// </summary>
        public void Layout(int width, int height)
        {
            AdditionalMouseRect = new Rect(-background.Width / 2, -background.Height / 2, background.Width, background.Height);
            background.X = -background.Width / 2;
            background.Y = -background.Height / 2;

            glow.X = -glow.Width / 2;
            glow.Y = -glow.Height / 2;

            mask.X = background.X + background.Width / 2;
            mask.Y = background.Y + background.Height / 2;

            hero.ScaleX = 0.5f;
            hero.ScaleY = 0.5f;
            hero.X = mask.X - hero.ScaleX * heroDef.PortraitCenterOffset.x;
            hero.Y = mask.Y - hero.ScaleY * heroDef.PortraitCenterOffset.y;
        }

        /// <summary>
        /// Adds the glow holder at 1.5 times size and fades it from 0 to 1 over 0.1; OnFinish then
        /// starts FlashFade.
        /// </summary>
        public void ShowFlash()
        {
            addChild(glowHolder);
            glowHolder.ScaleX = glowHolder.ScaleY = 1.5f;
            glowHolder.Alpha = 0;
            glowAlphaTween.Init((float a) => { glowHolder.Alpha = a; }, SimpleTween.QuadEaseIn, glowHolder.Alpha, 1f, .1f, false);
            glowAlphaTween.OnFinish = () => { FlashFade(); };
        }

        /// <summary>
        /// Fades from the current alpha back to 0 over 0.1, after which FlashDone removes the glow
        /// holder.
        /// </summary>
        public void FlashFade()
        {
            glowAlphaTween.Init((float a) => { glowHolder.Alpha = a; }, SimpleTween.QuadEaseIn, glowHolder.Alpha, 0, .1f, false);
            glowAlphaTween.OnFinish = () => { FlashDone(); };
        }

        public void FlashDone()
        {
            removeChild(glowHolder);
        }
    }
}
