using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Utilities;
using UnityEngine;
using UnityGameEngine.Display;
using UnityGameEngine.Localization;
using UnityGameEngine.MenuUI;
using UnityGameEngine.Networking;
using UnityGameEngine.Platforms;
using UnityGameEngine.Project;
using UnityGameEngine.Utilities;
using CrusadersGame.Combat;
using CrusadersGame.Defs;
using Object = UnityEngine.Object;

namespace CrusadersGame.GameScreen
{
  /// <summary>
  /// Used to display a Monster health bar over the head of Enemy MiniUnits and also a status bar for a boss Raid Monster
  /// </summary>
    public class MonsterHealthBar : Drawable
    {
        #region led Pool Objects
        /// <summary>
        /// Holds the wrapper class that controls the display and swapping of Sprites used for the InnerBar
        /// </summary>
        private class InnerPercentClip : Drawable
        {
            public struct GraphicInfo
            {
              public GraphicDef GraphicDef;
              public int TextureId;
              public Rect UVRect;
              public Rect PixelRect;
            }
            /// <summary>
            /// This cache is static, so it is shared by every health bar. Each graphic name is
            /// looked up in GraphicFactory only once for the life of the process.
            /// </summary>
            private static Dictionary<string, GraphicInfo> loadedGraphics = new Dictionary<string, GraphicInfo>();
            private GraphicInfo graphicInfo;
            private Drawable innerBarLeft = new Drawable();
            private Drawable innerBarMid = new Drawable();
            private Drawable innerBarRight = new Drawable();

            /// <summary>
            /// Don't create a new Display Object if we don't have to
            /// </summary>
            public InnerPercentClip(string graphicName)
            {
                BarGraphicName = graphicName;
                if(!loadedGraphics.ContainsKey(graphicName))
                {
                  GraphicInfo info = new GraphicInfo();
                  info.GraphicDef = GraphicFactory.Instance.GetGraphicDefByName(graphicName);
                  // When a graphic has no usable first frame, a placeholder entry is cached
                  // instead. UpdateBar checks the same condition, so nothing is drawn for that
                  // graphic.
                  if (info.GraphicDef != null && info.GraphicDef.Sequences.Count > 0 && info.GraphicDef.Sequences[0].Length > 0)
                  {
                    info.TextureId = info.GraphicDef.Sequences[0].TextureIDs[0];
                    info.UVRect = info.GraphicDef.Sequences[0].Rects[0];
                    info.PixelRect = info.GraphicDef.Sequences[0].PixelRects[0];
                  }
                  else
                  {
                    //Create a default value of the appropriate size.
                    info.TextureId = 1;
                    info.UVRect = new Rect(0, 0, 0.1f, 0.1f);
                    info.PixelRect = new Rect(0, 0, 100, 100);
                  }
                  loadedGraphics[graphicName] = info;
                }
                graphicInfo = loadedGraphics[graphicName];
                addChild(innerBarLeft);
                addChild(innerBarMid);
                addChild(innerBarRight);
            }

            public string BarGraphicName { get; private set; }
          public GraphicInfo BarGraphicInfo
          {
            get { return graphicInfo; }
          }

            /// <summary>
            /// Update the display based on a width
            /// </summary>
            public void UpdateBar(float innerBarFullWidth, float xVal, float endWidth)
            {
              if (graphicInfo.GraphicDef != null && graphicInfo.GraphicDef.Sequences.Count > 0 && graphicInfo.GraphicDef.Sequences[0].Length > 0)
              {
                if (xVal > 0)
                {
                  innerBarLeft.Visible = true;
                  // The left cap is drawn from the left end of the texture and is never wider than
                  // endWidth. Its UV width is scaled from pixels, so a partly filled cap is
                  // cropped instead of squashed.
                  float leftSize = Mathf.Min(xVal, endWidth);

                  Rect leftRect = new Rect(graphicInfo.UVRect.xMin, graphicInfo.UVRect.yMin, graphicInfo.UVRect.width * leftSize / graphicInfo.PixelRect.width,
                      graphicInfo.UVRect.height);
                  innerBarLeft.GetSprite().SetSimpleBox(new Rect(0, 0, leftSize, graphicInfo.PixelRect.height),
                      graphicInfo.TextureId, leftRect);
                }
                else
                {
                  innerBarLeft.Visible = false;
                }
                if (xVal > endWidth)
                {
                  // The middle piece stretches the centre 20% of the texture, from 0.4 to 0.6 of
                  // the UV width. This lets it grow to any length without smearing the rounded
                  // ends.
                  Rect midRect = new Rect(graphicInfo.UVRect.xMin + graphicInfo.UVRect.width * 0.4f, graphicInfo.UVRect.yMin, graphicInfo.UVRect.width * 0.2f,
                      graphicInfo.UVRect.height);
                  // The middle width is capped at the full width minus both ends, so it never runs
                  // into the right cap's space.
                  innerBarMid.GetSprite().SetSimpleBox(new Rect(endWidth, 0, Mathf.Min(xVal - endWidth, innerBarFullWidth - endWidth * 2), graphicInfo.PixelRect.height),
                      graphicInfo.TextureId, midRect);
                  innerBarMid.Visible = true;
                }
                else
                {
                  innerBarMid.Visible = false;
                }
                if (xVal > innerBarFullWidth - endWidth)
                {
                  float rightSize = xVal - (innerBarFullWidth - endWidth);
                  float uvRightWidth = graphicInfo.UVRect.width * rightSize / graphicInfo.PixelRect.width;
                  float uvEndWidth = graphicInfo.UVRect.width * endWidth / graphicInfo.PixelRect.width;
                  // The right cap grows from the start of the texture's last endWidth pixels. This
                  // keeps the rounded edge aligned once the fill reaches the far end.
                  Rect rightRect = new Rect(graphicInfo.UVRect.xMax - uvEndWidth, graphicInfo.UVRect.yMin, uvRightWidth, graphicInfo.UVRect.height);
                  innerBarRight.GetSprite().SetSimpleBox(new Rect(innerBarFullWidth - endWidth, 0, rightSize, graphicInfo.PixelRect.height),
                      graphicInfo.TextureId, rightRect);
                  innerBarRight.Visible = true;
                }
                else
                {
                  innerBarRight.Visible = false;
                }
              }
            }
        }
        #endregion

