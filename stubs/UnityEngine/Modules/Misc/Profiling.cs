// Stand-in for the Unity engine's profiler counters: a recorder is named and started, but no engine counters exist
// here, so it records no samples.
using System;

namespace Unity.Profiling
{
    public readonly struct ProfilerCategory
    {
        readonly string name;

        ProfilerCategory(string name) { this.name = name; }

        public static ProfilerCategory Render => new ProfilerCategory("Render");

        public static ProfilerCategory Memory => new ProfilerCategory("Memory");

        public static ProfilerCategory Internal => new ProfilerCategory("Internal");

        public static ProfilerCategory Vram => new ProfilerCategory("Video Memory");
    }

    public struct ProfilerRecorder : IDisposable
    {
        string statName;
        ProfilerCategory category;
        int capacity;
        bool running;

        public static ProfilerRecorder StartNew(ProfilerCategory category, string statName, int capacity = 1)
        {
            return new ProfilerRecorder { category = category, statName = statName, capacity = capacity, running = true };
        }

        public void Dispose() { running = false; }
    }
}
