using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A goose model's cosmetics: the one worn in each cosmetic kind.
/// </summary>
public partial class GooseController : MonoBehaviour
{
	public Dictionary<string, string> currentUnlockables = new Dictionary<string, string>();
}
