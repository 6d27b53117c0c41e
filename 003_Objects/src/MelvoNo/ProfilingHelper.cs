/*
 * Shows Unity profiler figures as text. OnEnable starts one ProfilerRecorder for each tracked
 * memory counter, render counter or timing marker, and OnDisable disposes each of them. Update
 * formats every recorder through GetRecorderFrameAverageOutput and writes the joined result to
 * statsText once per frame. The recorders are fields shared by these three methods, so Update
 * relies on OnEnable having run, which Unity ensures for an enabled component.
 */
using Unity.Profiling;
using UnityEngine;

namespace MelvoNo
{
    public class ProfilingHelper : MonoBehaviour
    {
        /// <summary>
        /// Chooses how a recorder's value is formatted. Update passes MS for timing markers, MB for
        /// memory sizes, and LASTVALUE for counts and the per-frame GC figure.
        /// </summary>
        private enum OutputType
        {
            MS = 0,
            MB = 1,
            LASTVALUE = 2
        }

        /// <summary>
        /// Summary of a recorder's samples: the smallest and largest value, their average, and
        /// whether the figures are usable.
        /// </summary>
        private struct ProfilerOutput
        {
            public long Min;

            public long Max;

            public double Average;

            public bool valid;
        }

        /// <summary>
        /// TextMeshPro label that Update overwrites every frame.
        /// </summary>
        public TMPro.TextMeshProUGUI statsText;

        private ProfilerRecorder systemMemoryRecorder;

        private ProfilerRecorder gcMemoryRecorder;

        private ProfilerRecorder gcMemoryPerFrameRecorder;

        private ProfilerRecorder totalUsedMemoryRecorder;

        private ProfilerRecorder videoMemoryUsedRecorder;

        private ProfilerRecorder mainThreadTimeRecorder;

        private ProfilerRecorder httpUpdateRecorder;

        private ProfilerRecorder setPassCallsRecorder;

        private ProfilerRecorder drawCallsRecorder;

        private ProfilerRecorder verticesRecorder;

        private ProfilerRecorder audioThreadRecorder;

        private ProfilerRecorder audioMemoryRecorder;

        private ProfilerRecorder textureMemoryRecorder;

        private ProfilerRecorder textureCountRecorder;

        private ProfilerRecorder textureRenderThreadRecorder;

        private ProfilerRecorder photonFixedUpdate;

        private ProfilerRecorder photonLateUpdate;

        private const int ProfilerLimit = 300;

        // RVA: 0xA6D080 Offset: 0xA6BC80 Length: 450
        private static ProfilerOutput GetRecorderFrameAverage(ProfilerRecorder recorder)
        {
            return default(ProfilerOutput);
        }

        // RVA: 0xA6CA30 Offset: 0xA6B630 Length: 1607
        private static string GetRecorderFrameAverageOutput(string name, ProfilerRecorder recorder, OutputType type)
        {
			return null;
        }

