/*
 * Value type pairing a byte result code with an informational string.
 */
namespace Assets.Scripts.Managers.ConnectionManagers
{
    public struct ReconnectionResponse
    {
        public string Info;
        public byte Code;
    }
}
