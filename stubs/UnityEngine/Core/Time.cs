// Stand-in for UnityEngine's Time (no Unity here): a virtual clock that only Engine.Step advances, so runs are repeatable.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD, fixedTimeD;
        static float dt, udt;
        static int frames;
        static bool inFixed;
        static float scale = 1f;
        static float fixedStep = 0.02f;

        public static float deltaTime { get { return inFixed ? fixedStep : dt; } }
        public static float unscaledDeltaTime { get { return udt; } }
        public static float smoothDeltaTime { get { return dt; } }
        public static float time { get { return inFixed ? (float)fixedTimeD : (float)timeD; } }
        public static float unscaledTime { get { return (float)unscaledTimeD; } }
        public static int frameCount { get { return frames; } }

        public static float fixedDeltaTime
        {
            get { return fixedStep; }
            set { if (value > 0f) fixedStep = value; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float step)
        {
            frames++;
            udt = step;
            dt = step * scale;
            unscaledTimeD += step;
            timeD += (double)step * scale;
        }

        internal static void BeginFixed()
        {
            fixedTimeD += fixedStep;
            inFixed = true;
        }

        internal static void EndFixed() { inFixed = false; }

        internal static void Reset()
        {
            timeD = unscaledTimeD = fixedTimeD = 0;
            dt = udt = 0f;
            frames = 0;
            inFixed = false;
            scale = 1f;
            fixedStep = 0.02f;
        }
    }
}
