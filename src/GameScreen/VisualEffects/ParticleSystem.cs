using UnityEngine;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.VisualEffects
{
    /// <summary>Particle emitter: keeps its settings and whether it is on; no particles are drawn in this slice.</summary>
    public class ParticleSystem : Drawable
    {
        private string particleGraphic;
        private bool active;

        public ParticleSystem()
        {
            ParticleLayer = new Drawable();
        }

        /// <summary>Spawn positions on an ellipse of the radius scaled by scaleX and scaleY.</summary>
        public static SpawnShapeFunc GetRadiusSpawnShape(float radius, float scaleX, float scaleY)
        {
            return new SpawnShapeFunc(radius, scaleX, scaleY);
        }

        /// <summary>Layer the particles go on (the owner adds it to the display).</summary>
        public Drawable ParticleLayer { get; set; }
        public float SpawnRate { get; set; }
        public SpawnShapeFunc SpawnShape { get; set; }
        public Vector2 InitialVelocity { get; set; }
        public Vector2 VelocityJitter { get; set; }
        public float TimeToLive { get; set; }
        public LerpList<Vector2> ScaleLerp { get; } = new LerpList<Vector2>();
        public LerpList<float> AlphaLerp { get; } = new LerpList<float>();
        public LerpList<Color> TintLerp { get; } = new LerpList<Color>();
        public bool RemoveDrawablesWhenDone { get; set; }

        public void SetParticleGraphic(string graphicName)
        {
            particleGraphic = graphicName;
        }

        /// <summary>Starts emitting; the prewarm time is not used, as nothing is drawn.</summary>
        public void Activate(float prewarmTime)
        {
            active = true;
        }

        public void Deactivate()
        {
            active = false;
        }

        /// <summary>Where particles appear: an ellipse of Radius x ScaleX by Radius x ScaleY.</summary>
        public class SpawnShapeFunc
        {
            internal SpawnShapeFunc(float radius, float scaleX, float scaleY)
            {
                Radius = radius;
                ScaleX = scaleX;
                ScaleY = scaleY;
            }

            internal float Radius { get; private set; }
            internal float ScaleX { get; private set; }
            internal float ScaleY { get; private set; }
        }
    }
}