        #region Inner Classes

        /// <summary>
        /// Holds the Graphics used for a Inner Layer (2 different bar layers - a normal and a light one, one is a bit bigger than the other)
        /// </summary>
        public class InnerBarPair<T>
        {
            public T Bar;
            public T LightBar;
        }

        public class InnerBarGraphics : InnerBarPair<string>
        {
        }

        private enum BarType
        {
            Bar = 0,
            LightBar = 1
        }

        /// <summary>
        /// Holds Wrapper objects used for a Inner Layer (2 different bar layers - a normal and a light one, one is a bit bigger than the other)
        /// </summary>
        private class InnerBar : InnerBarPair<InnerPercentClip>
        {
            public InnerBar(MonsterHealthBar parentBar, string barGraphicName, string lightBarGraphicName)
            {
                this.parentBar = parentBar;
                Bar = GetBar(barGraphicName);
                LightBar = GetBar(lightBarGraphicName);
            }

            public float GetChunkSepPosition(int chunk)
            {
              if (chunk == 0)
              {
                return 0;
              }
              if (chunk >= numChunks)
              {
                return parentBar.InnerBarFullWidth;
              }
                // A separator is centred on the gap before the chunk, so it sits half its width to
                // the left of the chunk's XStart. Chunk 0 maps to the left edge, and any index at
                // or past the count maps to the full inner width.
                return chunks[chunk].XStart - (parentBar.chunkSeparator.Width) * 0.5f;
            }

            public int GetHealthChunk(double health)
            {
                for (int a = 0; a < chunks.Count; a++)
                {
                    if (health <= chunks[a].HealthEnd)
                    {
                        return a;
                    }
                }
                // This is reached only when health is above the last HealthEnd. Callers clamp that
                // case before it gets here, so the last chunk is returned.
                return numChunks - 1;
            }

            public float GetXValue(double health)
            {
                if (health >= HealthStart + HealthAmount)
                {
                    return parentBar.InnerBarFullWidth;
                }
                if (health < HealthStart)
                {
                    return 0;
                }
                int chunkIndex = GetHealthChunk(health);
                // This interpolates from where the chunk starts: the layer's HealthStart for the
                // first chunk, the previous chunk's HealthEnd for the others.
                double startHealth = chunkIndex > 0 ? chunks[chunkIndex - 1].HealthEnd : HealthStart;
                float val = (float)((health - startHealth) / (chunks[chunkIndex].HealthEnd - startHealth));
                return chunks[chunkIndex].XEnd * val + chunks[chunkIndex].XStart * (1 - val);
            }

            public int Index { get; private set; }

            public double HealthStart { get; private set; }

            public double HealthAmount { get; private set; }

            public int NumChunks
            {
                get { return numChunks; }
            }

