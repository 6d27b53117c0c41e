using UnityEngine;

namespace Objects;

public partial class PlayableEntityInfo
{
	/// <summary>The player's skin: the index of each part in the skin lists, and the outfit's colours.</summary>
	public int bodyIndex;

	public int hatIndex;

	public int outfitIndex;

	public int faceIndex;

	public Color[] outfitRecolors = new Color[0];
}
