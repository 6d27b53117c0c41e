// Stand-in for the Unity engine's profiler counters: a recorder is named and started, but no engine counters exist
// here, so it records no samples.
using System;

namespace Unity.Profiling
{
    public readonly struct ProfilerCategory
    {
        ProfilerCategory(string name) { Name = name; }

        public string Name { get; }

        public static ProfilerCategory Render => new ProfilerCategory("Render");

        public static ProfilerCategory Memory => new ProfilerCategory("Memory");

        public static ProfilerCategory Internal => new ProfilerCategory("Internal");

        public static ProfilerCategory Vram => new ProfilerCategory("Video Memory");
    }

    public struct ProfilerRecorder : IDisposable
    {
        public string statName { get; private set; }

        public ProfilerCategory category { get; private set; }

        public int Capacity { get; private set; }

        public bool IsRunning { get; private set; }

        public static ProfilerRecorder StartNew(ProfilerCategory category, string statName, int capacity = 1)
        {
            return new ProfilerRecorder { category = category, statName = statName, Capacity = capacity, IsRunning = true };
        }

        public void Dispose() { IsRunning = false; }
    }
}