            public void SetBarDetails(int index, double healthStart, double healthAmount, int numChunks)
            {
                Index = index;
                // The field keeps the requested count, while the local below may be forced to 1
                // when chunks are off. This means NumChunks can report more chunks than the chunks
                // list holds.
                this.numChunks = numChunks;
                HealthStart = healthStart;
                HealthAmount = healthAmount;
                chunks.Clear();
                if (!parentBar.withChunks)
                {
                    numChunks = 1;
                }

                float endWidth = parentBar.endWidth;
                float innerBarFullWidth = parentBar.InnerBarFullWidth;
                float chunkSepWidth = parentBar.chunkSeparator.Width;
                if (numChunks == 1)
                {
                    //1 chunk doesn't need any chunk sizes
                    chunks.Add(new HealthChunk() { HealthEnd = healthStart + healthAmount, XStart = 0, XEnd = innerBarFullWidth });
                }else if (numChunks == 2)
                {
                  //2 chunks needs the ends and a spacer
                  chunks.Add(new HealthChunk()
                  {
                    HealthEnd = healthStart + healthAmount * 0.5, XStart = 0, XEnd = innerBarFullWidth * 0.5f - parentBar.chunkSeparator.Width * 0.5f
                  });
                  chunks.Add(new HealthChunk()
                  {
                    HealthEnd = healthStart + healthAmount, XStart = innerBarFullWidth * 0.5f + chunkSepWidth * 0.5f, XEnd = innerBarFullWidth
                  });
                }
                else
                {
                    //Anything larger needs each middle chunk to be the same width, with the ends being a bit bigger
                    double useHealth = healthAmount / numChunks;
                    // The middle span is the width minus both ends, plus one separator width,
                    // because each end cap overlaps half a separator. Example: a 100 px inner bar,
                    // 20 px ends and a 2 px separator give restWidth 62 and padStart 19.
                    float restWidth = innerBarFullWidth - endWidth * 2 + chunkSepWidth; //ends overlap the separator
                    float padStart = (innerBarFullWidth - restWidth) * 0.5f;
                    // Every middle chunk gets the same width, and there is one separator between
                    // each pair of chunks. This branch only runs with 3 or more chunks, so
                    // numChunks - 2 is never zero here. Example: restWidth 62, 4 chunks and a 2 px
                    // separator give (62 - 6) / 2 = 28 px each.
                    float midWidth = (restWidth - chunkSepWidth * (numChunks - 1)) / (numChunks - 2);
                    for (int a = 0; a < numChunks; a++)
                    {
                        float xStart = 0;
                        float xEnd = innerBarFullWidth;
                        if (a != 0)
                        {
                            xStart = padStart + (a - 1) * midWidth + a * chunkSepWidth;
                        }
                        if (a != numChunks - 1)
                        {
                            xEnd = padStart + a * midWidth + a * chunkSepWidth;
                        }
                        // Health is split evenly across the chunks even though the end chunks are
                        // wider in pixels. Example: 100 health over 4 chunks starting at 0 gives
                        // HealthEnd values of 25, 50, 75 and 100.
                        chunks.Add(new HealthChunk() { HealthEnd = useHealth * (a + 1) + healthStart, XStart = xStart, XEnd = xEnd });
                    }
                }
            }
            private struct HealthChunk
            {
                public double HealthEnd;
                public float XStart;
                public float XEnd;
            }
            private int numChunks;
            private List<HealthChunk> chunks = new List<HealthChunk>();
            private MonsterHealthBar parentBar;
        }
        #endregion

        #region External Variables

        /// <summary>
        /// The default width of the bar if no specific width is defined
        /// </summary>
        public static readonly float DefaultBarWidth = 96.0f;
        public float InnerBarPaddingX = 5;
        public float InnerBarPaddingY = 3;
        #endregion

        #region Functions

        /// <summary>
        /// Creates the Default HealthBar with just the outerBar
        /// </summary>
        public MonsterHealthBar(string outerBarClip = "HealthBarBG")
        {
            outerBar.LoadFromGraphicName(outerBarClip);
            outerBar.NineRect = DefaultNineRect;
            addChild(outerBar);
            addChild(innerBarHolder);
            addChild(monsterNameShadow);
            addChild(monsterName);
        }

      /// <summary>
      /// Object Pool that holds either Red or Yellow Bars
      /// </summary>
      private static Dictionary<string, ObjectPool<InnerPercentClip, string>> barPools = new Dictionary<string, ObjectPool<InnerPercentClip, string>>();
        /// <summary>
        /// Get a bar out of the pool
        /// </summary>
        /// <param name="graphicName">Which graphic the bar uses</param>
        private static InnerPercentClip GetBar(string graphicName)
        {
          if (!barPools.ContainsKey(graphicName))
          {
            barPools.Add(graphicName, new ObjectPool<InnerPercentClip, string>());
          }
            return barPools[graphicName].GetNextObject(graphicName);
        }

        /// <summary>
        /// Return a bar back to the pool
        /// </summary>
        private static void ReturnBar(InnerPercentClip bar)
        {
            bar.RemoveFromParent();
            if(barPools.ContainsKey(bar.BarGraphicName))
            {
              barPools[bar.BarGraphicName].ReturnObject(bar);
            }
        }


