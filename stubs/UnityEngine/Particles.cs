// Stand-in for UnityEngine's ParticleSystem: no particles are made; a play lasts a short fixed time and the settings are kept.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private bool playing;
        private float playEnd;
        private bool colorOverLifetimeEnabled;
        private MinMaxGradient colorOverLifetimeColor;
        private bool sizeOverLifetimeEnabled;
        private MinMaxCurve sizeOverLifetimeSize;
        private bool forceOverLifetimeEnabled;
        private MinMaxCurve forceOverLifetimeZ;

        public float startDelay { get; set; }
        public float startLifetime { get; set; }
        public float startSize { get; set; }
        public float startSpeed { get; set; }
        public int maxParticles { get; set; }

        /// <summary>
        /// Turns false a fixed time after Play even for a looping system, unlike Unity, where a
        /// looping system plays until it is stopped.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && Time.time < playEnd; }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return new ColorOverLifetimeModule(this); }
        }

        public SizeOverLifetimeModule sizeOverLifetime
        {
            get { return new SizeOverLifetimeModule(this); }
        }

        public ForceOverLifetimeModule forceOverLifetime
        {
            get { return new ForceOverLifetimeModule(this); }
        }

        /// <summary>
        /// Child systems are not played here, unlike Unity's Play, which by default also plays the
        /// systems under this one.
        /// </summary>
        public void Play()
        {
            playing = true;
            playEnd = Time.time + Animation.PlayTime;
        }

        public void Stop()
        {
            playing = false;
        }

        // No particles are alive, so there is nothing to clear.
        public void Clear()
        {
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                curveMultiplier = multiplier;
                this.curve = curve;
            }

            public float curveMultiplier { get; }
            public AnimationCurve curve { get; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Gradient gradient)
            {
                this.gradient = gradient;
            }

            public Gradient gradient { get; }
        }

        // A module is a handle on its system, so setting it changes the system, as in Unity.
        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.colorOverLifetimeEnabled; }
                set { system.colorOverLifetimeEnabled = value; }
            }

            public MinMaxGradient color
            {
                get { return system.colorOverLifetimeColor; }
                set { system.colorOverLifetimeColor = value; }
            }
        }

        public struct SizeOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal SizeOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.sizeOverLifetimeEnabled; }
                set { system.sizeOverLifetimeEnabled = value; }
            }

            public MinMaxCurve size
            {
                get { return system.sizeOverLifetimeSize; }
                set { system.sizeOverLifetimeSize = value; }
            }
        }

        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem system;

            internal ForceOverLifetimeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.forceOverLifetimeEnabled; }
                set { system.forceOverLifetimeEnabled = value; }
            }

            public MinMaxCurve z
            {
                get { return system.forceOverLifetimeZ; }
                set { system.forceOverLifetimeZ = value; }
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