        // RVA: 0xA6D330 Offset: 0xA6BF30 Length: 1021
        private void OnEnable()
        {

			// StartNew starts recording at once. Each enable creates fresh recorders in these
			// fields, so they must be disposed in OnDisable before the next enable overwrites
			// them.
			this.systemMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "System Used Memory");
			this.gcMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "GC Reserved Memory");
			this.gcMemoryPerFrameRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "GC Memory");
			this.totalUsedMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Total Used Memory");
			// The last argument is how many samples the recorder keeps: 300 here and for texture
			// memory and count, 15 for the two handler timings, 1 for video memory, and StartNew's
			// default for the rest.
			this.mainThreadTimeRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Internal, "Main Thread", 300);
			this.setPassCallsRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "SetPass Calls Count");
			this.drawCallsRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Draw Calls Count");
			this.verticesRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Render, "Vertices Count");
			this.httpUpdateRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Internal, "HTTP.NET.HttpHostConnection.Update");
			this.audioThreadRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Internal, "Unity.Audio.AudioThread");
			this.audioMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Audio Used Memory");
			this.textureMemoryRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Texture Memory", 300);
			this.textureCountRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Memory, "Texture Count", 300);
			this.textureRenderThreadRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Internal, "Render.Texture.UpdatePendingTextures");
			this.videoMemoryUsedRecorder = ProfilerRecorder.StartNew(ProfilerCategory.Vram, "Video Memory Used", 1);
			this.photonFixedUpdate = ProfilerRecorder.StartNew(ProfilerCategory.Internal, "PhotonHandler.FixedUpdate", 15);
		    this.photonLateUpdate = ProfilerRecorder.StartNew(ProfilerCategory.Internal, "PhotonHandler.LateUpdate", 15);
		}

		// RVA: 0xA6D250 Offset: 0xA6BE50 Length: 219
		private void OnDisable()
		{
			// Disposes all seventeen recorders started in OnEnable. A recorder added there needs a
			// matching Dispose here, and their order does not matter.
			systemMemoryRecorder.Dispose();
			gcMemoryRecorder.Dispose();
			gcMemoryPerFrameRecorder.Dispose();
			totalUsedMemoryRecorder.Dispose();
			mainThreadTimeRecorder.Dispose();
			httpUpdateRecorder.Dispose();
			setPassCallsRecorder.Dispose();
			drawCallsRecorder.Dispose();
			verticesRecorder.Dispose();
			audioThreadRecorder.Dispose();
			audioMemoryRecorder.Dispose();
			textureCountRecorder.Dispose();
			textureMemoryRecorder.Dispose();
			textureRenderThreadRecorder.Dispose();
			photonFixedUpdate.Dispose();
			photonLateUpdate.Dispose();
			videoMemoryUsedRecorder.Dispose();
		}

		// RVA: 0xA6D730 Offset: 0xA6C330 Length: 1255
		private void Update()
		{
			// The order of appends sets the display order, which differs from the start order in
			// OnEnable. Each label is the displayed name, not the marker name. statsText must be
			// assigned before the first frame.
			string empty = string.Empty;
			empty += GetRecorderFrameAverageOutput("Frame Time", mainThreadTimeRecorder, OutputType.MS);
			empty += GetRecorderFrameAverageOutput("System Used", systemMemoryRecorder, OutputType.MB);
			empty += GetRecorderFrameAverageOutput("GC Reserved", gcMemoryRecorder, OutputType.MB);
			empty += GetRecorderFrameAverageOutput("Gc Memory", gcMemoryPerFrameRecorder, OutputType.LASTVALUE);
			empty += GetRecorderFrameAverageOutput("Texture Memory", textureMemoryRecorder, OutputType.MB);
			empty += GetRecorderFrameAverageOutput("Texture Count", textureCountRecorder, OutputType.LASTVALUE);
			empty += GetRecorderFrameAverageOutput("Total Used Memory", totalUsedMemoryRecorder, OutputType.MB);
			empty += GetRecorderFrameAverageOutput("SetPass Calls", setPassCallsRecorder, OutputType.LASTVALUE);
			empty += GetRecorderFrameAverageOutput("Draw Calls Count", drawCallsRecorder, OutputType.LASTVALUE);
			empty += GetRecorderFrameAverageOutput("Vertices Count", verticesRecorder, OutputType.LASTVALUE);
			empty += GetRecorderFrameAverageOutput("Audio Used", audioMemoryRecorder, OutputType.MB);
			empty += GetRecorderFrameAverageOutput("Photon FixedUpdate Time", photonFixedUpdate, OutputType.MS);
			empty += GetRecorderFrameAverageOutput("Photon LateUpdate Time", photonLateUpdate, OutputType.MS);
			empty += GetRecorderFrameAverageOutput("Video Memory Used", videoMemoryUsedRecorder, OutputType.MB);
			empty += GetRecorderFrameAverageOutput("HTTP", httpUpdateRecorder, OutputType.MS);
			empty += GetRecorderFrameAverageOutput("Render Textures", textureRenderThreadRecorder, OutputType.MS);
			empty += GetRecorderFrameAverageOutput("Audio", audioThreadRecorder, OutputType.MS);
			statsText.text = empty;
		}

		// RVA: 0x5398D0 Offset: 0x5384D0 Length: 7
		public ProfilingHelper()
		{
		}
	}
}