        //This is a virtual amoutn of health in which we bring down our Real Health value to
        private double currentDisplayHealth;

        //What health layer bars are we tweening
        private int currentTweenBarIndex;

        //How long in seconds should it take to Tween from full to empty on this bar
        private double allHealthTweensTime;

        //allows us to add a quick debug string if we want
        private Drawable debug;

        public int GetBarIndex(double useHealth)
        {
            //get the bar that has the right amount of health to correspond
            for (int a = 0; a < innerBars.Count; a++)
            {
                if (useHealth <= innerBars[a].HealthStart + innerBars[a].HealthAmount)
                {
                    return a;
                }
            }
            return innerBars.Count - 1;
        }

        public double Health
        {
            get { return health; }
        }

        public void AddDebug(string debugStr)
        {
            if (debug == null)
            {
                debug = new Drawable();
            }
            addChild(debug);
            debug.SetText(debugStr, "Verdana12", "left");
            debug.Y = 40;
        }

        /// <summary>
        /// Removes the bar from the parent, Hiding it
        /// </summary>
        public void Hide()
        {
            removeChild(outerBar);
            removeChild(innerBarHolder);
            removeChild(overLayer);
            // The display value snaps to the real health, so the next tween starts from what is
            // actually left.
            currentDisplayHealth = health; //remove any remaining health left over in either filled or unfilled display
            healthTween.Stop();
        }

        public float BarWidth
        {
          get{ return barWidth;}
        }

        public float BarHeight
        {
          get{ return outerBar.Height; }
        }
      /// <summary>
        /// Bar currently visible
        /// </summary>
        public bool IsBarShowing
        {
            get { return outerBar.HasParent; }
        }

      public struct ChunkSeparator
      {
        public string ClipName;
        public float Width;
        public float MinSize;
      }
      public class ChunkInfo
      {
        public ChunkSeparator Separator;
        public int? NumChunks;
        public string OverlayClip;
      }
        /// <summary>
        /// Call this once to initalize the bar with a unit.
        /// </summary>
        /// <param name="numBars">How many layers of Health to be running.  The Server config controls this number.  A value of 3 means the player has to do 3x damage to show a health bar with one chunk of health left.</param>
        public void Init(MonsterDef monsterDef, double health, float? barWidth = null, ChunkInfo chunkInfo = null, int numBars = 1, InnerBarGraphics overrideBar = null)
        {
            if (overlayFadeTween != null)
            {
                overlayFadeTween.Stop();
                overlayFadeTween = null;
            }
            lastOverlayChunk = -1;
            ClearCurrentChunkOverlay();
            this.monsterDef = monsterDef;
            // Only as many layers as BarLayers defines can be shown. Any higher server value is
            // silently limited to that count.
            numBars = Math.Min(numBars, BarLayers.Length);
            // When an override graphic is in play, either before or now, every pooled layer is
            // returned. This way no layer keeps the wrong graphic.
            bool overrideBarInUse = this.overrideBar != null || overrideBar != null;
            this.overrideBar = overrideBar;
            this.chunkInfo = chunkInfo;
            if (chunkInfo == null)
            {
                numTotalChunks = 1;
                withChunks = false;
            }
            else
            {
                withChunks = true;
                // If no chunk count is given, each point of starting health becomes one chunk. The
                // count is the health cast to an int.
                numTotalChunks = chunkInfo.NumChunks.GetValueOrDefault((int)health);
                chunkSeparator = chunkInfo.Separator;
            }
            maxHealth = health;
            RemoveChunkLines();

            this.barWidth = barWidth ?? DefaultBarWidth;
            endWidth = 8;
            if (withChunks)
            {
                // Each bar layer gets numTotalChunks / numBars chunks, and the end caps are the
                // bar width divided by that count, but never under 8 px. Example: a 96 px bar with
                // 12 chunks over 3 bars gives 4 chunks per bar and 24 px ends.
                endWidth = (float)Math.Max(8, this.barWidth / ((double)numTotalChunks / numBars));

                // This widens the bar so the middle chunks fit, each needing at least MinSize plus
                // one separator. It runs twice because a wider bar changes endWidth, and a bigger
                // endWidth can then need a wider bar again.
                this.barWidth = Math.Max(this.barWidth, endWidth * 2 + (chunkSeparator.MinSize + chunkSeparator.Width) * ((float)numTotalChunks / numBars - 2));
                endWidth = Math.Max(8, this.barWidth / ((float)numTotalChunks / numBars));
                this.barWidth = Math.Max(this.barWidth, endWidth * 2 + (chunkSeparator.MinSize + chunkSeparator.Width) * ((float)numTotalChunks / numBars - 2));
            }
            while (innerBars.Count > numBars || overrideBarInUse && innerBars.Count > 0)
            {
                InnerBar bar = innerBars.Last();
                innerBars.RemoveAt(innerBars.Count - 1);
                ReturnBar(bar.Bar);
                ReturnBar(bar.LightBar);
            }
            while (innerBars.Count < numBars)
            {
                int index = innerBars.Count;
                InnerBarGraphics barInfo = overrideBar != null ? overrideBar : BarLayers[index];
                InnerBar newBar = new InnerBar(this, barInfo.Bar, barInfo.LightBar);
                innerBars.Add(newBar);

                // The light bar is added first so that it draws underneath the normal bar. Its
                // trailing fill then shows only past the bar's current health.
                innerBarHolder.addChild(newBar.LightBar);
                innerBarHolder.addChild(newBar.Bar);
            }

            int numChunkPerBar = 1;
            if (withChunks)
            {
                numChunkPerBar = (int)Math.Floor((double)numTotalChunks / numBars);
            }
            double curHealth = 0;
            for (int a = 0; a < innerBars.Count; a++)
            {
                double useHealth = maxHealth / numBars;
                int numChunks = 1;
                if (withChunks)
                {
                    // The last layer takes whatever chunks are left from the floor division.
                    // Example: 10 chunks over 3 bars gives 3, 3 and 4.
                    numChunks = a < innerBars.Count - 1 ? numChunkPerBar : numTotalChunks - numChunkPerBar * (numBars - 1);
                    double useHealthPerChunk = maxHealth / numTotalChunks;
                    useHealth = numChunks * useHealthPerChunk;
                }
                innerBars[a].SetBarDetails(a, curHealth, useHealth, numChunks);
                curHealth += useHealth;
            }
            healthTween.Stop();

            string unitName = monsterDef == null ? string.Empty : monsterDef.Name + " Lvl " + monsterDef.Level;
            monsterName.SetText(unitName, "Tiamat14");
            monsterNameShadow.SetText(unitName, "Tiamat14");
            if (GameSettings.IsConsole)
            {
              monsterName.SetText(monsterName.GetText(), "Tiamat18");
              monsterNameShadow.SetText(monsterNameShadow.GetText(), "Tiamat18");
            }
            monsterNameShadow.Tint = Color.black;
            monsterName.X = (this.barWidth - monsterName.TextWidth) / 2;
            monsterName.Y = -monsterName.TextHeight;
            monsterNameShadow.X = monsterName.X + 1;
            monsterNameShadow.Y = monsterName.Y + 1;

            // This sets the health instantly so the display value matches, and then hides the bar
            // until something calls Show or SetHealth.
            SetHealth(health, false);
            Hide();
        }

