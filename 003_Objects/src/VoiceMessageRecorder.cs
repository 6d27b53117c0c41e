using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Records a chat voice message: the time recorded so far, shown on a waveform bar (full at the
/// longest message).
/// </summary>
public class VoiceMessageRecorder : MonoBehaviour
{
    /// <summary>The longest voice message, in seconds.</summary>
    public const float MAX_RECORDING_TIME = 10f;

    private Image waveformBar;
    private bool recording;
    private float recordingTime;

    public float GetCurrentRecordingTime => recordingTime;

    public bool IsRecording => recording;

    /// <summary>The bar that shows the recording.</summary>
    public void SetWaveformBarHandler(Image bar) => waveformBar = bar;

    public void RemoveWaveformEvent() => waveformBar = null;

    public void StartVoiceRecording()
    {
        recording = true;
        recordingTime = 0f;
        if (waveformBar != null)
            waveformBar.enabled = true;
    }

    public void StopVoiceRecording()
    {
        recording = false;
        if (waveformBar != null)
        {
            waveformBar.fillAmount = 0f;
            waveformBar.enabled = false;
        }
    }

    private void Update()
    {
        if (!recording)
            return;
        recordingTime += Time.deltaTime;
        if (waveformBar != null)
            waveformBar.fillAmount = Mathf.Clamp01(recordingTime / MAX_RECORDING_TIME);
        if (recordingTime >= MAX_RECORDING_TIME)
            StopVoiceRecording();
    }
}
