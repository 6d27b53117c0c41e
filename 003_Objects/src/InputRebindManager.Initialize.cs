using System.Collections;

public partial class InputRebindManager
{
    /// <summary>After a frame (once the rows' navigation is built), every binding takes its saved override.</summary>
    public IEnumerator InitializeBindingAction()
    {
        yield return null;
        LoadRebinds();
    }
}
