/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine.Audio;

public class AndroidVolumeSync : UnityEngine.MonoBehaviour
{
}
