/// <summary>
/// The values of EDeviceType that Cuckoo.cs name.
/// </summary>
public enum EDeviceType
{
    Vent
}
