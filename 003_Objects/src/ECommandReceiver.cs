/// <summary>
/// The values of ECommandReceiver that HNSSniper.cs name.
/// </summary>
public enum ECommandReceiver
{
    AllClients
}
