// Stand-in for the engine's game clock (Quasar.Global.Timer): simulated milliseconds advanced by Clock, scaled and pausable.
using System;

namespace Quasar.Global
{
    public class Timer
    {
        /// <summary>The loop's fixed frame interval in ms (60 frames per simulated second).</summary>
        internal const double FrameIntervalMs = 1000.0 / 60.0;

        /// <summary>The engine's shared clock, clocked once per frame by the game loop.</summary>
        public static Timer DefaultTimer { get; } = new Timer();

        double totalMs;
        bool paused;

        public float TimeScale { get; set; } = 1f;

        /// <summary>Scaled time in whole ms since the last Reset (frozen while paused).</summary>
        public long TotalTime { get { return (long)Math.Round(totalMs); } }
        public float TotalTimeSeconds { get { return (float)(totalMs / 1000.0); } }
        /// <summary>The time now; time only moves in Clock here, so it equals TotalTime.</summary>
        public long CurrentTotalTime { get { return TotalTime; } }
        public float CurrentTotalTimeSeconds { get { return TotalTimeSeconds; } }
        /// <summary>The scaled interval the last Clock added, in seconds (0 while paused).</summary>
        public float LastIntervalSeconds { get; private set; }

        /// <summary>Advances by one frame interval, capped at maxMs, times TimeScale; nothing while paused.</summary>
        public void Clock(float maxMs)
        {
            double interval = paused ? 0.0 : Math.Min(FrameIntervalMs, maxMs) * TimeScale;
            totalMs += interval;
            LastIntervalSeconds = (float)(interval / 1000.0);
        }

        public long TimeSince(long time) { return TotalTime - time; }

        public void Pause() { paused = true; }
        public void Resume() { paused = false; }

        /// <summary>Back to time 0; the paused state is kept.</summary>
        public void Reset()
        {
            totalMs = 0;
            LastIntervalSeconds = 0f;
        }
    }
}
