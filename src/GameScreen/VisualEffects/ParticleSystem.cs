using System;
using UnityEngine;
using UnityGameEngine.Display;

namespace CrusadersGame.GameScreen.VisualEffects
{
    public class ParticleSystem : Drawable
    {
        public static SpawnShapeFunc GetRadiusSpawnShape(float radius, float scaleX, float scaleY) { throw new NotImplementedException(); }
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
        public void SetParticleGraphic(string graphicName) { throw new NotImplementedException(); }
        public void Activate(float prewarmTime) { throw new NotImplementedException(); }
        public void Deactivate() { throw new NotImplementedException(); }

        public class SpawnShapeFunc
        {
        }
    }
}
