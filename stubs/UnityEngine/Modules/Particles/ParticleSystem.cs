// Stand-in for the Unity engine: a particle system keeps its settings and the particles it is given as plain state;
// nothing is emitted or drawn. Particles age on the player loop and are dropped when their lifetime runs out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public enum ParticleSystemCollisionMode { Collision3D, Collision2D }

    public struct ParticleCollisionEvent { }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale { get; set; } = 2f;
    }

    public class ParticleSystem : Component
    {
        static readonly Registry<ParticleSystem> systems = new Registry<ParticleSystem>();

        readonly List<Particle> particles = new List<Particle>();
        bool playing, paused;
        Color mainStartColor = Color.white;
        int mainMaxParticles = 1000;
        bool mainLoop = true, shapeEnabled = true, emissionEnabled = true;
        float mainSimulationSpeed = 1f;
        float mainDuration = 5f;
        MinMaxCurve mainGravityModifier;
        ParticleSystemCollisionMode collisionMode;
        bool collisionEnabled;
        int tilesX = 1, tilesY = 1;

        public struct Particle
        {
            public Vector3 position { get; set; }

            public float startSize { get; set; }

            public float remainingLifetime { get; set; }

            public float startLifetime { get; set; }

            public Vector3 axisOfRotation { get; set; }

            public Color32 startColor { get; set; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem s;

            internal MainModule(ParticleSystem system) { s = system; }

            public MinMaxGradient startColor { get => s.mainStartColor; set => s.mainStartColor = value.color; }

            public int maxParticles { get => s.mainMaxParticles; set => s.mainMaxParticles = value; }

            public bool loop { get => s.mainLoop; set => s.mainLoop = value; }

            public float simulationSpeed { get => s.mainSimulationSpeed; set => s.mainSimulationSpeed = value; }

            /// <summary>How long the system plays one cycle, in seconds (5 by default).</summary>
            public float duration { get => s.mainDuration; set => s.mainDuration = value; }

            public MinMaxCurve gravityModifier { get => s.mainGravityModifier; set => s.mainGravityModifier = value; }
        }

        /// <summary>A value that may vary over a particle's life; here always a constant.</summary>
        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem s;

            internal ShapeModule(ParticleSystem system) { s = system; }

            public bool enabled { get => s.shapeEnabled; set => s.shapeEnabled = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem s;

            internal EmissionModule(ParticleSystem system) { s = system; }

            public bool enabled { get => s.emissionEnabled; set => s.emissionEnabled = value; }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem s;

            internal CollisionModule(ParticleSystem system) { s = system; }

            public ParticleSystemCollisionMode mode { get => s.collisionMode; set => s.collisionMode = value; }

            public bool enabled { get => s.collisionEnabled; set => s.collisionEnabled = value; }
        }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem s;

            internal TextureSheetAnimationModule(ParticleSystem system) { s = system; }

            public int numTilesX { get => s.tilesX; set => s.tilesX = value; }

            public int numTilesY { get => s.tilesY; set => s.tilesY = value; }
        }

        static ParticleSystem() { EngineLoop.FrameEnded += () => { foreach (var s in systems.Live(s => s.gameObject.activeInHierarchy)) s.Age(Time.deltaTime); }; }

        public ParticleSystem() { systems.Add(this); }

        public MainModule main => new MainModule(this);

        public ShapeModule shape => new ShapeModule(this);

        public EmissionModule emission => new EmissionModule(this);

        public CollisionModule collision => new CollisionModule(this);

        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        public Color startColor { get => mainStartColor; set => mainStartColor = value; }

        public float startSize { get; set; } = 1f;

        // Seconds of playback.
        public float time { get; set; }

        public bool isPlaying => playing && !paused;

        void Age(float deltaTime)
        {
            // Only a playing, unpaused system ages its particles, so after Stop with StopEmitting
            // the particles it still holds stop counting down and IsAlive stays true until Clear
            // or SetParticles empties the list. Unity keeps simulating such particles until their
            // lifetime runs out.
            if (!isPlaying) return;
            float step = deltaTime * mainSimulationSpeed;
            // Here time only grows while playing, and loop and duration are stored but never read.
            // In Unity, time stays within one cycle of duration: a looping system wraps around,
            // and a system that does not loop stops by itself at the end.
            time += step;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= step;
                if (p.remainingLifetime <= 0f) particles.RemoveAt(i);
                else particles[i] = p;
            }
        }

        IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (var s in Family(withChildren))
            {
                if (!s.playing) s.time = 0f;
                s.playing = true;
                s.paused = false;
            }
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var s in Family(withChildren))
            {
                s.playing = s.paused = false;
                s.time = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) s.particles.Clear();
            }
        }

        public void Pause() { foreach (var s in Family(true)) s.paused = s.playing; }

        public void Clear() { foreach (var s in Family(true)) s.particles.Clear(); }

        public bool IsAlive(bool withChildren) { return Family(withChildren).Any(s => s.playing || s.particles.Count > 0); }

        public int GetParticles(Particle[] destination)
        {
            int n = Math.Min(destination.Length, particles.Count);
            particles.CopyTo(0, destination, 0, n);
            return n;
        }

        public void SetParticles(Particle[] source) { SetParticles(source, source.Length); }

        public void SetParticles(Particle[] source, int size)
        {
            particles.Clear();
            particles.AddRange(source.Take(Math.Min(size < 0 ? source.Length : size, mainMaxParticles)));
        }

        // Nothing is simulated, so no particle ever collides.
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            return 0;
        }
    }
}
