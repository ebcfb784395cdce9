// Stand-in for UnityEngine's ParticleSystem, Gradient and their keys and modes (no Unity here): play state, simulated time and start colour kept, no particles drawn.
namespace UnityEngine
{
    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }

    public class Gradient
    {
        public GradientMode mode = GradientMode.Blend;
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = (GradientColorKey[])colorKeys.Clone();
            this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
        }
    }

    public class ParticleSystem : Component
    {
        MinMaxGradient startColorValue = new MinMaxGradient();
        bool playing;
        public float time;

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Gradient gradientMin;
            public Gradient gradientMax;
        }

        /// <summary>A handle on the system's main settings; setting through it changes the system (as Unity's module structs do).</summary>
        public struct MainModule
        {
            internal ParticleSystem system;

            public MinMaxGradient startColor
            {
                get { return system.startColorValue; }
                set { system.startColorValue = value; }
            }
        }

        public MainModule main
        {
            get
            {
                MainModule m = new MainModule();
                m.system = this;
                return m;
            }
        }

        public bool isPlaying { get { return playing; } }

        /// <summary>Plays this system and the systems under it (Unity's default withChildren).</summary>
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.playing = true;
                ps.time = 0f;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) ps.playing = false;
        }

        /// <summary>Advances by t seconds (from 0 when restart), pausing the system, for it and (withChildren) the systems under it.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            ParticleSystem[] systems = withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
            foreach (ParticleSystem ps in systems)
            {
                if (restart) ps.time = 0f;
                ps.time += t;
                ps.playing = false;
            }
        }
    }
}