        private void RemoveChunkLines()
        {
          while (chunkLines.Count > 0)
          {
            Drawable drawable = chunkLines.Last();
            chunkLines.RemoveAt(chunkLines.Count - 1);
            drawable.RemoveFromParent();
            if(chunkLinePool.ContainsKey(drawable.GraphicName))
            {
              chunkLinePool[drawable.GraphicName].ReturnObject(drawable);
            }
          }
        }

        public void Show()
        {
            addChild(outerBar);
            addChild(innerBarHolder);
            addChild(overLayer);
        }

        private static float GetChunkXInternal(int health, int maxHealth, int numChunks, float innerBarFullWidth, float endWidth)
        {
          if (health <= 0)
          {
            return 0;
          }
          if (health == maxHealth)
          {
            return innerBarFullWidth;
          }
          // With a maximum of 2, the single middle point is the centre of the bar, because the
          // middle-width formula would divide by zero.
          if (maxHealth == 2 && health == 1)
          {
            return innerBarFullWidth * 0.5f;
          }
          float midWidth = (innerBarFullWidth - endWidth * 2f) / (maxHealth - 2);
          float midPoint = (health - 1);
          return endWidth + midPoint * midWidth;
        }
        private float InnerBarFullWidth
        {
          get{ return barWidth - InnerBarPaddingX * 2; }
        }
      /// <summary>
    /// Sets the displayed health of the health bar.
    /// </summary>
    public void SetHealth(double health, bool tween)
        {
            health = Math.Max(0,health);

            // Healing is never tweened. The bar jumps straight up to the new value.
            if (health > currentDisplayHealth)
            {
                tween = false;
            }
            Show();
            innerBarHolder.X = InnerBarPaddingX;
            innerBarHolder.Y = InnerBarPaddingY;
            outerBar.Width = barWidth;
            this.health = health;
            healthTween.Stop();
            if (tween)
            {
                //tween from current health value to new health value at a speed depending on how fast the tween is
                double healthDiff = Math.Abs(health - currentDisplayHealth) / maxHealth;
                // When a hit kills the unit from more than half health, the tween starts from the
                // first layer's full amount. This keeps a lethal blow to a short drain instead of
                // a full one.
                if (health <= 0 && healthDiff > 0.5)
                {
                    //cap the amount of tween that will happen on the very first tweenHealth value.  We want a quick tween, not a full one
                    currentTweenBarIndex = 0;
                    currentDisplayHealth = innerBars[0].HealthAmount;

                    //recalculate healthDiff
                    healthDiff = Math.Abs(health - currentDisplayHealth) / maxHealth;
                }

                // The tween takes 0.2 s plus 0.2 s for each full bar of health lost. A lethal hit
                // is capped at 0.13 s.
                allHealthTweensTime = healthDiff * 0.2 + 0.2;
                if (health <= 0)
                {
                    allHealthTweensTime = Math.Min(allHealthTweensTime, 0.13);
                }
                //work out where to start tweening from (which bar do we start from)
                DoNextBarTween(GetBarIndex(currentDisplayHealth));

                if (innerBars[currentTweenBarIndex].GetHealthChunk(health) != lastOverlayChunk)
                {
                    ClearCurrentChunkOverlay();
                }

            }
            else
            {
                //make it instant
                currentTweenBarIndex = GetBarIndex(health);
                UpdateDisplayHealth(health);
                UpdateBars(BarType.Bar, health);
                AddCurrentChunkOverlay();
            }
            UpdateChunks();
        }

