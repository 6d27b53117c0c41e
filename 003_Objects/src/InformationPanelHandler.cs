/// <summary>The information panels' paging.</summary>
public static class InformationPanelHandler
{
	/// <summary>How the pages of an information panel are grouped: the pages in each group.</summary>
	public static readonly int[] INDEX_GROUPS = { 1, 3 };
}
