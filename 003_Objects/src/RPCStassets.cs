/// <summary>The match's shared scores, by player number (1 to 16).</summary>
public class RPCStassets : Singleton<RPCStassets>
{
    public long[] Score = new long[16];
}