        private void DoNextBarTween(int currentTweenBarIndex)
        {
            this.currentTweenBarIndex = currentTweenBarIndex;
            UpdateBars(BarType.Bar, health);
            DoNextBarTweenInternal();
        }

        private void DoNextBarTween()
        {
            currentTweenBarIndex--;
            // Resetting the chunk tracker here means the next overlay is added without a fade.
            lastOverlayChunk = -1; //This doesn't allow the fade tween to occur.
            UpdateBars(BarType.Bar, health);
            DoNextBarTweenInternal();
        }

        /// <summary>
        /// If this bar's health is smaller than the current health, tween to full and go to the next bar
        /// </summary>
        private void DoNextBarTweenInternal()
        {
            double barStartValue = innerBars[currentTweenBarIndex].HealthStart;
            if (health < barStartValue && currentTweenBarIndex > 0)
            {
                // The remaining time is shared out by how much of the loss happens inside this
                // layer. Each layer then drains at the same rate before DoNextBarTween moves down
                // a layer.
                double barHealthDiff = (currentDisplayHealth - barStartValue) / (currentDisplayHealth - health);
                double useTime = allHealthTweensTime * barHealthDiff;
                allHealthTweensTime -= useTime;
                healthTween.Init(UpdateDisplayHealth, SimpleTweenDouble.EaseLinear, currentDisplayHealth, barStartValue, (float)useTime);
                healthTween.OnFinish = DoNextBarTween;
            }
            else
            {
                healthTween.Init(UpdateDisplayHealth, SimpleTweenDouble.QuadEaseOut, currentDisplayHealth, health, (float)allHealthTweensTime);
                healthTween.OnFinish = AddCurrentChunkOverlay;
            }

            int healthChunk = innerBars[currentTweenBarIndex].GetHealthChunk(health);
            // The overlay for every chunk skipped between the last shown chunk and the new one
            // plays its break animation.
            if (lastOverlayChunk != -1 && lastOverlayChunk > healthChunk)
            {
              for (int a = lastOverlayChunk; a > healthChunk; a--)
              {
                DoChunkOverlayBreak(a);
              }
            }
        }

        private void UpdateDisplayHealth(double val)
        {
            currentDisplayHealth = val;
            UpdateBars(BarType.LightBar, currentDisplayHealth); //make the lighter bar continually follow the current health
            UpdateChunks();
        }

        /// <summary>
        /// Update bars of a certain type up to a health value
        /// </summary>
        /// <param name="barType">Which type of bar</param>
        /// <param name="useHealth">how much health to display up to</param>
        private void UpdateBars(BarType barType, double useHealth)
        {
            foreach (InnerBar bar in innerBars)
            {
                InnerPercentClip clip = (barType == BarType.Bar) ? bar.Bar : bar.LightBar;
                // Layers below the one being tweened are drawn full. Only the current layer and
                // those above it follow the health value.
                if (bar.Index >= currentTweenBarIndex)
                {
                    clip.UpdateBar(InnerBarFullWidth, bar.GetXValue(useHealth), endWidth);
                }
                else
                {
                    //make it all full
                    clip.UpdateBar(InnerBarFullWidth, InnerBarFullWidth, endWidth);
                }
            }
        }
      #endregion

        #region Healthbar Overlay

