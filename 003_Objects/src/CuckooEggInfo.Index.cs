public partial struct CuckooEggInfo
{
	/// <summary>The egg's place in the map's list of eggs.</summary>
	public int index;
}
