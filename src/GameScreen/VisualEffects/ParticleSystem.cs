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
        public LerpList<Vector2> ScaleLerp { get; set; }
        public LerpList<float> AlphaLerp { get; set; }
        public LerpList<Color> TintLerp { get; set; }
        public bool RemoveDrawablesWhenDone { get; set; }
        public void SetParticleGraphic(string graphicName) { throw new NotImplementedException(); }
        public void Activate(float prewarmTime) { throw new NotImplementedException(); }
        public void Deactivate() { throw new NotImplementedException(); }

        public class SpawnShapeFunc
        {
        }
    }
}
