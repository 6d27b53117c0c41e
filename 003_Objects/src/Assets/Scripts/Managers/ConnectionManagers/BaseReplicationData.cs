/*
 * Empty serializable root type that replication payloads such as the AI data derive from.
 */
using System;
namespace Assets.Scripts.Managers.ConnectionManagers
{
    [Serializable]
    public class BaseReplicationData
    {
    }
}
