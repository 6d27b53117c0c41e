// Stand-in for the AndroidRumble plugin (the phone's vibration motor): this host has no motor, so a
// vibration is only counted, with the length and strength last asked for.
public static class AndroidRumble
{
    /// <summary>How many vibrations were asked for.</summary>
    public static int Count { get; private set; }

    /// <summary>The length (milliseconds) of the last vibration asked for.</summary>
    public static long LastMilliseconds { get; private set; }

    /// <summary>The strength (0 to 255) of the last vibration asked for.</summary>
    public static int LastAmplitude { get; private set; }

    /// <summary>Vibrates for the milliseconds given at the strength given (0 to 255).</summary>
    public static void Vibrate(long milliseconds, int amplitude)
    {
        Count++;
        LastMilliseconds = milliseconds;
        LastAmplitude = amplitude;
    }
}
