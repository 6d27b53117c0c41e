using System.Collections.Generic;
using UnityEngine;

/// <summary>The network tags an object carries (more than Unity's one tag), kept in step for every client.</summary>
public class NetworkTags : MonoBehaviour
{
	public readonly HashSet<string> Tags = new HashSet<string>();
}
