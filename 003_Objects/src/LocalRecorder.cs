/*
 * Holds the settings and state of a microphone recorder: sample rate, bitrate, duration and retry
 * limits, the selected mic, the recorded clip, and the running recording and permission
 * coroutines.
 */
using UnityEngine;

public class LocalRecorder : MonoBehaviour
{
	private const float CST_MIN_RECORDING_DURATION = 0.5f;

	[SerializeField]
	public AudioSource audioSource;

	private const int CST_MAX_RECORDING_RETRIES = 3;
	private bool isRecording;
	private const int CST_SAMPLE_RATE = 16000;
	private const int CST_BITRATE = 32000;
	private AudioClip recordedClip;
	public const int CST_MAX_RECORDING_DURATION = 10;
	private const int CST_RECORDING_RETRY_DELAY = 2;
	private string selectedMic;
	private float recordStartTime;
	private bool micReady;
	private Coroutine recordingCoroutine;
	private Coroutine permissionCoroutine;
}
