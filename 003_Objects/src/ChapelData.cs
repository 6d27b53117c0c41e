using UnityEngine;

/// <summary>A chapel dot's number along the path (counted from 1).</summary>
public class ChapelData : MonoBehaviour
{
	public int DotNumber = 1;
}