        private Dictionary<string, ObjectPool<Drawable, string>> chunkOverlayPool = new Dictionary<string, ObjectPool<Drawable, string>>();

        /// <summary>
        /// This is a dictionary that holds all the possible chunk overlays for a health bar
        /// </summary>
        Dictionary<int, Drawable> chunkOverlays = new Dictionary<int, Drawable>();
        private int lastOverlayChunk = -1;

        public Drawable GetChunkOverlay()
        {
          if (!chunkOverlayPool.ContainsKey(chunkInfo.OverlayClip))
          {
            chunkOverlayPool.Add(chunkInfo.OverlayClip, new ObjectPool<Drawable, string>());
          }
            Drawable drawable = chunkOverlayPool[chunkInfo.OverlayClip].GetNextObject(chunkInfo.OverlayClip);
            drawable.AnimationCompleted = null;
            return drawable;
        }

        public void ReturnChunkOverlay(Drawable d)
        {
            d.stop();
            d.RemoveFromParent();
          if(chunkOverlayPool.ContainsKey(d.GraphicName))
          {
            chunkOverlayPool[d.GraphicName].ReturnObject(d);
            }
        }

        private void ClearCurrentChunkOverlay()
        {
            if (currentChunkOverlay != null)
            {
                ReturnChunkOverlay(currentChunkOverlay);
                currentChunkOverlay = null;
            }
        }



        /// <summary>
        /// Remove a chunkOverlay due to a breaking effect
        /// </summary>
        private void DoChunkOverlayBreak(int chunkIndex)
        {
            Drawable graphic = GetChunkOverlay();
            graphic.Alpha = 1;
            // Sequence 1 is the break animation. When it finishes, the graphic goes back to the
            // pool by itself.
            graphic.SetSequence(1, 0, false);
            graphic.StopAtEnd = true;
            graphic.AnimationCompleted = ReturnChunkOverlay;
            graphic.gotoAndPlay(0, Drawable.PlayMode.Forwards);
            overLayer.addChild(graphic);
            graphic.X = GetChunkOverlayX(chunkIndex);
            graphic.Y = GetChunkOverlayY();
        }

      public void ChunkWiggle()
      {
        if (currentChunkOverlay != null)
        {
          currentChunkOverlay.StopAtEnd = true;
          // Sequence 2 is played once as the wiggle. It only runs when there is a current overlay.
          currentChunkOverlay.SetSequence(2, 0, false);
          currentChunkOverlay.gotoAndPlay(0, Drawable.PlayMode.Forwards);
        }
      }

      private float GetChunkOverlayX(int chunkIndex) 
      {
        // The overlay is centred between the right edge of this chunk's separator and the next
        // separator, then moved 1 px to the right.
        return (innerBars[currentTweenBarIndex].GetChunkSepPosition(chunkIndex) + chunkSeparator.Width) * 0.5f +
               innerBars[currentTweenBarIndex].GetChunkSepPosition(chunkIndex + 1) * 0.5f + 1;
        }
        
        
      private float GetChunkOverlayY()
      {
        InnerPercentClip.GraphicInfo info = innerBars[currentTweenBarIndex].Bar.BarGraphicInfo;
        return info.PixelRect.height * 0.5f + 2;
      }

        /// <summary>
        /// Add or update the current chunk overlay to match the current state
        /// </summary>
        private void AddCurrentChunkOverlay()
        {

            if (withChunks && chunkInfo.OverlayClip != null)
            {
              int healthChunk = innerBars[currentTweenBarIndex].GetHealthChunk(health);
              // A different chunk fades its overlay in over 0.4 s. The same chunk shows it at once
              // at full alpha.
              bool chunkChanged = lastOverlayChunk != healthChunk;
                lastOverlayChunk = healthChunk;

                if (currentChunkOverlay == null)
                {
                    currentChunkOverlay = GetChunkOverlay();
                    overLayer.addChild(currentChunkOverlay);
                }
                currentChunkOverlay.X = GetChunkOverlayX(healthChunk);
                currentChunkOverlay.Y= GetChunkOverlayY();
                currentChunkOverlay.SetSequence(0, 0, false);
                currentChunkOverlay.gotoAndStop(0);
                if (chunkChanged)
                {
                    currentChunkOverlay.Alpha = 0;
                    overlayFadeTween = fadeTweenGroup.AddNew((v)=>
                    {
                        if (currentChunkOverlay != null)
                        {
                            currentChunkOverlay.Alpha = v;
                        }
                    },null,SimpleTween.EaseLinear, 0, 1, 0.4f);
                }
                else
                {
                    if (overlayFadeTween != null)
                    {
                        overlayFadeTween.Stop();
                    }
                    overlayFadeTween = null;
                    currentChunkOverlay.Alpha = 1;
                }
            }
            else
            {
                ClearCurrentChunkOverlay();
            }
        }
        #endregion

