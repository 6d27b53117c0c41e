using UnityEngine;

/// <summary>A patch of dirt a sweeping panel left; the panel counts the ones in the scene.</summary>
public class Dirt : MonoBehaviour
{
}
