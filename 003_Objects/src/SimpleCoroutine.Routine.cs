using System.Collections;

public abstract partial class SimpleCoroutine
{
    /// <summary>The routine as a coroutine another behaviour runs: it executes with this behaviour as its master.</summary>
    public IEnumerator Coroutine()
    {
        ExecuteCoroutine(this);
        yield break;
    }
}