        #region Chunk Lines
        public float InnerBarWidth
        {
          get { return barWidth; }
        }
        private void UpdateChunks()
        {
            if (withChunks)
            {
                int numChunksCurrentBar = innerBars[currentTweenBarIndex].NumChunks;
                double healthPerChunk = innerBars[currentTweenBarIndex].HealthAmount / numChunksCurrentBar;
                // The number of lines shown is one fewer than the chunks that still have health,
                // and never more than chunks minus one. Lower layers always show every line.
                int numLines = Math.Min(numChunksCurrentBar - 1, ((int)Math.Ceiling((currentDisplayHealth - innerBars[currentTweenBarIndex].HealthStart) / healthPerChunk)));
                if (currentTweenBarIndex > 0)
                {
                    numLines = numChunksCurrentBar - 1;
                }

              if(!chunkLinePool.ContainsKey(chunkSeparator.ClipName))
              {
                chunkLinePool.Add(chunkSeparator.ClipName, new ObjectPool<Drawable, string>());
              }
                //update the numChunks
                for (int a = 0; a < Math.Max(numLines, chunkLines.Count); a++)
                {
                    bool addNewGraphic = false;
                    if (a < chunkLines.Count)
                    {
                        // A line is swapped if the separator clip has changed or if it is no
                        // longer needed. Lines that are no longer needed go back to the pool and
                        // leave the list below.
                        if (chunkLines[a].GraphicName != chunkSeparator.ClipName || a >= numLines)
                        {
                            chunkLines[a].RemoveFromParent();
                            if(chunkLinePool.ContainsKey(chunkLines[a].GraphicName))
                            {
                              chunkLinePool[chunkLines[a].GraphicName].ReturnObject(chunkLines[a]);
                            }
                            addNewGraphic = true;
                        }
                    }
                    if (a >= chunkLines.Count)
                    {
                        addNewGraphic = true;
                    }
                    if (a < numLines)
                    {
                        if (addNewGraphic)
                        {
                            Drawable graphic = chunkLinePool[chunkSeparator.ClipName].GetNextObject(chunkSeparator.ClipName);
                            if (a < chunkLines.Count)
                            {
                                chunkLines[a] = graphic;
                            }
                            else
                            {
                                chunkLines.Add(graphic);
                            }
                        }
                        chunkLines[a].Y = -InnerBarPaddingY;
                        innerBarHolder.addChild(chunkLines[a]);
                    }
                }
                if (chunkLines.Count > numLines)
                {
                    chunkLines.RemoveRange(numLines, chunkLines.Count - numLines);
                }
                for (int a = 0; a < chunkLines.Count; a++)
                {
                    chunkLines[a].X = innerBars[currentTweenBarIndex].GetChunkSepPosition(a+1);
                }
            }
        }
      #endregion

      #region members
        //How much health are we trying to display
        private double health;

        //How much health total is there
        private double maxHealth;

        //The current width of the bar
        private float barWidth;

        //How wide should the corners of each bar be (the rounded bit)
        private float endWidth = 8;

        MonsterDef monsterDef;

        InnerBarGraphics overrideBar;
        //What is the bar layering sprite names
        static InnerBarGraphics[] BarLayers = new InnerBarGraphics[2]
        {
            new InnerBarGraphics()
            {
                Bar = "HealthBarRed", LightBar = "HealthBarRedLight"
            },
            new InnerBarGraphics()
            {
                Bar = "HealthBarYellow",LightBar = "HealthBarYellowLight"
            }
        };

        private ChunkInfo chunkInfo; //Information about the Chunks if they exist
        private bool withChunks;
        ChunkSeparator chunkSeparator;
        int numTotalChunks;
        private Drawable currentChunkOverlay;

        //shows the Bar Outline for the component
        private Drawable outerBar = new Drawable();

        //the holders for the Inner Bar components
        private Drawable innerBarHolder = new Drawable();

        //The bars is the list of InnerBars
        private List<InnerBar> innerBars = new List<InnerBar>();

        //Keeps track of Bar Health Display Values
        private SimpleTweenDouble healthTween = new SimpleTweenDouble();

        //Shows the Boss Name
        private Drawable monsterName = new Drawable();

        private Drawable monsterNameShadow = new Drawable();

        //Option Overlay
        private Drawable overLayer = new Drawable();

        //Chunk dividers
        List<Drawable> chunkLines = new List<Drawable>();
        private static Dictionary<string, ObjectPool<Drawable, string>> chunkLinePool = new Dictionary<string, ObjectPool<Drawable, string>>();
        private static readonly TweenGroup fadeTweenGroup = new TweenGroup();
        private SimpleTween overlayFadeTween;
        #endregion
    }
}
