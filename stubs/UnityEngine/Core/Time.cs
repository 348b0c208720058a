// Stand-in for the Unity engine: simulated time. Each frame lasts EngineLoop.FixedStep of real
// (unscaled) time and FixedStep * timeScale of game time. Nothing resets on a scene load.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static double gameTime;
        private static double realTime;
        private static float frameDelta = EngineLoop.FixedStep;
        private static float scale = 1f;

        // True while the loop runs FixedUpdate and the physics step: deltaTime is then fixedDeltaTime.
        internal static bool inFixedStep;

        /// <summary>Game seconds of this frame (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        public static float fixedDeltaTime => EngineLoop.FixedStep;

        public static float time => (float)gameTime;

        public static float realtimeSinceStartup => (float)realTime;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0f, value);
        }

        internal static double timeDouble => gameTime;

        internal static double realtimeDouble => realTime;

        /// <summary>Frame step 12: the next frame begins.</summary>
        internal static void Advance()
        {
            frameCount++;
            frameDelta = EngineLoop.FixedStep * scale;
            gameTime += frameDelta;
            realTime += EngineLoop.FixedStep;
        }

        internal static void ResetInternal()
        {
            gameTime = 0;
            realTime = 0;
            scale = 1f;
            frameDelta = EngineLoop.FixedStep;
            frameCount = 0;
            inFixedStep = false;
        }
    }
}
