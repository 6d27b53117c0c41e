using System;

/// <summary>
/// Watches which device the player uses (UniversalInputHelpers.GetInputDevice) and tells the
/// subscribers when it changes.
/// </summary>
public class InputDeviceManager : Singleton<InputDeviceManager>
{
    private static event Action<InputDevice> inputDeviceChanged;
    private InputDevice lastDevice;

    /// <summary>The device in use.</summary>
    public static InputDevice DeviceType => UniversalInputHelpers.GetInputDevice();

    /// <summary>Raised with the new device when the player switches devices.</summary>
    public static event Action<InputDevice> OnInputDeviceChanged
    {
        add
        {
            _ = Instance;
            inputDeviceChanged += value;
        }
        remove => inputDeviceChanged -= value;
    }

    protected override void Awake()
    {
        base.Awake();
        lastDevice = DeviceType;
    }

    private void Update()
    {
        InputDevice device = DeviceType;
        if (device == lastDevice)
            return;

        lastDevice = device;
        inputDeviceChanged?.Invoke(device);
    }
}
